using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using GemstoneExplorer.Views.Helper;


namespace GemstoneExplorer.Views.Charts_and_Calculations_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanetaryPositions : ContentView
    {
        public PlanetaryPositions()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;

            resources.Add("PlanetryHeaderTemplate", new DataTemplate(LoadPlanetryHeaderTemplate));
            resources.Add("PlanetryDataTemplate", new DataTemplate(LoadPlanetryDataTemplate));

            var dataGridHeaderBoxViewStyle = new Style(typeof(BoxView));
            dataGridHeaderBoxViewStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 8, 0, 8) });
            dataGridHeaderBoxViewStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });
            dataGridHeaderBoxViewStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 1d });
            dataGridHeaderBoxViewStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand });
            dataGridHeaderBoxViewStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            resources.Add("dataGridHeaderBoxViewStyle", dataGridHeaderBoxViewStyle);

            var dataGridViewCellBoxViewStyle = new Style(typeof(BoxView));
            dataGridViewCellBoxViewStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#0e206d") });
            dataGridViewCellBoxViewStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 0.4 });
            dataGridViewCellBoxViewStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand });
            dataGridViewCellBoxViewStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            resources.Add("dataGridViewCellBoxViewStyle", dataGridViewCellBoxViewStyle);

            var dataGridViewCellLineBoxViewStyle = new Style(typeof(BoxView));
            dataGridViewCellLineBoxViewStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#0e206d") });
            dataGridViewCellLineBoxViewStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d });
            dataGridViewCellLineBoxViewStyle.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.7 });
            dataGridViewCellLineBoxViewStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            resources.Add("dataGridViewCellLineBoxViewStyle", dataGridViewCellLineBoxViewStyle);

            BackgroundColor = Color.WhiteSmoke;

            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var headingLayout = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0, 20, 0, 0),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(headingLayout, 0);

            var headingLabel = new Label();
            headingLabel.SetBinding(Label.TextProperty, "Heading");
            headingLabel.Style = (Style)Application.Current.Resources["pageHeading"];
            headingLayout.Children.Add(headingLabel);
            grid.Children.Add(headingLayout);

            var scrollView = new ScrollView { Orientation = ScrollOrientation.Both };
            Grid.SetRow(scrollView, 1);

            var outerLayout = new StackLayout
            {
                Padding = new Thickness(20, 10, 20, 10),
                Spacing = 0
            };

            var tableFrame = new Frame
            {
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                Padding = new Thickness(0),
                CornerRadius = 1f
            };

            var tableLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(0)
            };

            var headerLayout = new StackLayout();
            headerLayout.SetBinding(BindableLayout.ItemsSourceProperty, "PlanetaryHeader");
            BindableLayout.SetItemTemplate(headerLayout, (DataTemplate)resources["PlanetryHeaderTemplate"]);
            headerLayout.Padding = new Thickness(0);
            headerLayout.Spacing = 0;
            headerLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            tableLayout.Children.Add(headerLayout);

            var dataLayout = new StackLayout();
            dataLayout.SetBinding(BindableLayout.ItemsSourceProperty, "PlanetaryData");
            BindableLayout.SetItemTemplate(dataLayout, (DataTemplate)resources["PlanetryDataTemplate"]);
            dataLayout.Padding = new Thickness(0);
            dataLayout.Spacing = 0;
            dataLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            tableLayout.Children.Add(dataLayout);

            tableFrame.Content = tableLayout;
            outerLayout.Children.Add(tableFrame);
            scrollView.Content = outerLayout;
            grid.Children.Add(scrollView);

            Content = grid;
        }
    }
}
