using System;
using HoroCalc202x.CalcManager;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KundaliCtrl : ContentView
    {
        public KundaliCtrl()
        {
            InitializeComponent();
        }

        public event Action<object, EventArgs> ClickSign;
        public event Action<object, EventArgs> ClickPlanet;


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

        public void AddPlanetToHouse(House house, string signShortName, PlanetEnu signName)
        {
            if (house == House.FIRST)
            {
                if (signName == PlanetEnu.ASC)
                {
                    AscLabel.Text = signShortName;
                    AscLabel.ClassId = signName.ToString();;
                }
                else
                {
                    Label label = new Label();
                    label.ClassId = signName.ToString();
                    label.Text = signShortName;
                    label.HeightRequest = 20;
                    label.Margin = 2;
                    label.TextColor = Color.FromHex("#491c36");

                    TapGestureRecognizer onTapGestureRec = new TapGestureRecognizer();
                    onTapGestureRec.NumberOfTapsRequired = 1;
                    onTapGestureRec.Tapped += PlanetClick;
                    label.GestureRecognizers.Add(onTapGestureRec);

                    FirstHousePlanet.Children.Add(label);                    
                }
            }
                

            if (house == House.SECOND)
            {
                Label label = new Label();
                label.ClassId = signName.ToString();
                label.Text = signShortName;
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
                label.ClassId = signName.ToString();
                label.Text = signShortName;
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
                label.ClassId = signName.ToString();
                label.Text = signShortName;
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
                label.ClassId = signName.ToString();
                label.Text = signShortName;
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
                label.ClassId = signName.ToString();
                label.Text = signShortName;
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
                label.ClassId = signName.ToString();
                label.Text = signShortName;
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
                label.ClassId = signName.ToString();
                label.Text = signShortName;
                label.HeightRequest = 20;
                label.Margin = 2;
                label.TextColor = Color.FromHex("#491c36");

                TapGestureRecognizer onTapGestureRec = new TapGestureRecognizer();
                onTapGestureRec.NumberOfTapsRequired = 1;
                onTapGestureRec.Tapped += PlanetClick;
                label.GestureRecognizers.Add(onTapGestureRec);

                EightHousePlanet.Children.Add(label);

            }

            if (house == House.NINTH)
            {
                Label label = new Label();
                label.ClassId = signName.ToString();
                label.Text = signShortName;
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
                label.ClassId = signName.ToString();
                label.Text = signShortName;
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
                label.ClassId = signName.ToString();
                label.Text = signShortName;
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
                label.ClassId = signName.ToString();
                label.Text = signShortName;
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

        private void PlanetClick(object sender, EventArgs e)
        {
            ClickPlanet?.Invoke(sender, e);
        }

        private void HouseClick(object sender, EventArgs e)
        {
            ClickSign?.Invoke(sender, e);
        }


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
            return null;
        }
    }
}
