// Stand-in for Xamarin.Forms: application, pages, navigation, the main-thread queue and services.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        static Application current;
        Page mainPage;
        internal readonly List<Page> ModalStack = new List<Page>();
        readonly HashSet<Page> visible = new HashSet<Page>();

        public Application()
        {
            current = this;
        }

        public static Application Current { get => current; set => current = value; }
        public ResourceDictionary Resources { get; set; }

        public Page MainPage
        {
            get => mainPage;
            set
            {
                if (mainPage != null) mainPage.Parent = null;
                mainPage = value;
                Adopt(value);
                UpdateVisibility();
            }
        }

        internal override IEnumerable<Element> LogicalChildren => new Element[] { mainPage }.Concat(ModalStack);

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }
        internal void SendStart() => OnStart();

        public IPlatformElementConfiguration<T, Application> On<T>() where T : IConfigPlatform => new PlatformConfiguration<T, Application>(this);

        internal Page TopPage => ModalStack.Count > 0 ? ModalStack[ModalStack.Count - 1] : mainPage;

        internal void PushModal(Page page)
        {
            ModalStack.Add(page);
            Adopt(page);
            UpdateVisibility();
        }

        internal Page PopModal()
        {
            var page = ModalStack.LastOrDefault();
            if (page == null) return null;
            ModalStack.Remove(page);
            UpdateVisibility();
            page.Parent = null;
            return page;
        }

        /// <summary>Appearing for pages that came into sight, Disappearing for those that left it.</summary>
        internal void UpdateVisibility()
        {
            var now = new List<Page>();
            Collect(TopPage, now);
            foreach (var page in visible.Where(p => !now.Contains(p)).ToList())
            {
                visible.Remove(page);
                page.SendDisappearing();
            }
            foreach (var page in now.Where(p => visible.Add(p)))
                page.SendAppearing();
        }

        static void Collect(Page page, List<Page> into)
        {
            if (page == null) return;
            into.Add(page);
            if (page is NavigationPage navigation)
                Collect(navigation.CurrentPage, into);
            else if (page is MasterDetailPage masterDetail)
            {
                Collect(masterDetail.Master, into);
                Collect(masterDetail.Detail, into);
            }
        }
    }

    public interface IConfigPlatform { }
    public interface IPlatformElementConfiguration<out TPlatform, out TElement> where TPlatform : IConfigPlatform where TElement : Element
    {
        TElement Element { get; }
    }

    sealed class PlatformConfiguration<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement> where TPlatform : IConfigPlatform where TElement : Element
    {
        public PlatformConfiguration(TElement element) { Element = element; }
        public TElement Element { get; }
    }

    public interface INavigation
    {
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
    }

    /// <summary>A page's navigation: pushes go to the NavigationPage that holds the page, modal pushes to the application.</summary>
    sealed class NavigationProxy : INavigation
    {
        readonly Page page;
        public NavigationProxy(Page page) { this.page = page; }

        NavigationPage Owner
        {
            get
            {
                for (Element e = page; e != null; e = e.Parent)
                    if (e is NavigationPage navigation) return navigation;
                throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
            }
        }

        static Application App => Application.Current;

        public Task PushAsync(Page page) => Owner.PushAsync(page);
        /// <summary>
        /// The animated flag is ignored here and at 138: the stack changes at once and a finished
        /// task comes back, while Xamarin.Forms uses the flag to decide whether the transition
        /// animates.
        /// </summary>
        public Task PushAsync(Page page, bool animated) => Owner.PushAsync(page);
        public Task PushModalAsync(Page page) { App.PushModal(page); return Task.CompletedTask; }
        public Task PushModalAsync(Page page, bool animated) => PushModalAsync(page);
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page));

        public Page()
        {
            Proxy = new NavigationProxy(this);
            ToolbarItems = new OwnedList<ToolbarItem>(Adopt, t => t.Parent = null);
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        internal INavigation Proxy { get; }
        public IList<ToolbarItem> ToolbarItems { get; }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        internal void SendAppearing()
        {
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
        }

        internal void SendDisappearing()
        {
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Concat(ToolbarItems).Append(NavigationPage.GetTitleView(this));
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage),
            propertyChanged: (b, o, n) => ((Element)b).Adopt(n as Element));
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Append(Content);
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(Page), true);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage),
            propertyChanged: (b, o, n) => ((Element)b).Adopt(n as Element));

        readonly List<Page> stack = new List<Page>();

        public NavigationPage() { }
        public NavigationPage(Page root) { Push(root); }

        public Page CurrentPage => stack.LastOrDefault();

        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);
        public static void SetTitleView(BindableObject bindable, View value) => bindable.SetValue(TitleViewProperty, value);

        void Push(Page page)
        {
            stack.Add(page);
            Adopt(page);
        }

        public Task PushAsync(Page page)
        {
            Push(page);
            Application.Current?.UpdateVisibility();
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            if (stack.Count < 2) return Task.FromResult<Page>(null);
            var page = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            Application.Current?.UpdateVisibility();
            page.Parent = null;
            return Task.FromResult(page);
        }

        /// <summary>The current page may take the back press; otherwise it goes back one page.</summary>
        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage?.SendBackButtonPressed() ?? false)
                return true;
            if (stack.Count < 2)
                return false;
            PopAsync();
            return true;
        }

        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Concat(stack);
    }

    public class MasterDetailPage : Page
    {
        Page master, detail;
        bool isPresented;

        public Page Master { get => master; set { master = value; Adopt(value); Application.Current?.UpdateVisibility(); } }

        public Page Detail
        {
            get => detail;
            set
            {
                if (detail != null) detail.Parent = null;
                detail = value;
                Adopt(value);
                Application.Current?.UpdateVisibility();
            }
        }

        public bool IsPresented
        {
            get => isPresented;
            set { isPresented = value; OnPropertyChanged(); }
        }

        protected override bool OnBackButtonPressed()
        {
            if (isPresented)
            {
                IsPresented = false;
                return true;
            }
            return detail?.SendBackButtonPressed() ?? false;
        }

        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Append(master).Append(detail);
    }

    public static class Device
    {
        /// <summary>
        /// The action only joins the MainThread queue and runs when MainThread.RunPending drains
        /// it, whereas Xamarin.Forms hands it to the platform's UI thread loop.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => MainThread.Post(action);

        /// <summary>
        /// Returns fixed sizes (17 for Medium, 24 for Title, 14 for anything else) and ignores
        /// targetElementType, whereas Xamarin.Forms asks the platform, so its sizes depend on the
        /// device and the element type.
        /// </summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            switch (size)
            {
                case NamedSize.Medium: return 17;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }
    }

    /// <summary>The one main (UI) thread's queue: the device drains it; await continuations come back to it.</summary>
    static class MainThread
    {
        static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
        internal static readonly SynchronizationContext Context = new MainThreadContext();

        public static void Post(Action action) => queue.Enqueue(action);

        /// <summary>Runs what is queued; true if anything ran.</summary>
        public static bool RunPending()
        {
            bool ran = false;
            while (queue.TryDequeue(out var action))
            {
                ran = true;
                action();
            }
            return ran;
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
        public Type Implementor { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target) { Handler = handler; Target = target; }
        public Type Handler { get; }
        public Type Target { get; }
    }

    public static class DependencyService
    {
        static readonly List<Type> registered = new List<Type>();
        static readonly ConcurrentDictionary<Type, object> services = new ConcurrentDictionary<Type, object>();

        public static void Register<T>() where T : class => Register<T, T>();
        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            lock (registered) registered.Add(typeof(TImpl));
        }

        /// <summary>The implementation registered, or named by [assembly: Dependency] in a loaded assembly.</summary>
        public static T Get<T>() where T : class
        {
            if (services.TryGetValue(typeof(T), out var service))
                return (T)service;
            Type implementor;
            lock (registered)
                implementor = registered.Concat(AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => a.GetCustomAttributes<DependencyAttribute>()).Select(d => d.Implementor))
                    .FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
            if (implementor == null)
                return null;
            return (T)services.GetOrAdd(typeof(T), _ => Activator.CreateInstance(implementor, true));
        }
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class Android : IConfigPlatform { }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    public enum WindowSoftInputModeAdjust { Pan, Resize }

    public static class Application
    {
        /// <summary>
        /// Returns config unchanged and records nothing, whereas in Xamarin.Forms this sets the
        /// Android window soft-input mode for the application.
        /// </summary>
        public static IPlatformElementConfiguration<Android, Xamarin.Forms.Application> UseWindowSoftInputModeAdjust(
            this IPlatformElementConfiguration<Android, Xamarin.Forms.Application> config, WindowSoftInputModeAdjust value) => config;
    }
}
