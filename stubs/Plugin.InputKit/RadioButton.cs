// Stand-in for Plugin.InputKit: the radio button (a StackLayout, as in the library) with its text, checked state and click command.
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    /// <summary>
    /// Unlike the library's control, no child views are added here, so no circle or text label is
    /// ever laid out.
    /// </summary>
    public class RadioButton : StackLayout
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButton), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => { if ((bool)n && ((RadioButton)b).Parent is RadioButtonGroupView group) group.Checked((RadioButton)b); });
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(RadioButton));
        public static readonly BindableProperty ClickCommandProperty = BindableProperty.Create(nameof(ClickCommand), typeof(ICommand), typeof(RadioButton));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(RadioButton));
        /// <summary>
        /// The look values (colors, font size, font family) are only stored here; Plugin.InputKit
        /// uses them to draw the circle and the label.
        /// </summary>
        public static readonly BindableProperty ColorProperty = BindableProperty.Create("Color", typeof(Color), typeof(RadioButton), Color.Default);
        public static readonly BindableProperty CircleColorProperty = BindableProperty.Create("CircleColor", typeof(Color), typeof(RadioButton), Color.Default);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(RadioButton), Color.Default);
        public static readonly BindableProperty TextFontSizeProperty = BindableProperty.Create("TextFontSize", typeof(double), typeof(RadioButton), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create("FontFamily", typeof(string), typeof(RadioButton));

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand ClickCommand { get => (ICommand)GetValue(ClickCommandProperty); set => SetValue(ClickCommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        /// <summary>A tap: the button is checked, then the click command runs.</summary>
        public void Click()
        {
            IsChecked = true;
            if (ClickCommand?.CanExecute(CommandParameter) ?? false)
                ClickCommand.Execute(CommandParameter);
        }
    }
}

namespace Plugin.InputKit.Shared.Controls
{
    /// <summary>Radio buttons of which one is checked: checking one unchecks the others.</summary>
    public class RadioButtonGroupView : StackLayout
    {
        internal void Checked(RadioButton radio)
        {
            foreach (var other in Children.OfType<RadioButton>().Where(r => r != radio))
                other.IsChecked = false;
        }
    }
}

namespace Plugin.InputKit.Shared.Configuration
{
    /// <summary>The library's global look of its controls; nothing here is drawn.</summary>
    public static class GlobalSetting { }
}
