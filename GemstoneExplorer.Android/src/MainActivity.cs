/*
 * Hosts the Xamarin.Forms app on Android after the splash activity starts it. OnCreate sets the
 * tab and toolbar layouts before the base call, then initializes the popup, ads, Essentials,
 * Forms, Glide and cached-image libraries. Finally it loads App and makes the window resize when
 * the soft keyboard appears. Permission results are forwarded to Essentials, and the back button
 * closes the top popup before falling back to normal back navigation.
 */
using System;
using System.Runtime.Versioning;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.OS;
using Android.Runtime;
using Android.Views;
using FFImageLoading.Forms.Platform;
using GemstoneExplorer.Droid;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace GemstoneExplorer.Droid
{
    /// <summary>
    /// Declaring screen size and orientation changes here stops the activity from being recreated
    /// on rotation.
    /// </summary>
    [Activity(Label = "Obralin Gemstone Kundali", Icon = "@mipmap/icon", Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // These must be set before base.OnCreate, which uses them to inflate the tab bar and
            // toolbar.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);
            Rg.Plugins.Popup.Popup.Init(this);

            MobileAds.Initialize(ApplicationContext, "YOUR_ADMOB_APP_ID");
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            global::Android.Glide.Forms.Init(this);
            CachedImageRenderer.Init(true);
            LoadApplication(new App());
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Forwarding the result lets permission requests made through Xamarin.Essentials
            // complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        public async override void OnBackPressed()
        {
            // SendBackPressed returns true when a popup is open, and the top popup is then popped
            // with animation. Otherwise it runs the callback, so the default back behaviour
            // happens.
            if (Rg.Plugins.Popup.Popup.SendBackPressed(() => { base.OnBackPressed(); }))
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
        }
    }
}
