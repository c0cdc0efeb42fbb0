// Stand-in for an Android device: starts the app's MainLauncher activity as Android would, shows the screen as text
// (each visible element with an index) and takes typed touches from standard input: tap N, type N text, date N yyyy-MM-dd,
// time N h:mm tt, back, menu, show, quit.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Activity = Android.App.Activity;
using FFImageLoading.Forms;
using Plugin.InputKit.Shared.Controls;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using RadioButton = Plugin.InputKit.Shared.Controls.RadioButton;

/// <summary>
/// Runs the app as a text-mode device. It launches the single MainLauncher activity in the
/// GemstoneExplorer.Android assembly. It then repeats three steps until input ends, quit is typed
/// or the app closes: print the screen, read one command, and run the main-thread queue until it
/// settles. Each screen listing rebuilds the items list, and a command's number indexes that list,
/// so a number refers only to the screen printed just before it. The screen shows the top popup if
/// there is one; otherwise it shows the pages in sight, each walked down its logical children.
/// </summary>
static class Program
{
    static bool closed;
    static readonly List<object> items = new List<object>();

    static int Main()
    {
        SynchronizationContext.SetSynchronizationContext(MainThread.Context);
        Android.App.Application.Closed = () => closed = true;
        var head = Assembly.Load("GemstoneExplorer.Android");
        var launcher = head.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        try
        {
            Activity.Launch(launcher);
            Settle();
            for (string line; !closed;)
            {
                Show();
                if ((line = Console.ReadLine()) == null || line.Trim() == "quit")
                    break;
                Execute(line.Trim());
                Settle();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("[crash] " + e);
            return 1;
        }
        if (closed)
            Console.WriteLine("[app closed]");
        return 0;
    }

    /// <summary>Runs the main-thread queue until it has stayed empty for a while.</summary>
    static void Settle()
    {
        var clock = Stopwatch.StartNew();
        var quiet = Stopwatch.StartNew();
        // The device takes no new command until queued main-thread work has stopped arriving for
        // 400 ms, or until 30 s have passed in all, so work that keeps posting cannot hold it
        // forever.
        while (clock.Elapsed < TimeSpan.FromSeconds(30) && quiet.ElapsedMilliseconds < 400)
        {
            if (MainThread.RunPending())
                quiet.Restart();
            else
                Thread.Sleep(10);
        }
    }

    static void Execute(string line)
    {
        var parts = line.Split(' ', 3);
        object target = parts.Length > 1 && int.TryParse(parts[1], out var index) && index >= 0 && index < items.Count ? items[index] : null;
        if (target == null && parts[0] is "tap" or "type" or "date" or "time")
        {
            Console.WriteLine("[device] no element " + (parts.Length > 1 ? parts[1] : ""));
            return;
        }
        switch (parts[0])
        {
            case "tap": Tap(target); break;
            case "type":
                var input = (InputView)target;
                input.Focus();
                input.Text = parts.Length > 2 ? parts[2] : "";
                input.Unfocus();
                break;
            case "date":
                var datePicker = (DatePicker)target;
                datePicker.Focus();
                datePicker.Date = DateTime.ParseExact(parts[2], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                datePicker.Unfocus();
                break;
            case "time":
                var timePicker = (TimePicker)target;
                timePicker.Focus();
                timePicker.Time = DateTime.ParseExact(parts[2], "h:mm tt", CultureInfo.GetCultureInfo("en-US")).TimeOfDay;
                timePicker.Unfocus();
                break;
            case "back": Activity.Stack.Last().OnBackPressed(); break;
            case "menu":
                if (Pages(Xamarin.Forms.Application.Current.TopPage).OfType<MasterDetailPage>().FirstOrDefault() is MasterDetailPage menu)
                    menu.IsPresented = true;
                break;
            case "show": break;
            default: Console.WriteLine("[device] unknown command: " + line); break;
        }
    }

    static void Tap(object target)
    {
        switch (target)
        {
            case Button button: button.SendClicked(); break;
            case RadioButton radio: radio.Click(); break;
            case Cell cell: ((ListView)cell.Parent).TapRow(cell); break;
            case ToolbarItem item: item.Activate(); break;
            case View view:
                if (view is InputView input) input.Focus();
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    tap.SendTapped(view);
                break;
            default: Console.WriteLine("[device] nothing to tap there"); break;
        }
    }

    /// <summary>The pages in sight, from the one on top down: a navigation page's current page, a menu page's detail (or menu).</summary>
    static IEnumerable<Page> Pages(Page page)
    {
        for (; page != null;)
        {
            yield return page;
            page = page is NavigationPage navigation ? navigation.CurrentPage
                : page is MasterDetailPage masterDetail ? (masterDetail.IsPresented ? masterDetail.Master : masterDetail.Detail) : null;
        }
    }

    static void Show()
    {
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                Console.Write(Screen());
                Console.Out.Flush();
                return;
            }
            catch (InvalidOperationException) when (attempt < 5)
            {
                Thread.Sleep(50);
            }
        }
    }

