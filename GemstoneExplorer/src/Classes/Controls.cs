/*
 * Xamarin.Forms element subclasses that either add bindable properties (border colour, corner
 * radius, gradient colours and direction) or only give an existing control a distinct type. The
 * properties are only stored here; nothing in this file draws them.
 */
using Xamarin.Forms;

namespace GemstoneExplorer.Classes
{
    /// <summary>The place of a banner ad; the platform's ad view fills it.</summary>
    public class AdBanner : View
    {
    }

    /// <summary>
    /// Adds nothing to SearchBar; only the type differs.
    /// </summary>
    public class CustomSearchBar : SearchBar
    {
    }

    /// <summary>An entry with a border of its own colour and corner radius.</summary>
    public class EntryCustom : Entry
    {
        /// <summary>
        /// The defaults are Color.Default for the border, a corner radius of 0 and curved corners
        /// switched off.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(EntryCustom), Color.Default);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(EntryCustom), 0d);
        public static readonly BindableProperty IsCurvedCornersEnabledProperty = BindableProperty.Create(nameof(IsCurvedCornersEnabled), typeof(bool), typeof(EntryCustom), false);

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double CornerRadius { get => (double)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public bool IsCurvedCornersEnabled { get => (bool)GetValue(IsCurvedCornersEnabledProperty); set => SetValue(IsCurvedCornersEnabledProperty, value); }
    }

    /// <summary>The sign-in and sign-up pages' name for EntryCustom.</summary>
    public class IEntryCustom : EntryCustom
    {
    }

    public class GradientButton : Button
    {
        /// <summary>
        /// leftToRight is the orientation a button has unless GradientOrientation is set.
        /// </summary>
        public enum GradientOrientationStates { leftToRight, topToBottom }

        /// <summary>
        /// Both gradient colours default to Color.Default until they are set.
        /// </summary>
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create(nameof(StartColor), typeof(Color), typeof(GradientButton), Color.Default);
        public static readonly BindableProperty EndColorProperty = BindableProperty.Create(nameof(EndColor), typeof(Color), typeof(GradientButton), Color.Default);
        public static readonly BindableProperty GradientOrientationProperty = BindableProperty.Create(nameof(GradientOrientation), typeof(GradientOrientationStates), typeof(GradientButton), GradientOrientationStates.leftToRight);

        public Color StartColor { get => (Color)GetValue(StartColorProperty); set => SetValue(StartColorProperty, value); }
        public Color EndColor { get => (Color)GetValue(EndColorProperty); set => SetValue(EndColorProperty, value); }
        public GradientOrientationStates GradientOrientation { get => (GradientOrientationStates)GetValue(GradientOrientationProperty); set => SetValue(GradientOrientationProperty, value); }
    }
}

namespace GemstoneExplorer.Interfaces
{
    /// <summary>
    /// Declared in the Interfaces namespace, not Classes, and adds nothing to Editor.
    /// </summary>
    public class ExtendedEditorControl : Editor
    {
    }
}
