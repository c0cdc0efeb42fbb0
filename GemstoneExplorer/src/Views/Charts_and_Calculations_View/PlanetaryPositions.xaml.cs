/*
 * Builds, in code, a view that shows a heading and a scrollable table of planetary positions,
 * bound to a new PlanetaryPositionsViewModel. The heading label and the two bindable layouts read
 * the view model's Heading, PlanetaryHeader and PlanetaryData properties. PlanetRowTemplate builds
 * one row for each PlanetaryData item: seven equal columns of labels divided by thin vertical box
 * views, with a horizontal rule beneath. The separator styles are stored by key in this view's
 * resource dictionary and applied as dynamic resources.
 */
using System.Globalization;
using IXRERA.Utility;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Calculator202x;
using HoroCalc202x;
using Microsoft.AppCenter.Crashes;


namespace GemstoneExplorer.Views.Charts_and_Calculations_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanetaryPositions : ContentView
    {
        Calculator202x.GeneralMethods GenMtd = new Calculator202x.GeneralMethods();
        CultureInfo culture = new CultureInfo("en-US");

        public PlanetaryPositions()
        {
            // Builds the whole visual tree first; its bindings resolve once the view model is
            // assigned below.
            InitializeComponent();

            this.BindingContext = new ViewModel.Charts_and_Calculations_ViewModel.PlanetaryPositionsViewModel();
        }

        object LoadPlanetryHeaderTemplate() => LoadDataTemplate(new object[] { this });

        object LoadPlanetryDataTemplate() => new PlanetRowTemplate().LoadDataTemplate();

        /// <summary>
        /// The templates are added to the dictionary before the header and data layouts fetch them
        /// with the indexer, which throws KeyNotFoundException for a missing key.
        /// </summary>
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

        private sealed partial class PlanetRowTemplate {
            
            internal object LoadDataTemplate() {
                var grid = new Xamarin.Forms.Grid {
                    Padding = new Thickness(0),
                    RowSpacing = 0,
                    Margin = new Thickness(0.6, 0, 0.6, 0),
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Each column is 3*, so the seven columns split the width equally, 3/21 = 1/7
                // each.
                for (int column = 0; column < 7; column++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

                Label CreateCellLabel(string bindingPath, int column) {
                    var label = new Label {
                        Margin = new Thickness(2, 10, 2, 10),
                        FontSize = 14,
                    };
                    // The path is resolved against the row's item, one PlanetaryData entry.
                    label.SetBinding(Label.TextProperty, bindingPath);
                    label.SetDynamicResource(VisualElement.StyleProperty, "dataGridViewcellLabelStyle");
                    Xamarin.Forms.Grid.SetRow(label, 0);
                    Xamarin.Forms.Grid.SetColumn(label, column);
                    grid.Children.Add(label);
                    return label;
                }

                BoxView CreateCellBoxView(int column) {
                    var boxView = new BoxView();
                    boxView.SetDynamicResource(VisualElement.StyleProperty, "dataGridViewCellBoxViewStyle");
                    Xamarin.Forms.Grid.SetRow(boxView, 0);
                    Xamarin.Forms.Grid.SetColumn(boxView, column);
                    grid.Children.Add(boxView);
                    return boxView;
                }

                CreateCellLabel("PlanetsData", 0);
                CreateCellLabel("DirData", 1);
                CreateCellLabel("RashiData", 2);
                CreateCellLabel("Lord1Data", 3);
                CreateCellLabel("DegreesData", 4);
                CreateCellLabel("NakshatraData", 5);
                CreateCellLabel("Lord2Data", 6);

                CreateCellBoxView(0);
                // Column 0 gets a second separator moved to its start edge, so the first cell is
                // bordered on both sides while the others have only a right-edge line from the
                // style's EndAndExpand.
                var startBoxView = CreateCellBoxView(0);
                startBoxView.HorizontalOptions = LayoutOptions.StartAndExpand;
                CreateCellBoxView(1);
                CreateCellBoxView(2);
                CreateCellBoxView(3);
                CreateCellBoxView(4);
                CreateCellBoxView(5);
                CreateCellBoxView(6);

                var lineBoxView = new BoxView();
                lineBoxView.SetDynamicResource(VisualElement.StyleProperty, "dataGridViewCellLineBoxViewStyle");
                Xamarin.Forms.Grid.SetRow(lineBoxView, 1);
                Xamarin.Forms.Grid.SetColumn(lineBoxView, 0);
                // Spanning all seven columns makes the rule run under the full row.
                Xamarin.Forms.Grid.SetColumnSpan(lineBoxView, 7);
                grid.Children.Add(lineBoxView);

                var frame = new Frame {
                    Padding = new Thickness(0),
                    BorderColor = Color.Transparent,
                    BackgroundColor = Color.Transparent,
                };
                frame.Content = grid;
                return frame;
            }
        }
    }
}
