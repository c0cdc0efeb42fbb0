/*
 * Builds a chart control in code and lets callers fill it with signs and planets.
 * InitializeComponent lays a 4x4 star grid over a background image and places twelve house labels
 * and twelve wrapping FlexLayouts in diamond-shaped sub-grids. AddSignToHouse then overwrites a
 * house label's text, and AddPlanetToHouse appends a tappable planet label to a house layout or
 * fills the ascendant label. Taps on house labels raise ClickSign and taps on planet labels raise
 * ClickPlanet, each passing the tapped Label as sender. GetNickName returns short names that
 * callers can pass as planetShortName.
 */
using System;
using static HoroCalc202x.CalcManager;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KundaliCtrl : ContentView
    {
        /// <summary>
        /// Shared by titleStyle and AscLabel; AddPlanetToHouse writes the same hex literal itself,
        /// so changing this field does not recolour planet labels.
        /// </summary>
        private static readonly Color TitleColor = Color.FromHex("#491c36");

        /// <summary>
        /// Filled by Named so that elements can be found by name; InitializeComponent assigns it
        /// before any Named call, because Named registers into it.
        /// </summary>
        private INameScope nameScope;
        /// <summary>
        /// Built before any house label, because CreateHouseLabel assigns it to each label; it is
        /// also exposed in Resources under the key "Title".
        /// </summary>
        private Style titleStyle;

        private Grid GridName;
        private Image BgImage;
        private Label AscLabel;
        /// <summary>
        /// Each starts with its house number as text, set by CreateHouseLabel, until AddSignToHouse
        /// replaces it.
        /// </summary>
        private Label FirstHouse, SecondHouse, ThirdHouse, FourthHouse, FifthHouse, SixthHouse, SeventhHouse, EighthHouse, NinthHouse, TenthHouse, EleventhHouse, TwelfthHouse;
        /// <summary>
        /// Planet labels are only ever appended to these layouts, never removed, so the chart
        /// accumulates across calls.
        /// </summary>
        private FlexLayout FirstHousePlanet, SecondHousePlanet, ThirdHousePlanet, FourthHousePlanet, FifthHousePlanet, SixthHousePlanet, SeventhHousePlanet, EightHousePlanet, NinthHousePlanet, TenthHousePlanet, EleventhHousePlanet, TwelfthHousePlanet;

        public KundaliCtrl()
        {
            // Builds the whole visual tree synchronously, so the Add methods can be called
            // straight after construction.
            InitializeComponent();
        }

        /// <summary>
        /// Raised by HouseClick for a tap on any house label; the sender is that Label, whose Text
        /// is the sign number or the initial house number.
        /// </summary>
        public event Action<object, EventArgs> ClickSign;
        /// <summary>
        /// Raised by PlanetClick; the sender's ClassId holds the enum member name, e.g. "MARS" for
        /// PlanetEnu.MARS.
        /// </summary>
        public event Action<object, EventArgs> ClickPlanet;


        /// <summary>
        /// Shows the sign's underlying integer, e.g. a sign with value 5 displays "5". The checks
        /// have no else, but at most one can match; a house value outside the twelve members
        /// changes nothing.
        /// </summary>
        public void AddSignToHouse(House house, Sign sign)
        {
            if (house == House.FIRST)
                FirstHouse.Text = Convert.ToString((int)sign);

            if (house == House.SECOND)
                SecondHouse.Text = Convert.ToString((int)sign);

            if (house == House.THIRD)
                ThirdHouse.Text = Convert.ToString((int)sign);

            if (house == House.FOURTH)
                FourthHouse.Text = Convert.ToString((int)sign);

            if (house == House.FIFTH)
                FifthHouse.Text = Convert.ToString((int)sign);

            if (house == House.SIXTH)
                SixthHouse.Text = Convert.ToString((int)sign);

            if (house == House.SEVENTH)
                SeventhHouse.Text = Convert.ToString((int)sign);

            if (house == House.EIGHTH)
                EighthHouse.Text = Convert.ToString((int)sign);

            if (house == House.NINTH)
                NinthHouse.Text = Convert.ToString((int)sign);

            if (house == House.TENTH)
                TenthHouse.Text = Convert.ToString((int)sign);

            if (house == House.ELEVENTH)
                EleventhHouse.Text = Convert.ToString((int)sign);

            if (house == House.TWELFTH)
                TwelfthHouse.Text = Convert.ToString((int)sign);
        }

        /// <summary>
        /// Each call adds a new label, so adding the same planet twice shows it twice. Only FIRST
        /// treats ASC specially; ASC passed with any other house becomes an ordinary label in that
        /// house's layout.
        /// </summary>
        public void AddPlanetToHouse(House house, string planetShortName, PlanetEnu planet)
        {
            if (house == House.FIRST)
            {
                // The ascendant goes to the fixed AscLabel below the first-house layout, so a
                // repeated call overwrites it instead of adding a duplicate.
                if (planet == PlanetEnu.ASC)
                {
                    AscLabel.Text = planetShortName;
                    AscLabel.ClassId = planet.ToString();;
                }
                else
                {
                    // Height 20 and margin 2 match AscLabel, so planet labels line up with the
                    // ascendant.
                    Label label = new Label();
                    label.ClassId = planet.ToString();
                    label.Text = planetShortName;
                    label.HeightRequest = 20;
                    label.Margin = 2;
                    label.TextColor = Color.FromHex("#491c36");

                    // A single tap goes through PlanetClick, which re-raises it as ClickPlanet
                    // with this label as sender.
                    TapGestureRecognizer onTapGestureRec = new TapGestureRecognizer();
                    onTapGestureRec.NumberOfTapsRequired = 1;
                    onTapGestureRec.Tapped += PlanetClick;
                    label.GestureRecognizers.Add(onTapGestureRec);

                    // The layout wraps with even spacing, so extra planets flow onto further lines
                    // inside the house area.
                    FirstHousePlanet.Children.Add(label);                    
                }
            }
                

            // Each remaining house repeats the same label construction; only the target layout
            // differs.
            if (house == House.SECOND)
            {
                Label label = new Label();
                label.ClassId = planet.ToString();
                label.Text = planetShortName;
                label.HeightRequest = 20;
                label.Margin = 2;
                label.TextColor = Color.FromHex("#491c36");

                TapGestureRecognizer onTapGestureRec = new TapGestureRecognizer();
                onTapGestureRec.NumberOfTapsRequired = 1;
                onTapGestureRec.Tapped += PlanetClick;
                label.GestureRecognizers.Add(onTapGestureRec);

                SecondHousePlanet.Children.Add(label);                    
            }

            if (house == House.THIRD)
            {
                Label label = new Label();
                label.ClassId = planet.ToString();
                label.Text = planetShortName;
                label.HeightRequest = 20;
                label.Margin = 2;
                label.TextColor = Color.FromHex("#491c36");

                TapGestureRecognizer onTapGestureRec = new TapGestureRecognizer();
                onTapGestureRec.NumberOfTapsRequired = 1;
                onTapGestureRec.Tapped += PlanetClick;
                label.GestureRecognizers.Add(onTapGestureRec);

                ThirdHousePlanet.Children.Add(label);                    
            }

            if (house == House.FOURTH)
            {
                Label label = new Label();
                label.ClassId = planet.ToString();
                label.Text = planetShortName;
                label.HeightRequest = 20;
                label.Margin = 2;
                label.TextColor = Color.FromHex("#491c36");

                TapGestureRecognizer onTapGestureRec = new TapGestureRecognizer();
                onTapGestureRec.NumberOfTapsRequired = 1;
                onTapGestureRec.Tapped += PlanetClick;
                label.GestureRecognizers.Add(onTapGestureRec);

                FourthHousePlanet.Children.Add(label);
            }

            if (house == House.FIFTH)
            {
                Label label = new Label();
                label.ClassId = planet.ToString();
                label.Text = planetShortName;
                label.HeightRequest = 20;
                label.Margin = 2;
                label.TextColor = Color.FromHex("#491c36");

                TapGestureRecognizer onTapGestureRec = new TapGestureRecognizer();
                onTapGestureRec.NumberOfTapsRequired = 1;
                onTapGestureRec.Tapped += PlanetClick;
                label.GestureRecognizers.Add(onTapGestureRec);

                FifthHousePlanet.Children.Add(label);
            }

            if (house == House.SIXTH)
            {
                Label label = new Label();
                label.ClassId = planet.ToString();
                label.Text = planetShortName;
                label.HeightRequest = 20;
                label.Margin = 2;
                label.TextColor = Color.FromHex("#491c36");

                TapGestureRecognizer onTapGestureRec = new TapGestureRecognizer();
                onTapGestureRec.NumberOfTapsRequired = 1;
                onTapGestureRec.Tapped += PlanetClick;
                label.GestureRecognizers.Add(onTapGestureRec);

                SixthHousePlanet.Children.Add(label);
            }

            if (house == House.SEVENTH)
            {
                Label label = new Label();
                label.ClassId = planet.ToString();
                label.Text = planetShortName;
                label.HeightRequest = 20;
                label.Margin = 2;
                label.TextColor = Color.FromHex("#491c36");

                TapGestureRecognizer onTapGestureRec = new TapGestureRecognizer();
                onTapGestureRec.NumberOfTapsRequired = 1;
                onTapGestureRec.Tapped += PlanetClick;
                label.GestureRecognizers.Add(onTapGestureRec);

                SeventhHousePlanet.Children.Add(label);
                    
            }

            if (house == House.EIGHTH)
            {
                Label label = new Label();
                label.ClassId = planet.ToString();
                label.Text = planetShortName;
                label.HeightRequest = 20;
                label.Margin = 2;
                label.TextColor = Color.FromHex("#491c36");

                TapGestureRecognizer onTapGestureRec = new TapGestureRecognizer();
                onTapGestureRec.NumberOfTapsRequired = 1;
                onTapGestureRec.Tapped += PlanetClick;
                label.GestureRecognizers.Add(onTapGestureRec);

                // EightHousePlanet is the layout placed in the bottom-right eighth-house stack.
                EightHousePlanet.Children.Add(label);

            }

            if (house == House.NINTH)
            {
                Label label = new Label();
                label.ClassId = planet.ToString();
                label.Text = planetShortName;
                label.HeightRequest = 20;
                label.Margin = 2;
                label.TextColor = Color.FromHex("#491c36");

                TapGestureRecognizer onTapGestureRec = new TapGestureRecognizer();
                onTapGestureRec.NumberOfTapsRequired = 1;
                onTapGestureRec.Tapped += PlanetClick;
                label.GestureRecognizers.Add(onTapGestureRec);

                NinthHousePlanet.Children.Add(label);

            }

            if (house == House.TENTH)
            {
                Label label = new Label();
                label.ClassId = planet.ToString();
                label.Text = planetShortName;
                label.HeightRequest = 20;
                label.Margin = 2;
                label.TextColor = Color.FromHex("#491c36");

                TapGestureRecognizer onTapGestureRec = new TapGestureRecognizer();
                onTapGestureRec.NumberOfTapsRequired = 1;
                onTapGestureRec.Tapped += PlanetClick;
                label.GestureRecognizers.Add(onTapGestureRec);

                TenthHousePlanet.Children.Add(label);

            }

            if (house == House.ELEVENTH)
            {
                Label label = new Label();
                label.ClassId = planet.ToString();
                label.Text = planetShortName;
                label.HeightRequest = 20;
                label.Margin = 2;
                label.TextColor = Color.FromHex("#491c36");

                TapGestureRecognizer onTapGestureRec = new TapGestureRecognizer();
                onTapGestureRec.NumberOfTapsRequired = 1;
                onTapGestureRec.Tapped += PlanetClick;
                label.GestureRecognizers.Add(onTapGestureRec);

                EleventhHousePlanet.Children.Add(label);

            }

            if (house == House.TWELFTH)
            {
                Label label = new Label();
                label.ClassId = planet.ToString();
                label.Text = planetShortName;
                label.HeightRequest = 20;
                label.Margin = 2;
                label.TextColor = Color.FromHex("#491c36");

                TapGestureRecognizer onTapGestureRec = new TapGestureRecognizer();
                onTapGestureRec.NumberOfTapsRequired = 1;
                onTapGestureRec.Tapped += PlanetClick;
                label.GestureRecognizers.Add(onTapGestureRec);

                TwelfthHousePlanet.Children.Add(label);

            }
        }

        /// <summary>
        /// Shared by every planet label and AscLabel; if nobody has subscribed, the tap is ignored.
        /// </summary>
        private void PlanetClick(object sender, EventArgs e)
        {
            ClickPlanet?.Invoke(sender, e);
        }

        /// <summary>
        /// Attached to all twelve house labels by CreateHouseLabel.
        /// </summary>
        private void HouseClick(object sender, EventArgs e)
        {
            ClickSign?.Invoke(sender, e);
        }


        /// <summary>
        /// Maps each listed member to a fixed abbreviation, e.g. PlanetEnu.MOON gives "Moon".
        /// </summary>
        public string GetNickName(PlanetEnu planetEnu)
        {
            if (planetEnu == PlanetEnu.ASC)
                return "Asc";
            else if (planetEnu == PlanetEnu.SUN)
                return "Sun";
            else if (planetEnu == PlanetEnu.MERCURY)
                return "Mer";
            else if (planetEnu == PlanetEnu.VENUS)
                return "Ven";
            else if (planetEnu == PlanetEnu.MARS)
                return "Mar";
            else if (planetEnu == PlanetEnu.JUPITER)
                return "Jup";
            else if (planetEnu == PlanetEnu.SATURN)
                return "Sat";
            else if (planetEnu == PlanetEnu.MOON)
                return "Moon";
            else if (planetEnu == PlanetEnu.RAH)
                return "Rah";
            else if (planetEnu == PlanetEnu.KET)
                return "Ket";
            else if (planetEnu == PlanetEnu.URANUS)
                return "Ura";
            else if (planetEnu == PlanetEnu.NEPTUNE)
                return "Nep";
            else if (planetEnu == PlanetEnu.PLUTO)
                return "Plu";
            // Any unlisted member yields null, which AddPlanetToHouse would show as a label with
            // no text.
            return null;
        }

        /// <summary>
        /// Steps must stay in this order: name scope, then style, then elements. GridName is a 4x4
        /// equal star grid, and each diamond sub-grid spans a 2x2 block. BgImage is added first so
        /// that later children draw over it. The outer grid fixes the chart height at 350.
        /// </summary>
        private void InitializeComponent()
        {
            nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);

            titleStyle = new Style(typeof(Label));
            titleStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            titleStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 18d });
            titleStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 25d });
            titleStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = TitleColor });
            titleStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            titleStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            Resources = new ResourceDictionary { { "Title", titleStyle } };

            var outerGrid = new Grid { HeightRequest = 350 };

            GridName = Named(new Grid(), "GridName");
            AddRows(GridName, Star(1), Star(1), Star(1), Star(1));
            AddColumns(GridName, Star(1), Star(1), Star(1), Star(1));

            BgImage = Named(new Image(), "BgImage");
            Grid.SetColumnSpan(BgImage, 4);
            Grid.SetRowSpan(BgImage, 4);
            BgImage.Aspect = Aspect.Fill;
            BgImage.Source = ImageSource.FromFile("ImageNorth");
            GridName.Children.Add(BgImage);

            // Top diamond: houses 2, 1, 12 and the ascendant
            var topGrid = new Grid { RowSpacing = 0 };
            Grid.SetRow(topGrid, 0);
            Grid.SetRowSpan(topGrid, 2);
            Grid.SetColumn(topGrid, 1);
            Grid.SetColumnSpan(topGrid, 2);
            AddRows(topGrid, Star(1), Star(1), Star(1));

            var topTitles = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 5, 0, 0)
            };
            Grid.SetRow(topTitles, 0);
            AddColumns(topTitles, Star(1), GridLength.Auto, Star(1));

            SecondHouse = CreateHouseLabel("SecondHouse", "2");
            Grid.SetColumn(SecondHouse, 0);
            SecondHouse.VerticalOptions = LayoutOptions.Start;
            topTitles.Children.Add(SecondHouse);

            FirstHouse = CreateHouseLabel("FirstHouse", "1");
            Grid.SetColumn(FirstHouse, 1);
            FirstHouse.Padding = new Thickness(5, 0);
            FirstHouse.VerticalOptions = LayoutOptions.Start;
            FirstHouse.Margin = new Thickness(0, 25, 0, 0);
            topTitles.Children.Add(FirstHouse);

            TwelfthHouse = CreateHouseLabel("TwelfthHouse", "12");
            Grid.SetColumn(TwelfthHouse, 2);
            TwelfthHouse.VerticalOptions = LayoutOptions.Start;
            topTitles.Children.Add(TwelfthHouse);

            topGrid.Children.Add(topTitles);

            FirstHousePlanet = CreatePlanetLayout("FirstHousePlanet");
            Grid.SetRow(FirstHousePlanet, 1);
            FirstHousePlanet.Margin = new Thickness(15, 0, 15, 0);
            topGrid.Children.Add(FirstHousePlanet);

            var ascendantGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(ascendantGrid, 2);
            AscLabel = Named(new Label(), "AscLabel");
            AscLabel.FontAttributes = FontAttributes.Bold;
            AscLabel.Margin = new Thickness(2);
            AscLabel.TextColor = TitleColor;
            AscLabel.HeightRequest = 20;
            var ascendantTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            ascendantTap.Tapped += PlanetClick;
            AscLabel.GestureRecognizers.Add(ascendantTap);
            ascendantGrid.Children.Add(AscLabel);
            topGrid.Children.Add(ascendantGrid);

            GridName.Children.Add(topGrid);

            // Second house planets
            var secondGrid = new Grid();
            Grid.SetRow(secondGrid, 0);
            Grid.SetColumn(secondGrid, 0);
            Grid.SetColumnSpan(secondGrid, 2);
            AddColumns(secondGrid, Star(1), Star(2), Star(1));
            var secondStack = new StackLayout { VerticalOptions = LayoutOptions.Center };
            Grid.SetColumn(secondStack, 1);
            SecondHousePlanet = CreatePlanetLayout("SecondHousePlanet");
            secondStack.Children.Add(SecondHousePlanet);
            secondGrid.Children.Add(secondStack);
            GridName.Children.Add(secondGrid);

            // Twelfth house planets
            var twelfthGrid = new Grid();
            Grid.SetRow(twelfthGrid, 0);
            Grid.SetColumn(twelfthGrid, 2);
            Grid.SetColumnSpan(twelfthGrid, 2);
            AddColumns(twelfthGrid, Star(1), Star(2), Star(1));
            TwelfthHousePlanet = CreatePlanetLayout("TwelfthHousePlanet");
            Grid.SetColumn(TwelfthHousePlanet, 1);
            TwelfthHousePlanet.Margin = new Thickness(5, 5, 5, 20);
            twelfthGrid.Children.Add(TwelfthHousePlanet);
            GridName.Children.Add(twelfthGrid);

            // Left diamond: houses 3, 4, 5
            var leftGrid = new Grid { ColumnSpacing = 0 };
            Grid.SetRow(leftGrid, 1);
            Grid.SetRowSpan(leftGrid, 2);
            Grid.SetColumn(leftGrid, 0);
            Grid.SetColumnSpan(leftGrid, 2);
            AddColumns(leftGrid, Star(1), Star(1.6), Star(0.5));

            var leftTitles = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Grid.SetColumn(leftTitles, 0);
            AddRows(leftTitles, Star(1), GridLength.Auto, Star(1));

            ThirdHouse = CreateHouseLabel("ThirdHouse", "3");
            Grid.SetRow(ThirdHouse, 0);
            ThirdHouse.HorizontalOptions = LayoutOptions.Start;
            leftTitles.Children.Add(ThirdHouse);

            FourthHouse = CreateHouseLabel("FourthHouse", "4");
            Grid.SetRow(FourthHouse, 1);
            FourthHouse.HorizontalOptions = LayoutOptions.Start;
            FourthHouse.Margin = new Thickness(25, 0, 0, 0);
            leftTitles.Children.Add(FourthHouse);

            FifthHouse = CreateHouseLabel("FifthHouse", "5");
            Grid.SetRow(FifthHouse, 2);
            FifthHouse.HorizontalOptions = LayoutOptions.Start;
            leftTitles.Children.Add(FifthHouse);

            leftGrid.Children.Add(leftTitles);

            var fourthGrid = new Grid();
            Grid.SetColumn(fourthGrid, 1);
            AddRows(fourthGrid, Star(1.4), Star(4), Star(1));
            FourthHousePlanet = CreatePlanetLayout("FourthHousePlanet");
            Grid.SetRow(FourthHousePlanet, 1);
            fourthGrid.Children.Add(FourthHousePlanet);
            leftGrid.Children.Add(fourthGrid);

            GridName.Children.Add(leftGrid);

            // Third house planets
            var thirdGrid = new Grid();
            Grid.SetRow(thirdGrid, 0);
            Grid.SetRowSpan(thirdGrid, 2);
            Grid.SetColumn(thirdGrid, 0);
            ThirdHousePlanet = CreatePlanetLayout("ThirdHousePlanet");
            ThirdHousePlanet.Direction = FlexDirection.Row;
            ThirdHousePlanet.Padding = new Thickness(2, 35, 35, 30);
            thirdGrid.Children.Add(ThirdHousePlanet);
            GridName.Children.Add(thirdGrid);

            // Fifth house planets
            var fifthGrid = new Grid();
            Grid.SetRow(fifthGrid, 2);
            Grid.SetRowSpan(fifthGrid, 2);
            Grid.SetColumn(fifthGrid, 0);
            FifthHousePlanet = CreatePlanetLayout("FifthHousePlanet");
            FifthHousePlanet.Direction = FlexDirection.Row;
            FifthHousePlanet.Padding = new Thickness(2, 35, 35, 30);
            fifthGrid.Children.Add(FifthHousePlanet);
            GridName.Children.Add(fifthGrid);

            // Bottom diamond: houses 6, 7, 8
            var bottomGrid = new Grid { RowSpacing = 0 };
            Grid.SetRow(bottomGrid, 2);
            Grid.SetRowSpan(bottomGrid, 2);
            Grid.SetColumn(bottomGrid, 1);
            Grid.SetColumnSpan(bottomGrid, 2);
            AddRows(bottomGrid, Star(1), Star(1.6), Star(1));

            var bottomTitles = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 2)
            };
            Grid.SetRow(bottomTitles, 2);
            AddColumns(bottomTitles, Star(1), GridLength.Auto, Star(1));

            SixthHouse = CreateHouseLabel("SixthHouse", "6");
            Grid.SetColumn(SixthHouse, 0);
            SixthHouse.VerticalOptions = LayoutOptions.End;
            bottomTitles.Children.Add(SixthHouse);

            SeventhHouse = CreateHouseLabel("SeventhHouse", "7");
            Grid.SetColumn(SeventhHouse, 1);
            SeventhHouse.VerticalOptions = LayoutOptions.End;
            SeventhHouse.Padding = new Thickness(5, 0);
            SeventhHouse.Margin = new Thickness(0, 0, 0, 25);
            bottomTitles.Children.Add(SeventhHouse);

            EighthHouse = CreateHouseLabel("EighthHouse", "8");
            Grid.SetColumn(EighthHouse, 2);
            EighthHouse.VerticalOptions = LayoutOptions.End;
            bottomTitles.Children.Add(EighthHouse);

            bottomGrid.Children.Add(bottomTitles);

            SeventhHousePlanet = CreatePlanetLayout("SeventhHousePlanet");
            Grid.SetRow(SeventhHousePlanet, 1);
            SeventhHousePlanet.Padding = new Thickness(20, 10);
            bottomGrid.Children.Add(SeventhHousePlanet);

            GridName.Children.Add(bottomGrid);

            // Sixth house planets
            var sixthGrid = new Grid();
            Grid.SetRow(sixthGrid, 3);
            Grid.SetColumn(sixthGrid, 0);
            Grid.SetColumnSpan(sixthGrid, 2);
            AddColumns(sixthGrid, Star(0.2), Star(2), Star(0.2));
            var sixthStack = new StackLayout
            {
                Margin = new Thickness(15, 30, 15, 2),
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(sixthStack, 1);
            SixthHousePlanet = CreatePlanetLayout("SixthHousePlanet");
            sixthStack.Children.Add(SixthHousePlanet);
            sixthGrid.Children.Add(sixthStack);
            GridName.Children.Add(sixthGrid);

            // Eighth house planets
            var eighthGrid = new Grid();
            Grid.SetRow(eighthGrid, 3);
            Grid.SetColumn(eighthGrid, 2);
            Grid.SetColumnSpan(eighthGrid, 2);
            AddColumns(eighthGrid, Star(0.2), Star(2), Star(0.2));
            var eighthStack = new StackLayout
            {
                Margin = new Thickness(15, 30, 15, 2),
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(eighthStack, 1);
            EightHousePlanet = CreatePlanetLayout("EightHousePlanet");
            eighthStack.Children.Add(EightHousePlanet);
            eighthGrid.Children.Add(eighthStack);
            GridName.Children.Add(eighthGrid);

            // Right diamond: houses 11, 10, 9
            var rightGrid = new Grid { ColumnSpacing = 0 };
            Grid.SetRow(rightGrid, 1);
            Grid.SetRowSpan(rightGrid, 2);
            Grid.SetColumn(rightGrid, 2);
            Grid.SetColumnSpan(rightGrid, 2);
            AddColumns(rightGrid, Star(1), Star(1.8), Star(1.2));

            var rightTitles = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Grid.SetColumn(rightTitles, 2);
            AddRows(rightTitles, Star(1), GridLength.Auto, Star(1));

            EleventhHouse = CreateHouseLabel("EleventhHouse", "11");
            Grid.SetRow(EleventhHouse, 0);
            EleventhHouse.HorizontalOptions = LayoutOptions.End;
            rightTitles.Children.Add(EleventhHouse);

            TenthHouse = CreateHouseLabel("TenthHouse", "10");
            Grid.SetRow(TenthHouse, 1);
            TenthHouse.HorizontalOptions = LayoutOptions.Center;
            TenthHouse.Margin = new Thickness(0, 0, 15, 0);
            rightTitles.Children.Add(TenthHouse);

            NinthHouse = CreateHouseLabel("NinthHouse", "9");
            Grid.SetRow(NinthHouse, 2);
            NinthHouse.HorizontalOptions = LayoutOptions.End;
            rightTitles.Children.Add(NinthHouse);

            rightGrid.Children.Add(rightTitles);

            var tenthGrid = new Grid();
            Grid.SetColumn(tenthGrid, 1);
            AddRows(tenthGrid, Star(1.4), Star(4), Star(1));
            TenthHousePlanet = CreatePlanetLayout("TenthHousePlanet");
            Grid.SetRow(TenthHousePlanet, 1);
            tenthGrid.Children.Add(TenthHousePlanet);
            rightGrid.Children.Add(tenthGrid);

            GridName.Children.Add(rightGrid);

            // Eleventh house planets
            var eleventhGrid = new Grid();
            Grid.SetRow(eleventhGrid, 0);
            Grid.SetRowSpan(eleventhGrid, 2);
            Grid.SetColumn(eleventhGrid, 3);
            EleventhHousePlanet = CreatePlanetLayout("EleventhHousePlanet");
            EleventhHousePlanet.Direction = FlexDirection.Row;
            EleventhHousePlanet.Padding = new Thickness(35, 35, 2, 30);
            eleventhGrid.Children.Add(EleventhHousePlanet);
            GridName.Children.Add(eleventhGrid);

            // Ninth house planets
            var ninthGrid = new Grid();
            Grid.SetRow(ninthGrid, 2);
            Grid.SetRowSpan(ninthGrid, 2);
            Grid.SetColumn(ninthGrid, 3);
            NinthHousePlanet = CreatePlanetLayout("NinthHousePlanet");
            NinthHousePlanet.Direction = FlexDirection.Row;
            NinthHousePlanet.Padding = new Thickness(40, 40, 2, 30);
            ninthGrid.Children.Add(NinthHousePlanet);
            GridName.Children.Add(ninthGrid);

            outerGrid.Children.Add(GridName);
            Content = outerGrid;
        }

        /// <summary>
        /// RegisterName rejects a name that is already registered, so every name passed here must
        /// be unique within the control. StyleId is filled only when it is unset, and the same
        /// element is returned so callers can create and name it in one expression.
        /// </summary>
        private T Named<T>(T element, string name) where T : Element
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
            return element;
        }

        /// <summary>
        /// The initial text is the house number, e.g. "12" for the twelfth house, until
        /// AddSignToHouse replaces it.
        /// </summary>
        private Label CreateHouseLabel(string name, string text)
        {
            var label = Named(new Label(), name);
            label.Text = text;
            label.Style = titleStyle;
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.Tapped += HouseClick;
            label.GestureRecognizers.Add(tap);
            return label;
        }

        /// <summary>
        /// Wrap moves planets that do not fit onto a new line, and SpaceEvenly spreads them across
        /// the available width.
        /// </summary>
        private FlexLayout CreatePlanetLayout(string name)
        {
            var layout = Named(new FlexLayout(), name);
            layout.Wrap = FlexWrap.Wrap;
            layout.JustifyContent = FlexJustify.SpaceEvenly;
            return layout;
        }

        /// <summary>
        /// Star sizes share space in proportion, e.g. AddColumns(leftGrid, Star(1), Star(1.6),
        /// Star(0.5)) gives the middle column 1.6/3.1, about 52% of the width.
        /// </summary>
        private static GridLength Star(double value)
        {
            return new GridLength(value, GridUnitType.Star);
        }

        /// <summary>
        /// Rows are appended after any existing definitions, in argument order; passing no heights
        /// adds no rows.
        /// </summary>
        private static void AddRows(Grid grid, params GridLength[] heights)
        {
            foreach (var height in heights)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = height });
            }
        }

        /// <summary>
        /// Columns are appended in argument order, so index 0 is the leftmost width given.
        /// </summary>
        private static void AddColumns(Grid grid, params GridLength[] widths)
        {
            foreach (var width in widths)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = width });
            }
        }
    }
}
