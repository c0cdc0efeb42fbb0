/*
 * Draws a two-colour gradient background for GradientButton elements on Android and dims it while
 * the button is pressed. OnElementChanged builds the gradient through DrawGradient and stores it
 * in _gradient. It then subscribes ButtonTouched, which changes the alpha of that same drawable,
 * so touch feedback depends on DrawGradient having run for the current element. Errors during
 * setup are reported through App Center Crashes instead of being thrown to the caller.
 */
using System;
using Android.Animation;
using Android.Annotation;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using GemstoneExplorer.Classes;
using GemstoneExplorer.Droid;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Button = Xamarin.Forms.Button;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(GradientButton), typeof(GemstoneExplorer.Droid.GradientButtonRenderer))]
namespace GemstoneExplorer.Droid
{
    internal class GradientButtonRenderer : ButtonRenderer
    {
        /// <summary>
        /// Holds the drawable that DrawGradient creates, so touch handling can change its alpha
        /// without rebuilding the gradient.
        /// </summary>
        private GradientDrawable _gradient;

        public GradientButtonRenderer(Context context) : base(context)
        {
          
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            //avoid memory leaks by removing events handlers from old elements
            if (e.OldElement != null || Element == null)
                this.Control.Touch -= ButtonTouched;

            if (Control != null && e.NewElement != null)
            {
                try
                {
                    this.Control.Touch += ButtonTouched;
                    // An empty StateListAnimator replaces the button's default one, so the native
                    // press elevation animation does not run alongside the alpha change.
                    this.Control.StateListAnimator = new StateListAnimator();
                    // DrawGradient also assigns _gradient here, before any touch can reach
                    // ButtonTouched.
                    this.Control.SetBackground(DrawGradient(e));
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
        }

        void ButtonTouched(object sender, TouchEventArgs e)
        {
            e.Handled = false; //let Android handle the clicks

            
            if (e.Event.Action == MotionEventActions.Down) //Button pressed
            {
                // An alpha of 200 out of 255 leaves the background at roughly 78% opacity while
                // the finger is down.
                _gradient.Alpha = 200;
                this.Control.SetBackground(_gradient);
            }
            else if (e.Event.Action == MotionEventActions.Up) //Released
            {
                _gradient.Alpha = 255; //go back to original
                this.Control.SetBackground(_gradient);
            }
        }

        private GradientDrawable DrawGradient(ElementChangedEventArgs<Button> e)
        {
            var customButton = e.NewElement as GradientButton;
            // Only leftToRight maps to LeftRight; every other orientation value falls back to
            // TopBottom.
            var orientation = customButton.GradientOrientation == GradientButton.GradientOrientationStates.leftToRight ? GradientDrawable.Orientation.LeftRight : GradientDrawable.Orientation.TopBottom;
            _gradient = new GradientDrawable(orientation, new[] { customButton.StartColor.ToAndroid().ToArgb(), customButton.EndColor.ToAndroid().ToArgb() });
            // The Forms corner radius is multiplied by 10 before it is passed on as pixels, so a
            // CornerRadius of 3 gives a 30 px radius.
            _gradient.SetCornerRadius(customButton.CornerRadius * 10);
            // A stroke width of zero draws no visible border.
            _gradient.SetStroke(0, customButton.StartColor.ToAndroid());

            return _gradient;
        }
    }
}
