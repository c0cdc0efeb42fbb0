// Stand-in for Rg.Plugins.Popup: PopupPage and the popup stack above the page (PopupNavigation.Instance).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// Popups are kept on a locked list. PushAsync adds a page, parents it to the application and
    /// raises Appearing at once, and PopAsync undoes these for the top page. Animation arguments
    /// are ignored, so every returned task is already complete.
    /// </summary>
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public ScaleAnimation Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation
    {
        public Enums.MoveAnimationOptions PositionIn { get; set; }
        public Enums.MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static Contracts.IPopupNavigation Instance { get; } = new PopupStackNavigation();

        /// <summary>Popups shown over the application's pages, the last one on top; each joins the application's tree while shown.</summary>
        sealed class PopupStackNavigation : Contracts.IPopupNavigation
        {
            readonly List<PopupPage> stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack { get { lock (stack) return stack.ToList(); } }

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                lock (stack) stack.Add(page);
                page.Parent = Application.Current;
                page.SendAppearing();
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                PopupPage page;
                lock (stack)
                {
                    page = stack.LastOrDefault();
                    if (page == null) return Task.CompletedTask;
                    stack.RemoveAt(stack.Count - 1);
                }
                page.SendDisappearing();
                page.Parent = null;
                return Task.CompletedTask;
            }

            public async Task PopAllAsync(bool animate = true)
            {
                while (PopupStack.Count > 0)
                    await PopAsync(animate);
            }
        }
    }
}
