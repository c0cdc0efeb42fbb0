/*
 * Builds the app's whole resource dictionary in code and assigns it to Resources, replacing any
 * earlier one. It holds implicit Button and Label styles, keyed styles and class-based styles. The
 * small helpers Set and CreateStyle build each setter and style. The shared factories return a
 * fresh style or state list on each call, so styles that look alike still hold separate objects.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace GemstoneExplorer
{
    public partial class App : Application
    {
        /// <summary>
        /// RegularFont is the default family in most styles; BoldFont is used by the implicit
        /// Button style and by the bold-label trigger.
        /// </summary>
        private const string RegularFont = "FontAwesomeReg";
        private const string BoldFont = "FontAwesomeBold";

        private static readonly Color DarkBlue = Color.FromHex("#0e206d");
        private static readonly Color FrameBorder = Color.FromHex("#4b4b87");
        private static readonly Color CardBackground = Color.FromHex("#f5f5ff");
        private static readonly Color ButtonBlue = Color.FromHex("#4987ff");

        /// <summary>
        /// In the implicit Label style, the trigger switches to BoldFont whenever a label's
        /// FontAttributes is Bold; otherwise the regular-font setter applies.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();

            var buttonStyle = new Style(typeof(Button));
            buttonStyle.Setters.Add(Set(Button.FontFamilyProperty, BoldFont));
            resources.Add(buttonStyle);

            var labelStyle = new Style(typeof(Label));
            var boldTrigger = new Trigger(typeof(Label))
            {
                Property = Label.FontAttributesProperty,
                Value = FontAttributes.Bold
            };
            boldTrigger.Setters.Add(Set(Label.FontFamilyProperty, BoldFont));
            labelStyle.Triggers.Add(boldTrigger);
            labelStyle.Setters.Add(Set(Label.FontFamilyProperty, RegularFont));
            resources.Add(labelStyle);

            resources.Add("ffImageStyle", CreateStyle(typeof(CachedImage),
                Set(CachedImage.CacheDurationProperty, (TimeSpan?)TimeSpan.FromDays(50)),
                Set(CachedImage.DownsampleToViewSizeProperty, true),
                Set(CachedImage.AspectProperty, Aspect.Fill)));

            resources.Add("Title", CreateStyle(typeof(Label),
                Set(Label.FontFamilyProperty, RegularFont),
                Set(Label.FontAttributesProperty, FontAttributes.Bold),
                Set(Label.TextColorProperty, DarkBlue),
                Set(Label.FontSizeProperty, 15.0),
                Set(Label.PaddingProperty, new Thickness(0)),
                Set(Label.LineBreakModeProperty, LineBreakMode.CharacterWrap),
                Set(View.VerticalOptionsProperty, LayoutOptions.Center)));

            resources.Add("SubTitle", CreateStyle(typeof(Label),
                Set(Label.FontFamilyProperty, RegularFont),
                Set(Label.FontSizeProperty, 15.0),
                Set(Label.TextColorProperty, DarkBlue),
                Set(Label.PaddingProperty, new Thickness(0)),
                Set(Label.LineBreakModeProperty, LineBreakMode.CharacterWrap),
                Set(View.VerticalOptionsProperty, LayoutOptions.Center)));

            resources.Add("Btn", CreateStyle(typeof(Button),
                Set(Button.FontFamilyProperty, RegularFont),
                Set(Button.TextColorProperty, Color.Black),
                Set(Button.FontSizeProperty, 12.0),
                Set(VisualElement.BackgroundColorProperty, Color.LightBlue),
                Set(Button.PaddingProperty, new Thickness(0))));

            resources.Add("EntryTxt", CreateStyle(typeof(Entry),
                Set(Entry.FontFamilyProperty, RegularFont),
                Set(Entry.FontSizeProperty, 14.0),
                Set(Entry.TextColorProperty, Color.Black)));

            resources.Add("PickerLabelStyle", CreateStyle(typeof(Label),
                Set(Label.TextColorProperty, Color.Gray),
                Set(Label.FontSizeProperty, 14.0),
                Set(Label.FontFamilyProperty, RegularFont)));

            resources.Add("BoxViewLine", CreateStyle(typeof(BoxView),
                Set(VisualElement.BackgroundColorProperty, Color.FromHex("#ec526c")),
                Set(VisualElement.HeightRequestProperty, 1.0),
                Set(View.HorizontalOptionsProperty, LayoutOptions.Fill),
                Set(View.MarginProperty, new Thickness(30, 0))));

            resources.Add("BoxCard", CreateStyle(typeof(BoxView),
                Set(VisualElement.BackgroundColorProperty, FrameBorder),
                Set(VisualElement.HeightRequestProperty, 0.5),
                Set(View.MarginProperty, new Thickness(0, 0, 0, 0))));

            resources.Add("pageHeadingBoxView", CreateHeadingLineStyle());

            var subheadingLineStyle = CreateHeadingLineStyle();
            subheadingLineStyle.Class = "predictionSubheadingBoxView";
            resources.Add(subheadingLineStyle);

            resources.Add("TextBoxFrame", CreateStyle(typeof(Frame),
                Set(Frame.BorderColorProperty, FrameBorder),
                Set(VisualElement.BackgroundColorProperty, CardBackground),
                Set(Frame.CornerRadiusProperty, 4f),
                Set(Frame.HasShadowProperty, false),
                Set(Layout.PaddingProperty, new Thickness(0)),
                Set(View.MarginProperty, new Thickness(0))));

            resources.Add("FrameCard", CreateStyle(typeof(Frame),
                Set(Frame.CornerRadiusProperty, 7f),
                Set(VisualElement.BackgroundColorProperty, CardBackground),
                Set(Layout.PaddingProperty, new Thickness(0)),
                Set(Frame.BorderColorProperty, FrameBorder)));

            resources.Add("ButtonStyle", CreateFilledButtonStyle());
            resources.Add("ButtonStyle2", CreateFilledButtonStyle());
            resources.Add("ButtonStyleAppSetting", CreateFilledButtonStyle());

            resources.Add("CloseButtonPopUpStyle", CreateStyle(typeof(Button),
                Set(Button.FontFamilyProperty, RegularFont),
                Set(Button.FontAttributesProperty, FontAttributes.Bold),
                Set(VisualElement.HeightRequestProperty, 42.0),
                Set(Button.FontSizeProperty, 16.0),
                Set(Button.CornerRadiusProperty, 24),
                Set(Button.TextColorProperty, ButtonBlue),
                Set(VisualElement.BackgroundColorProperty, Color.Transparent),
                Set(Button.BorderColorProperty, ButtonBlue),
                Set(Button.BorderWidthProperty, 0.5),
                Set(VisualStateManager.VisualStateGroupsProperty, CreatePressedStates())));

            resources.Add("LabelTitlePopUp", CreateStyle(typeof(Label),
                Set(Label.FontFamilyProperty, RegularFont),
                Set(Label.LineBreakModeProperty, LineBreakMode.TailTruncation),
                Set(View.HorizontalOptionsProperty, LayoutOptions.Center),
                Set(View.VerticalOptionsProperty, LayoutOptions.Center),
                Set(Label.TextColorProperty, DarkBlue),
                Set(Label.FontSizeProperty, 20.0),
                Set(Label.FontAttributesProperty, FontAttributes.Bold)));

            resources.Add("LabelSubtitleTitlePopUp", CreateStyle(typeof(Label),
                Set(Label.FontFamilyProperty, RegularFont),
                Set(Label.LineBreakModeProperty, LineBreakMode.TailTruncation),
                Set(View.HorizontalOptionsProperty, LayoutOptions.Center),
                Set(View.VerticalOptionsProperty, LayoutOptions.Center),
                Set(Label.TextColorProperty, DarkBlue),
                Set(Label.FontSizeProperty, 16.0)));

            resources.Add("LabelStyle", CreateStyle(typeof(Label),
                Set(View.HorizontalOptionsProperty, LayoutOptions.Start),
                Set(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand),
                Set(Label.LineBreakModeProperty, LineBreakMode.CharacterWrap)));

            resources.Add("LabelContentPageTitle", CreateStyle(typeof(Label),
                Set(Label.FontFamilyProperty, RegularFont),
                Set(Label.FontAttributesProperty, FontAttributes.Bold),
                Set(Label.TextColorProperty, DarkBlue),
                Set(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand),
                Set(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand),
                Set(Label.FontSizeProperty, 20.0)));

            resources.Add("LabelContentPageSubtitle", CreateStyle(typeof(Label),
                Set(Label.FontFamilyProperty, RegularFont),
                Set(Label.FontAttributesProperty, FontAttributes.Bold),
                Set(Label.TextColorProperty, DarkBlue),
                Set(View.HorizontalOptionsProperty, LayoutOptions.Center),
                Set(View.VerticalOptionsProperty, LayoutOptions.Center),
                Set(Label.HorizontalTextAlignmentProperty, TextAlignment.Center),
                Set(Label.FontSizeProperty, 17.0)));

            resources.Add("dataGridHeaderLabelStyle", CreateStyle(typeof(Label),
                Set(Label.FontFamilyProperty, RegularFont),
                Set(Label.FontSizeProperty, 16.0),
                Set(Label.TextColorProperty, Color.White),
                Set(View.HorizontalOptionsProperty, LayoutOptions.Center),
                Set(View.VerticalOptionsProperty, LayoutOptions.Center)));

            resources.Add("dataGridViewcellLabelStyle", CreateStyle(typeof(Label),
                Set(Label.FontFamilyProperty, RegularFont),
                Set(Label.FontSizeProperty, 16.0),
                Set(Label.TextColorProperty, DarkBlue),
                Set(View.HorizontalOptionsProperty, LayoutOptions.Center),
                Set(View.VerticalOptionsProperty, LayoutOptions.Center),
                Set(Label.HorizontalTextAlignmentProperty, TextAlignment.Center)));

            resources.Add("pageHeading", CreateStyle(typeof(Label),
                Set(Label.FontFamilyProperty, RegularFont),
                Set(Label.FontAttributesProperty, FontAttributes.Bold),
                Set(Label.FontSizeProperty, 22.0),
                Set(Label.TextColorProperty, DarkBlue),
                Set(Label.PaddingProperty, new Thickness(0)),
                Set(Label.LineBreakModeProperty, LineBreakMode.CharacterWrap),
                Set(View.HorizontalOptionsProperty, LayoutOptions.Center),
                Set(Label.HorizontalTextAlignmentProperty, TextAlignment.Center),
                Set(VisualElement.OpacityProperty, 1.0)));

            var subheadingLabelStyle = CreateStyle(typeof(Label),
                Set(Label.FontFamilyProperty, RegularFont),
                Set(Label.TextColorProperty, DarkBlue),
                Set(Label.FontSizeProperty, 20.0),
                Set(Label.FontAttributesProperty, FontAttributes.Bold),
                Set(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand),
                Set(Label.HorizontalTextAlignmentProperty, TextAlignment.Center));
            subheadingLabelStyle.Class = "predictionSubheadingLabel";
            resources.Add(subheadingLabelStyle);

            var dataLabelStyle = CreateStyle(typeof(Label),
                Set(Label.FontFamilyProperty, RegularFont),
                Set(Label.TextColorProperty, DarkBlue),
                Set(Label.FontSizeProperty, 18.0));
            dataLabelStyle.Class = "predictionDataLabel";
            resources.Add(dataLabelStyle);

            resources.Add("EntryStyle", CreateStyle(typeof(Entry),
                Set(Entry.HorizontalTextAlignmentProperty, TextAlignment.Start),
                Set(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand),
                Set(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand),
                Set(Entry.PlaceholderColorProperty, Color.FromHex("#8FACD8")),
                Set(Entry.TextColorProperty, Color.FromHex("#306bff"))));

            resources.Add("SearchBarStyle", CreateStyle(typeof(SearchBar),
                Set(VisualElement.BackgroundColorProperty, Color.Transparent),
                Set(SearchBar.CancelButtonColorProperty, DarkBlue),
                Set(SearchBar.PlaceholderColorProperty, DarkBlue),
                Set(SearchBar.TextColorProperty, DarkBlue),
                Set(SearchBar.FontSizeProperty, Device.GetNamedSize(NamedSize.Medium, typeof(SearchBar)))));

            Resources = resources;
        }

        private static Setter Set(BindableProperty property, object value)
        {
            return new Setter { Property = property, Value = value };
        }

        private static Style CreateStyle(Type targetType, params Setter[] setters)
        {
            var style = new Style(targetType);
            foreach (var setter in setters)
            {
                style.Setters.Add(setter);
            }
            return style;
        }

        private static Style CreateHeadingLineStyle()
        {
            return CreateStyle(typeof(BoxView),
                Set(VisualElement.HeightRequestProperty, 1.0),
                Set(VisualElement.WidthRequestProperty, 180.0),
                Set(View.HorizontalOptionsProperty, LayoutOptions.Center),
                Set(VisualElement.BackgroundColorProperty, DarkBlue));
        }

        /// <summary>
        /// ButtonStyle, ButtonStyle2 and ButtonStyleAppSetting each get their own identical copy
        /// from this method.
        /// </summary>
        private static Style CreateFilledButtonStyle()
        {
            return CreateStyle(typeof(Button),
                Set(Button.FontFamilyProperty, RegularFont),
                Set(Button.FontAttributesProperty, FontAttributes.Bold),
                Set(VisualElement.HeightRequestProperty, 42.0),
                Set(Button.FontSizeProperty, 16.0),
                Set(Button.CornerRadiusProperty, 24),
                Set(Button.TextColorProperty, Color.FromHex("#ffffff")),
                Set(VisualElement.BackgroundColorProperty, ButtonBlue),
                Set(VisualStateManager.VisualStateGroupsProperty, CreatePressedStates()));
        }

        /// <summary>
        /// Shrinks a control to 0.8 scale while it is pressed and returns it to 1.0 in Normal; each
        /// call builds a new group list.
        /// </summary>
        private static VisualStateGroupList CreatePressedStates()
        {
            var normal = new VisualState { Name = "Normal" };
            normal.Setters.Add(Set(VisualElement.ScaleProperty, 1.0));

            var pressed = new VisualState { Name = "Pressed" };
            pressed.Setters.Add(Set(VisualElement.ScaleProperty, 0.8));

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(normal);
            commonStates.States.Add(pressed);

            var groups = new VisualStateGroupList();
            groups.Add(commonStates);
            return groups;
        }
    }
}
