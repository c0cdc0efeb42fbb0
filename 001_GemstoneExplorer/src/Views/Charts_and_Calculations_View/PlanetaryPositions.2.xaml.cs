#pragma warning disable CS1591
#pragma warning disable CS0108

using Xamarin.Forms;

namespace GemstoneExplorer.Views.Charts_and_Calculations_View {
    
    
    public partial class PlanetaryPositions : global::Xamarin.Forms.ContentView {
        
        private sealed partial class PlanetRowTemplate {
            
            internal object LoadDataTemplate() {
                var grid = new Xamarin.Forms.Grid {
                    Padding = new Thickness(0),
                    RowSpacing = 0,
                    Margin = new Thickness(0.6, 0, 0.6, 0),
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                for (int column = 0; column < 7; column++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

                Label CreateCellLabel(string bindingPath, int column) {
                    var label = new Label {
                        Margin = new Thickness(2, 10, 2, 10),
                        FontSize = 14,
                    };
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
