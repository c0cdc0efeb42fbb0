//XFS
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using FFImageLoading.Forms;


namespace GemstoneExplorer.Views.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PredictionControl : ContentView
    {
        /// <summary>
        /// Shows an image, a heading and a caller-supplied child view. Each bindable property has a
        /// static changed callback that copies the new value into a named XAML element (imgPage,
        /// lblHeading, stkData). Because the callbacks run only when a value changes, not for the
        /// registered default, those elements keep their XAML state until the property is first
        /// set.
        /// </summary>
        public static BindableProperty ImageProperty =
       BindableProperty.Create("Image", typeof(string), typeof(PredictionControl), "", Xamarin.Forms.BindingMode.OneWay, null, ImageSourcePropertyChanged);

        public PredictionControl()
        {
            InitializeComponent();
        }

        public string Image
        {
            get => GetValue(ImageProperty).ToString();
            set => SetValue(ImageProperty, value);
        }

        /// <summary>
        /// The new value is read as a file name and passed to ImageSource.FromFile, so only local
        /// or bundled images load this way.
        /// </summary>
        private static void ImageSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PredictionControl)bindable).imgPage.Source = ImageSource.FromFile(newValue.ToString());
        }

        private static BindableProperty TitleTextProperty = BindableProperty.Create("TitleText", typeof(string), typeof(PredictionControl), "", BindingMode.OneWay, null, TitleTextPropertyChanged);

        public string TitleText
        {
            get => GetValue(TitleTextProperty).ToString();
            set => SetValue(TitleTextProperty, value);
        }

        /// <summary>
        /// Copies the heading text directly, so later reads of lblHeading.Text match TitleText.
        /// </summary>
        private static void TitleTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PredictionControl)bindable).lblHeading.Text = newValue.ToString();
        }


        public static BindableProperty ViewProperty = BindableProperty.Create("View", typeof(View), typeof(PredictionControl), null, BindingMode.OneWay, null, StackLayoutPropertyChanged);

        public View View
        {
            get => (GetValue(ViewProperty) as View);
            set => SetValue(ViewProperty, value);
        }

        /// <summary>
        /// Appends rather than replaces: assigning View twice leaves both views in stkData, while
        /// the getter returns only the latest one.
        /// </summary>
        private static void StackLayoutPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PredictionControl)bindable).stkData.Children.Add(newValue as View);
        }
    }
}