    static string Screen()
    {
        items.Clear();
        var text = new StringBuilder("=== screen ===\n");
        var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
        if (popup != null)
        {
            text.AppendLine("popup: " + popup.GetType().Name);
            Walk(popup, text, null);
        }
        else
        {
            NavigationPage navigation = null;
            foreach (var page in Pages(Xamarin.Forms.Application.Current?.TopPage))
            {
                if (page is NavigationPage nav) { navigation = nav; continue; }
                if (page is MasterDetailPage) continue;
                text.AppendLine("page: " + page.GetType().Name);
                if (navigation != null && NavigationPage.GetHasNavigationBar(page) && NavigationPage.GetTitleView(page) is View title)
                    Walk(title, text, null);
                foreach (var item in page.ToolbarItems)
                    Line(text, item, "Toolbar", item.IconImageSource?.ToString());
                Walk(page, text, NavigationPage.GetTitleView(page));
            }
        }
        return text.Append("=== end ===\n").ToString();
    }

    static void Line(StringBuilder text, object element, string kind, string value)
    {
        var name = (element as Element)?.StyleId;
        var place = "";
        if (string.IsNullOrEmpty(name))
            for (var parent = (element as Element)?.Parent; parent != null && !(parent is Page); parent = parent.Parent)
                if (!string.IsNullOrEmpty(parent.StyleId)) { place = "@" + parent.StyleId; break; }
        text.AppendLine($"[{items.Count}] {kind}{(string.IsNullOrEmpty(name) ? place : "#" + name)}: {value?.Replace("\r", "").Replace("\n", "\\n")}");
        items.Add(element);
    }

    /// <summary>What a tappable area shows: its labels' texts, or else its images.</summary>
    static string Texts(Element element)
    {
        var texts = Flatten(element).OfType<Label>().Where(l => !string.IsNullOrEmpty(l.Text)).Select(l => l.Text).ToList();
        return string.Join(" | ", texts.Count > 0 ? texts : Flatten(element).OfType<Image>().Select(i => i.Source?.ToString()));
    }

    static IEnumerable<Element> Flatten(Element element) => new[] { element }.Concat(element.Descendants().Where(d => !(d is VisualElement v) || v.IsVisible));

    static void Walk(Element element, StringBuilder text, View skip)
    {
        if (element == null || element == skip || element is VisualElement hidden && !hidden.IsVisible)
            return;
        if (element is VisualElement visual)
            Renderers.Show(visual);
        bool tappable = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        switch (element)
        {
            case Label label when !string.IsNullOrEmpty(label.Text) || tappable: Line(text, label, "Label", label.Text); break;
            case Button button: Line(text, button, "Button", button.Text); break;
            case InputView input: Line(text, input, input.GetType().Name, string.IsNullOrEmpty(input.Text) ? $"({input.Placeholder})" : input.Text); break;
            case RadioButton radio: Line(text, radio, "Radio", (radio.IsChecked ? "(x) " : "( ) ") + radio.Text); break;
            case DatePicker date: Line(text, date, "DatePicker", date.Date.ToString("yyyy-MM-dd")); break;
            case TimePicker time: Line(text, time, "TimePicker", DateTime.Today.Add(time.Time).ToString("h:mm tt", CultureInfo.GetCultureInfo("en-US"))); break;
            case Image image: Line(text, image, tappable ? "Tap(Image)" : "Image", image.Source?.ToString()); break;
            case CachedImage cached: Line(text, cached, "Image", cached.Source?.ToString()); break;
            case ActivityIndicator busy when busy.IsRunning: Line(text, busy, "Loading", "..."); break;
            case Cell cell: Line(text, cell, "Row", Texts(cell)); break;
            case View other when tappable: Line(text, other, $"Tap({other.GetType().Name})", Texts(other)); break;
        }
        if (element is RadioButton) return;
        foreach (var child in element.LogicalChildren.ToList())
            Walk(child, text, skip);
    }
}
