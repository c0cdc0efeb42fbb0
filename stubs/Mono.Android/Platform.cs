// Stand-in for Xamarin.Forms.Platform.Android and the Android-side Init of Rg.Plugins.Popup, Xamarin.Essentials and FFImageLoading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Rg.Plugins.Popup.Services;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// Init here only sets IsInitialized; Xamarin.Forms' own Init also sets up the platform
        /// services and the renderer registrar.
        /// </summary>
        public static void Init(Android.App.Activity activity, Bundle bundle) => IsInitialized = true;
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        /// <summary>The application becomes current and starts; its pages are then on this activity's screen.</summary>
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            application.SendStart();
        }

        /// <summary>Back goes to the page on top (a modal page is closed when it doesn't take it); at the root the activity ends.</summary>
        public override void OnBackPressed()
        {
            var app = Application.Current;
            var top = app?.TopPage;
            if (top != null && top.SendBackButtonPressed())
                return;
            if (app != null && app.ModalStack.Count > 0)
                app.PopModal();
            else
                base.OnBackPressed();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        void SetElement(VisualElement element);
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.View, IVisualElementRenderer
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TView)element;
            // Control is created here, once per renderer, from TNativeView's constructor that
            // takes a Context. In Xamarin.Forms a renderer's Control stays null until the renderer
            // sets it through SetNativeControl.
            Control ??= (TNativeView)Activator.CreateInstance(typeof(TNativeView), (Context)this);
            OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context) : base(context) { }
    }

    public class EditorRenderer : ViewRenderer<Editor, global::Android.Widget.EditText>
    {
        public EditorRenderer(Context context) : base(context) { }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color(((int)(self.A * 255) << 24) | ((int)(self.R * 255) << 16) | ((int)(self.G * 255) << 8) | (int)(self.B * 255));
    }

    /// <summary>The renderers of shown elements: one per element, from the [assembly: ExportRenderer] registrations.</summary>
    static class Renderers
    {
        static readonly ConditionalWeakTable<Element, object> made = new ConditionalWeakTable<Element, object>();

        static readonly Lazy<List<ExportRendererAttribute>> registered = new Lazy<List<ExportRendererAttribute>>(() =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetCustomAttributes<ExportRendererAttribute>()).ToList());

        /// <summary>Creates the renderer of an element when it is first shown (the registration for its nearest type).</summary>
        public static void Show(VisualElement element)
        {
            if (made.TryGetValue(element, out _))
                return;
            for (var type = element.GetType(); type != null; type = type.BaseType)
            {
                var export = registered.Value.FirstOrDefault(r => r.Target == type);
                if (export == null) continue;
                var renderer = (IVisualElementRenderer)Activator.CreateInstance(export.Handler, global::Android.App.Application.Context);
                made.Add(element, renderer);
                renderer.SetElement(element);
                return;
            }
            made.Add(element, null);
        }
    }
}

namespace Android.Widget
{
    public class Button : Views.View
    {
        public Button(Content.Context context) : base(context) { }
    }

    public class EditText : Views.View
    {
        public EditText(Content.Context context) : base(context) { }
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(Context context) { }

        /// <summary>True when a popup is shown (it takes the back press); otherwise the handler runs.</summary>
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var popups = PopupNavigation.Instance.PopupStack;
            // With a popup shown, this stub returns the negation of the popup's own back handling
            // and leaves the popup open. Rg.Plugins.Popup instead returns true and pops the popup
            // unless its handler keeps it.
            if (popups.Count > 0)
                return !popups[popups.Count - 1].SendBackButtonPressed();
            backPressedHandler?.Invoke();
            return false;
        }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static global::Android.App.Activity CurrentActivity { get; private set; }

        /// <summary>Keeps the activity and reads the package name from the app's manifest (copied beside the program).</summary>
        public static void Init(global::Android.App.Activity activity, Bundle bundle)
        {
            CurrentActivity = activity;
            // The package name comes from a manifest file beside the program, when one is present;
            // Xamarin.Essentials reads it from the Android context instead.
            var manifest = System.IO.Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            if (System.IO.File.Exists(manifest))
                AppInfo.PackageName = (string)XDocument.Load(manifest).Root.Attribute("package");
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }
}

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer) { }
    }
}
