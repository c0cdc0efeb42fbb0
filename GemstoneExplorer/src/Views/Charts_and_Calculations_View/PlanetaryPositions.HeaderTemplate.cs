/*
 * Builds in code the header row of a seven-column planetary positions table: a blue StackLayout
 * holding one Grid with a single 40-unit row. Each column gets a Label whose text is bound to a
 * header property of the binding context. The first six columns also get a BoxView. Both kinds of
 * element are styled by key through FindStyle, which checks the parent elements' resources before
 * the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
namespace GemstoneExplorer.Views.Charts_and_Calculations_View {
    public partial class PlanetaryPositions : ContentView {
        /// <summary>
        /// parentValues is passed unchanged to every helper so that styles can be found in
        /// enclosing elements, and each call builds a new element tree.
        /// </summary>
        static object LoadDataTemplate (object[] parentValues) {
            var layout = new StackLayout {
                Spacing = 0,
                Padding = new Thickness (0),
                BackgroundColor = Color.FromHex ("#4987ff"),
                Children = {
                    new Grid{
                        // All seven columns have the same 3-star weight, so each takes a seventh
                        // of the width. Columns 0 to 5 get a BoxView, and column 6 gets only its
                        // label.
                        Padding = new Thickness (0),
                        RowDefinitions = {
                            new RowDefinition { Height = new GridLength (40) }
                        },
                        ColumnDefinitions = {
                            new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) }
                        },
                        Children = {
                            CreateHeaderLabel ("PlanetsHeader", 0, parentValues),
                            CreateHeaderLabel ("DirHeader", 1, parentValues),
                            CreateHeaderLabel ("RashiHeader", 2, parentValues),
                            CreateHeaderLabel ("Lord1Header", 3, parentValues),
                            CreateHeaderLabel ("DegreesHeader", 4, parentValues),
                            CreateHeaderLabel ("NakshatraHeader", 5, parentValues),
                            CreateHeaderLabel ("Lord2Header", 6, parentValues),
                            CreateHeaderBoxView (0, parentValues),
                            CreateHeaderBoxView (1, parentValues),
                            CreateHeaderBoxView (2, parentValues),
                            CreateHeaderBoxView (3, parentValues),
                            CreateHeaderBoxView (4, parentValues),
                            CreateHeaderBoxView (5, parentValues)
                        }
                    }
                }
            };
            return layout;
        }

        static Label CreateHeaderLabel (string path, int column, object[] parentValues) {
            var label = new Label {
                Margin = new Thickness (2, 10, 2, 10),
                FontSize = 14
            };
            // The path is resolved against the label's inherited BindingContext, so "DirHeader"
            // reads that object's DirHeader property.
            label.SetBinding (Label.TextProperty, new Binding (path));
            // Margin and FontSize set directly above take priority over the same properties in
            // this style. A null result leaves the default look.
            label.Style = FindStyle ("dataGridHeaderLabelStyle", parentValues);
            Grid.SetColumn (label, column);
            return label;
        }

        static BoxView CreateHeaderBoxView (int column, object[] parentValues) {
            var boxView = new BoxView {
                Style = FindStyle ("dataGridHeaderBoxViewStyle", parentValues)
            };
            Grid.SetColumn (boxView, column);
            return boxView;
        }

        static Style FindStyle (string key, object[] parentValues) {
            if (parentValues != null) {
                foreach (var parent in parentValues) {
                    // The first parent in array order that holds the key wins. A non-Style value
                    // under that key throws at the cast.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue (key, out var value))
                        return (Style)value;
                }
            }
            // Reached only when no parent holds the key, or parentValues is null.
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out var appValue))
                return (Style)appValue;
            return null;
        }
    }
}
