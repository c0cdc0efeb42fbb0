// Stand-in for Mono.Android: activities, intents, assets, toasts, the views and drawables the renderers touch; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.Runtime
{
    /// <summary>
    /// Imitates the Mono.Android types the app's head touches, with most bodies empty or fixed.
    /// Activities live on an in-process stack: Launch creates one and calls OnCreate, and Finish
    /// removes it. Emptying the stack, or calling KillProcess, invokes Application.Closed, which
    /// the device loop watches in order to stop.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        /// <summary>Ids of library resources are merged into the app's at build time here, so there is nothing to update.</summary>
        public static void UpdateIdValues() { }
    }
}

namespace Android.OS
{
    public class Bundle { }

    public static class Process
    {
        public static int MyPid() => Environment.ProcessId;

        /// <summary>The app's process ends: the device says so and stops.</summary>
        public static void KillProcess(int pid) => Android.App.Application.Closed?.Invoke();
    }

    public class Vibrator
    {
        public void Vibrate(long milliseconds) => Console.WriteLine($"[vibrate] {milliseconds} ms");
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { ClearTop = 0x4000000, SingleTop = 0x20000000 }

    public class Context
    {
        public const string VibratorService = "vibrator";
        public Res.AssetManager Assets { get; } = new Res.AssetManager();
        /// <summary>
        /// Only the vibrator service exists here; any other name gives null, whereas Android
        /// returns its system services for the other known names.
        /// </summary>
        public object GetSystemService(string name) => name == VibratorService ? new Vibrator() : null;
    }

    public class Intent
    {
        public Intent(Context packageContext, Type type) { Component = type; }
        internal Type Component { get; }
        internal ActivityFlags Flags { get; private set; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        /// <summary>An asset of the app: the head's Assets folder, copied beside the program.</summary>
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }
    public enum ScreenOrientation { Portrait = 1 }
    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public static class Application
    {
        public static Context Context { get; } = new Context();
        internal static Action Closed;
    }

    public class Activity : Context
    {
        /// <summary>Activities started and not finished, the last one in front.</summary>
        internal static readonly List<Activity> Stack = new List<Activity>();

        public Context ApplicationContext => Application.Context;

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        internal static void Launch(Type type)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            Stack.Add(activity);
            activity.OnCreate(null);
        }

        public void StartActivity(Intent intent)
        {
            // Only activities of the intent's own type are finished. Android's ClearTop also
            // finishes the activities above it, which stay on this stack, and SingleTop is not
            // looked at.
            if (intent.Flags.HasFlag(ActivityFlags.ClearTop))
                Stack.Where(a => a.GetType() == intent.Component).ToList().ForEach(a => a.Finish());
            Launch(intent.Component);
        }

        public void Finish()
        {
            Stack.Remove(this);
            if (Stack.Count == 0)
                Application.Closed?.Invoke();
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Runtime.GeneratedEnum] Content.PM.Permission[] grantResults) { }

        public virtual void OnBackPressed() => Finish();
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    public class Toast
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        /// <summary>
        /// The duration is ignored; the text is printed once.
        /// </summary>
        public void Show() => Console.WriteLine("[toast] " + text);
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb) { Argb = argb; }
        int Argb { get; }
        public static Color Transparent => new Color(0);
        public int ToArgb() => Argb;
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable { }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; }
    }

    public class GradientDrawable : Drawable
    {
        public enum Orientation { LeftRight, TopBottom }
        public GradientDrawable(Orientation orientation, int[] colors) { }
        public int Alpha { get; set; } = 255;
        public void SetCornerRadius(float radius) { }
        public void SetStroke(int width, Color color) { }
    }
}

namespace Android.Animation
{
    public class StateListAnimator { }
}

namespace Android.Views
{
    public enum MotionEventActions { Down = 0, Up = 1 }

    public class MotionEvent
    {
        public MotionEventActions Action { get; set; }
    }

    public class View : Context
    {
        public View(Context context) { }

        public class TouchEventArgs : EventArgs
        {
            public bool Handled { get; set; }
            public MotionEvent Event { get; set; }
        }

        public event EventHandler<TouchEventArgs> Touch;
        public Graphics.Drawables.Drawable Background { get; set; }
        public Animation.StateListAnimator StateListAnimator { get; set; }
        public void SetBackground(Graphics.Drawables.Drawable background) => Background = background;

    }
}

namespace Android.Gms.Ads
{
    /// <summary>Stand-in for Google Mobile Ads: no ad is ever loaded or shown.</summary>
    public static class MobileAds
    {
        public static void Initialize(Context context, string applicationCode) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        public InterstitialAd(Context context) { }
        public string AdUnitId { get; set; }
        public bool IsLoaded => false;
        public void LoadAd(AdRequest request) { }
        public void Show() { }
    }
}

namespace Android.Glide
{
    public static class Forms
    {
        public static void Init(App.Activity activity) { }
    }
}

namespace Android.Annotation
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class TargetApiAttribute : Attribute
    {
        public int Value { get; set; }
    }
}
