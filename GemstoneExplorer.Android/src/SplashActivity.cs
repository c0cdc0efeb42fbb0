/*
 * Shows the splash theme as the launcher activity, then immediately starts MainActivity and
 * finishes, so the splash screen is not kept in the back stack.
 */
using Android.App;
using Android.Content;
using Android.OS;
using GemstoneExplorer.Droid;

namespace ManglikYoga.Droid
{
    [Activity(Label = "Obralin Gemstone Kundali", Theme = "@style/MainTheme.Splash", MainLauncher = true, NoHistory = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Intent mainActivity = new Intent(this, typeof(MainActivity));
            // SingleTop together with ClearTop reuses an existing MainActivity in the task and
            // removes any activities above it, instead of stacking a new one.
            mainActivity.AddFlags(ActivityFlags.SingleTop);
            mainActivity.AddFlags(ActivityFlags.ClearTop);
            StartActivity(mainActivity);
            Finish();
        }
    }
}
