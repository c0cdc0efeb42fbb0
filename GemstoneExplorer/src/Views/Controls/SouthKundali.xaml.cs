/*
 * Draws a South Indian style horoscope chart as a Xamarin.Forms view, with twelve named house
 * labels for sign numbers and twelve planet containers. Callers fill it through AddSignToHouse,
 * which overwrites a house label, and AddPlanetToHouse, which appends a new planet label each time
 * it is called. Nothing in this class removes planet labels, so calling AddPlanetToHouse twice for
 * the same planet shows it twice. Each appended label carries a single-tap recognizer routed
 * through PlanetClick to the ClickPlanet event. GetNickName supplies short display names that
 * callers can pass as planetShortName.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using HoroCalc202x;
using static HoroCalc202x.CalcManager;

namespace ManglikYoga.Views.Controls
{
    ///<summary>
    ///	South Kundali XAML file code behind
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SouthKundali : ContentView
	{
        /// <summary>
        /// Raised by HouseClick with the sender and arguments passed through unchanged, so
        /// subscribers receive whatever element fired the tap.
        /// </summary>
        public event Action<object, EventArgs> ClickSign;
        /// <summary>
        /// Raised by PlanetClick for taps on planet labels. The sender is the tapped Label, and its
        /// ClassId holds the planet's enum name, so a handler can tell which planet was tapped.
        /// </summary>
        public event Action<object, EventArgs> ClickPlanet;
        public SouthKundali ()
		{
			// Builds the XAML tree and assigns the named elements (FirstHouse, FirstHousePlanet,
			// AscLabel and the rest) that every method below writes to. It must run before any of
			// them is touched.
			InitializeComponent ();
		}

        /// <summary>
        /// Writes the sign's underlying integer as text, so a Sign whose value is 5 shows as "5".
        /// The text is replaced rather than appended, so a second call for the same house
        /// overwrites the first. A house value outside One to Twelve matches no branch and changes
        /// nothing.
        /// </summary>
        public void AddSignToHouse(House house, Sign sign) {
            if (house == House.One)
            {
                FirstHouse.Text= Convert.ToString((int)sign);
            }

            if (house == House.Two)
            {
                SecondHouse.Text = Convert.ToString((int)sign); ;
            }

            if (house == House.Three)
            {
                ThirdHouse.Text= Convert.ToString((int)sign); ;
            }

            if (house == House.Four)
            {
                FourthHouse.Text= Convert.ToString((int)sign); ;
            }

            if (house == House.Five)
            {
                FifthHouse.Text= Convert.ToString((int)sign); ;
            }

            if (house == House.Six)
            {
                SixthHouse.Text= Convert.ToString((int)sign); ;
            }

            if (house == House.Seven)
            {
                SeventhHouse.Text= Convert.ToString((int)sign); ;
            }

            if (house == House.Eight)
            {
                EighthHouse.Text= Convert.ToString((int)sign); ;
            }

            if (house == House.Nine)
            {
                NinthHouse.Text= Convert.ToString((int)sign); ;
            }

            if (house == House.Ten)
            {
                TenthHouse.Text= Convert.ToString((int)sign); ;
            }

            if (house == House.Eleven)
            {
                EleventhHouse.Text= Convert.ToString((int)sign); ;
            }

            if (house == House.Twelve)
            {
                TwelfthHouse.Text= Convert.ToString((int)sign); ;
            }

        }

        /// <summary>
        /// For house One, Asc is not added as a new label. It goes into the fixed AscLabel, so
        /// repeated calls replace it in place. Every other planet, including Asc when passed with
        /// any other house, gets a new clickable Label appended to that house's container. There is
        /// no duplicate check, and a house outside One to Twelve adds nothing.
        /// </summary>
        public void AddPlanetToHouse(House house, string planetShortName, PlanetEnu planet)
        {
            if (house == House.One)
            {
                if(planet == PlanetEnu.Asc)
                {
                    
                     AscLabel.Text = planetShortName;
                     // The enum name goes into ClassId, as on the appended labels. No tap
                     // recognizer is attached here, so this path never raises ClickPlanet.
                     AscLabel.ClassId = Convert.ToString(planet);
                    
                }
                else
                {
                    // Every house branch builds its label the same way: 20 units high, a margin of
                    // 2 on all sides, and a fixed dark text colour. Only the target container
                    // differs between branches.
                    Label planetLabel = new Label();
                    planetLabel.ClassId = Convert.ToString(planet);
                    planetLabel.Text = planetShortName;
                    planetLabel.HeightRequest = 20;
                    planetLabel.Margin = 2;
                    planetLabel.TextColor = Color.FromHex("#491c36");
                    // One tap is enough to fire. Tapped is handled by PlanetClick, whose sender is
                    // the label the recognizer is attached to, which lets subscribers read its
                    // ClassId.
                    var clickEvent = new TapGestureRecognizer()
                    {
                        NumberOfTapsRequired = 1
                    };

                    clickEvent.Tapped += PlanetClick;
                    planetLabel.GestureRecognizers.Add(clickEvent);
                    // Children are appended at the end, so planets appear in the order the caller
                    // added them.
                    FirstHousePlanet.Children.Add(planetLabel);
                }

            }

            // Houses Two to Twelve skip the Asc special case. An Asc passed here is rendered as an
            // ordinary clickable label in this house's container.
            if (house == House.Two)
            {
                Label planetLabel = new Label();
                planetLabel.ClassId = Convert.ToString(planet);
                planetLabel.Text = planetShortName;
                planetLabel.HeightRequest = 20;
                planetLabel.Margin = 2;
                planetLabel.TextColor = Color.FromHex("#491c36");
                var clickEvent = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };

                clickEvent.Tapped += PlanetClick;
                planetLabel.GestureRecognizers.Add(clickEvent);
                SecondHousePlanet.Children.Add(planetLabel);
            }

            if (house == House.Three)
            {
                Label planetLabel = new Label();
                planetLabel.ClassId = Convert.ToString(planet);
                planetLabel.Text = planetShortName;
                planetLabel.HeightRequest = 20;
                planetLabel.Margin = 2;
                planetLabel.TextColor = Color.FromHex("#491c36");
                var clickEvent = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };

                clickEvent.Tapped += PlanetClick;
                planetLabel.GestureRecognizers.Add(clickEvent);
                ThirdHousePlanet.Children.Add(planetLabel);
            }

            if (house == House.Four)
            {
                Label planetLabel = new Label();
                planetLabel.ClassId = Convert.ToString(planet);
                planetLabel.Text = planetShortName;
                planetLabel.HeightRequest = 20;
                planetLabel.Margin = 2;
                planetLabel.TextColor = Color.FromHex("#491c36");
                var clickEvent = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };

                clickEvent.Tapped += PlanetClick;
                planetLabel.GestureRecognizers.Add(clickEvent);


                // From here on, each branch differs only in which container receives the label. A
                // change to styling or tap handling has to be made in all twelve copies to stay
                // consistent.
                FourthHousePlanet.Children.Add(planetLabel);
            }

            if (house == House.Five)
            {
                Label planetLabel = new Label();
                planetLabel.ClassId = Convert.ToString(planet);
                planetLabel.Text = planetShortName;
                planetLabel.HeightRequest = 20;
                planetLabel.Margin = 2;
                planetLabel.TextColor = Color.FromHex("#491c36");
                var clickEvent = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };

                clickEvent.Tapped += PlanetClick;
                planetLabel.GestureRecognizers.Add(clickEvent);


                FifthHousePlanet.Children.Add(planetLabel);
            }

            if (house == House.Six)
            {
                Label planetLabel = new Label();
                planetLabel.ClassId = Convert.ToString(planet);
                planetLabel.Text = planetShortName;
                planetLabel.HeightRequest = 20;
                planetLabel.Margin = 2;
                planetLabel.TextColor = Color.FromHex("#491c36");
                var clickEvent = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };

                clickEvent.Tapped += PlanetClick;
                planetLabel.GestureRecognizers.Add(clickEvent);

                SixthHousePlanet.Children.Add(planetLabel);
            }

            if (house == House.Seven)
            {
                Label planetLabel = new Label();
                planetLabel.ClassId = Convert.ToString(planet);
                planetLabel.Text = planetShortName;
                planetLabel.HeightRequest = 20;
                planetLabel.Margin = 2;
                planetLabel.TextColor = Color.FromHex("#491c36");
                var clickEvent = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };

                clickEvent.Tapped += PlanetClick;
                planetLabel.GestureRecognizers.Add(clickEvent);

                SeventhHousePlanet.Children.Add(planetLabel);
            }

            if (house == House.Eight)
            {
                Label planetLabel = new Label();
                planetLabel.ClassId = Convert.ToString(planet);
                planetLabel.Text = planetShortName;
                planetLabel.HeightRequest = 20;
                planetLabel.Margin = 2;
                planetLabel.TextColor = Color.FromHex("#491c36");
                var clickEvent = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };

                clickEvent.Tapped += PlanetClick;
                planetLabel.GestureRecognizers.Add(clickEvent);

                EighthHousePlanet.Children.Add(planetLabel);
            }

            if (house == House.Nine)
            {
                Label planetLabel = new Label();
                planetLabel.ClassId = Convert.ToString(planet);
                planetLabel.Text = planetShortName;
                planetLabel.HeightRequest = 20;
                planetLabel.Margin = 2;
                planetLabel.TextColor = Color.FromHex("#491c36");
                var clickEvent = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };

                clickEvent.Tapped += PlanetClick;
                planetLabel.GestureRecognizers.Add(clickEvent);

                NinthHousePlanet.Children.Add(planetLabel);
            }

            if (house == House.Ten)
            {
                Label planetLabel = new Label();
                planetLabel.ClassId = Convert.ToString(planet);
                planetLabel.Text = planetShortName;
                planetLabel.HeightRequest = 20;
                planetLabel.Margin = 2;
                planetLabel.TextColor = Color.FromHex("#491c36");
                var clickEvent = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };

                clickEvent.Tapped += PlanetClick;
                planetLabel.GestureRecognizers.Add(clickEvent);

                TenthHousePlanet.Children.Add(planetLabel);
            }

            if (house == House.Eleven)
            {
                Label planetLabel = new Label();
                planetLabel.ClassId = Convert.ToString(planet);
                planetLabel.Text = planetShortName;
                planetLabel.HeightRequest = 20;
                planetLabel.Margin = 2;
                planetLabel.TextColor = Color.FromHex("#491c36");
                var clickEvent = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };

                clickEvent.Tapped += PlanetClick;
                planetLabel.GestureRecognizers.Add(clickEvent);

                EleventhHousePlanet.Children.Add(planetLabel);
            }

            if (house == House.Twelve)
            {
                Label planetLabel = new Label();
                planetLabel.ClassId = Convert.ToString(planet);
                planetLabel.Text = planetShortName;
                planetLabel.HeightRequest = 20;
                planetLabel.Margin = 2;
                planetLabel.TextColor = Color.FromHex("#491c36");
                var clickEvent = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1

                };
                clickEvent.Tapped += PlanetClick;
                planetLabel.GestureRecognizers.Add(clickEvent);


                // The last house branch. Because the checks are separate ifs rather than else-ifs,
                // every comparison runs on each call, but at most one can match a given house
                // value.
                TwelfthHousePlanet.Children.Add(planetLabel);
            }

        }

        /// <summary>
        /// Forwards the tap only when ClickPlanet has subscribers. With none, the tap is silently
        /// ignored instead of throwing on a null delegate.
        /// </summary>
        private void PlanetClick(object sender, EventArgs e)
        {
            if (ClickPlanet != null)
            {
                ClickPlanet(sender, e);
            }
        }

        /// <summary>
        /// Same forwarding pattern as PlanetClick, but it raises ClickSign. No code in this class
        /// attaches it to a recognizer.
        /// </summary>
        private void HouseClick(object sender, EventArgs e)
        {
            if (ClickSign != null)
            {
                ClickSign(sender, e);
            }
        }

        /// <summary>
        /// Maps a planet to its display name: three-letter abbreviations for most values, "Asc" for
        /// the ascendant, and the full word "Moon". The result fits the planetShortName parameter
        /// of AddPlanetToHouse.
        /// </summary>
        public string GetNickName(PlanetEnu planetEnu)
        {

            if (planetEnu == PlanetEnu.Asc)
                return "Asc";

            if (planetEnu == PlanetEnu.Sun)
                return "Sun";

            if (planetEnu == PlanetEnu.Mer)
                return "Mer";

            if (planetEnu == PlanetEnu.Ven)
                return "Ven";

            if (planetEnu == PlanetEnu.Mar)
                return "Mar";

            if (planetEnu == PlanetEnu.Jup)
                return "Jup";

            if (planetEnu == PlanetEnu.Sat)
                return "Sat";

            if (planetEnu == PlanetEnu.Moon)
                return "Moon";

            if (planetEnu == PlanetEnu.Rah)
                return "Rah";

            if (planetEnu == PlanetEnu.Ket)
                return "Ket";

            if (planetEnu == PlanetEnu.Ura)
                return "Ura";

            if (planetEnu == PlanetEnu.Nep)
                return "Nep";

            if (planetEnu == PlanetEnu.Plu)
                return "Plu";


            // Any enum value not listed above yields null. Passed straight into AddPlanetToHouse,
            // that becomes a label with null text, which still takes up space and still responds
            // to taps.
            return null;
        }
    }
}
