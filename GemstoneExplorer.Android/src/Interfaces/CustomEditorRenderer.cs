/*
 * Gives Xamarin.Forms Editor controls on Android a transparent background, replacing the native
 * field background each time a native control is attached, so the editor shows whatever is behind
 * it.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using GemstoneExplorer.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Editor), typeof(GemstoneExplorer.Interfaces.Droid.CustomEditorRenderer))]
namespace GemstoneExplorer.Interfaces.Droid
{
    public class CustomEditorRenderer : EditorRenderer
   
    {
        public CustomEditorRenderer(Context context) : base(context)
        {
          
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                Control.Background = new ColorDrawable(global::Android.Graphics.Color.Transparent);
            }
        }
    }
}
