/*
 * Android implementations of the shared IAndroidMethods and IAdInterstitial interfaces, registered
 * through the assembly Dependency attributes so that DependencyService.Get in the shared code
 * resolves to these classes. The toast methods all go through ShowToast with fixed English texts
 * and the application context, so they work without an activity reference. The app is closed
 * either by killing the process outright or by finishing the current activity after a farewell
 * toast. AdInterstitial keeps one ad between calls: each call shows the ad loaded by the previous
 * call and starts loading the next.
 */
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.OS;
using Android.Widget;
using GemstoneExplorer.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(GemstoneExplorer.Droid.AndroidMethods))]
[assembly: Dependency(typeof(GemstoneExplorer.Droid.AdInterstitial))]
namespace GemstoneExplorer.Droid
{
    public class AndroidMethods : IAndroidMethods
    {
        public void CloseApp()
        {
            // Ends the whole process at once, so activity lifecycle callbacks are not run, unlike
            // CloseAppWithToast, which finishes only the current activity.
            Process.KillProcess(Process.MyPid());
        }

        public void CloseAppWithToast()
        {
            ShowToast("Thank you for using Obralin Gemstone Kundali");
            // The toast uses the application context, not this activity, so it can stay on screen
            // after the activity is finished.
            Xamarin.Essentials.Platform.CurrentActivity.Finish();
        }

        public void ShowToastAddFav() => ShowToast("Added to favourites");
        public void ShowToastRemoveFav() => ShowToast("Removed from favourites");
        public void ShowToastOnSuccesfulFeedback() => ShowToast("Thanks for your Suggestion");
        public void ShowToastOnSettingsSaved() => ShowToast("Settings saved");
        public void ShowToastOnIfSelectedDataIsZero() => ShowToast("Please select at least one item");
        public void ShowToastOnIfSpecialChar() => ShowToast("Special characters are not allowed");

        /// <summary>
        /// Vibrates for 100 milliseconds; Android needs the VIBRATE permission for this call.
        /// </summary>
        public void AddVibrate()
        {
            ((Vibrator)Android.App.Application.Context.GetSystemService(Context.VibratorService)).Vibrate(100);
        }

        public void ShowToast(string msg)
        {
            // ToastLength.Short; the application context lets any caller show a toast, even with
            // no activity at hand.
            Toast.MakeText(Android.App.Application.Context, msg, ToastLength.Short).Show();
        }
    }

    public class AdInterstitial : IAdInterstitial
    {
        /// <summary>
        /// Survives between calls: it holds the ad requested by the previous call to ShowAd.
        /// </summary>
        InterstitialAd interstitialAd;

        /// <summary>Shows the interstitial once it has loaded; the next one starts loading.</summary>
        public void ShowAd()
        {
            // On the first call the field is null and nothing is shown; an ad that has not
            // finished loading is not shown and is dropped.
            if (interstitialAd != null && interstitialAd.IsLoaded)
                interstitialAd.Show();
            // A new ad replaces the old one on every call, whether or not the old one was shown.
            interstitialAd = new InterstitialAd(Android.App.Application.Context) { AdUnitId = "YOUR_ADMOB_INTERSTITIAL_ID" };
            interstitialAd.LoadAd(new AdRequest.Builder().Build());
        }
    }
}
