/*
 * Builds the localized heading and value pairs for the astrology basics panel from the shared
 * chart object Classes.Globals.CalcObjects.BaseAst. The constructor fixes the calculation mode,
 * sets the panel title and calls Load, which calls BindData. BindData queues one action on the UI
 * thread, and that action fills every other Head and Value property. Headings come from fixed keys
 * in language tables. Most values are found by casting a chart quantity to int and using that
 * number's text as the key in a named table. Each setter raises a change notification, so bound
 * views refresh as the queued action assigns the properties.
 */
using static HoroCalc202x.CalcManager;

namespace GemstoneExplorer.ViewModel.Charts_and_Calculations_ViewModel
{
    /// <summary>
    /// The base class supplies OnPropertyChanged, which every property setter below calls.
    /// </summary>
    public class AstroDetailsViewModel:BaseViewModel
    {
        /// <summary>
        /// Set to Vedic in the constructor and read only by GetVarna in BindData. No other value is
        /// assigned to it in this class.
        /// </summary>
        private CalculationMode _calcMode;
        public AstroDetailsViewModel()
        {
            _calcMode = CalculationMode.Vedic;
            // Only the title is assigned synchronously. It is present as soon as the object
            // exists, while the other properties stay empty until the action queued by BindData
            // runs, which may be after the constructor has returned.
            AD2Head = Classes.Globals.InterfaceLangModel.Horoscope.P1.AstrologyBasics;
            Load();
        }

        /// <summary>
        /// Load only forwards to BindData. Calling it again queues the whole update again, and that
        /// update reads whatever the global chart object holds when it runs.
        /// </summary>
        public void Load()
        {
            BindData();
        }

        /// <summary>
        /// The queued action reads the global chart object when it runs, not when BindData is
        /// called, so a chart replaced in between is the one shown. Nothing is returned or awaited,
        /// so callers cannot tell when the properties have been filled.
        /// </summary>
        public void BindData()
        {
            // Have to be this way because of try and catch exception error while viewer LockBuffer error
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                // Headings use fixed keys, mostly in the "GEN" table, and do not depend on the
                // chart.
                LagnaHead = Classes.Language.GetGen("GEN", "Lagna");
                // Most values follow one pattern. The enum result is cast to int, and its decimal
                // text is the key in the named table. For example, a member whose underlying value
                // is 5 becomes the key "5" in the "Rashi" table, which also labels SunSignValue
                // further down.
                LagnaValue = Classes.Language.GetGen("Rashi",  ((int)Classes.Globals.CalcObjects.BaseAst.LagnaNum).ToString());
                LagnaLordHead = Classes.Language.GetGen("GEN", "LagL");
                // The lord is derived from the lagna sign by GetSignLord, and its number is looked
                // up in "PLANETS". The rashi lord and the nakshatra lord use the same table.
                LagnaLordValue = Classes.Language.GetGen("PLANETS", ((int)Classes.Globals.CalcObjects.BaseAst.GetSignLord(Classes.Globals.CalcObjects.BaseAst.LagnaNum)).ToString());

                RashiHead = Classes.Language.GetGen("GEN", "Rashi");
                RashiValue =Classes.Language.GetGen("Rashi", ((int)Classes.Globals.CalcObjects.BaseAst.Sign).ToString());
                RashiLordHead = Classes.Language.GetGen("GEN", "RashiL");
                // Same form as the lagna lord line, with Sign in place of LagnaNum. When the two
                // signs are equal, both lord values show the same text.
                RashiLordValue = Classes.Language.GetGen("PLANETS",((int)Classes.Globals.CalcObjects.BaseAst.GetSignLord(Classes.Globals.CalcObjects.BaseAst.Sign)).ToString());

                NakshatraHead = Classes.Language.GetGen("GEN", "Nak");
                NakshatraValue = Classes.Language.GetGen("Nakshatra", ((int)Classes.Globals.CalcObjects.BaseAst.Nakshatra).ToString());
                NakshatraLordHead = Classes.Language.GetGen("GEN", "NakL");
                // GetNakshatraLord maps the nakshatra to a planet, and that planet's number
                // indexes "PLANETS".
                NakshatraLordValue = Classes.Language.GetGen("PLANETS", ((int)Classes.Globals.CalcObjects.BaseAst.GetNakshatraLord(Classes.Globals.CalcObjects.BaseAst.Nakshatra)).ToString());
                CharanHead = Classes.Language.GetGen("GEN", "Pada");
                // The raw pada number is converted to text with no table lookup, so it is shown
                // untranslated in every language.
                CharanValue = Classes.Globals.CalcObjects.BaseAst.NakshatraPada.ToString();

                NadiHead = Classes.Language.GetGen("GEN", "Nadi");
                // Nadi is derived from the nakshatra through GetNadi, whereas NadiPada below is
                // read directly from the chart object.
                NadiValue = Classes.Language.GetGen("Nadi", ((int)Classes.Globals.CalcObjects.BaseAst.GetNadi(Classes.Globals.CalcObjects.BaseAst.Nakshatra)).ToString());
                NadiPadaHead = Classes.Language.GetGen("GEN", "NadiPada");
                NadiPadaValue = Classes.Language.GetGen("NADIPADA", ((int)Classes.Globals.CalcObjects.BaseAst.NadiPada).ToString());

                TithiHead = Classes.Language.GetGen("GEN", "Tithi");
                // TithiNum is turned to text without the int cast used on the neighbouring lines,
                // and whatever its ToString yields becomes the key in the "Tithi" table.
                TithiValue = Classes.Language.GetGen("Tithi", Classes.Globals.CalcObjects.BaseAst.TithiNum.ToString());

                PayaHead = Classes.Language.GetGen("GEN", "Paya");
                PayaValue = Classes.Language.GetGen("PAYA", ((int)Classes.Globals.CalcObjects.BaseAst.Paya).ToString());

                SSYogaHead = Classes.Language.GetGen("GEN", "Yog");
                SSYogaValue = Classes.Language.GetGen("Yoga", ((int)Classes.Globals.CalcObjects.BaseAst.Yoga).ToString());

                KaranHead = Classes.Language.GetGen("GEN", "Karan");
                KaranValue = Classes.Language.GetGen("KARAN", ((int)Classes.Globals.CalcObjects.BaseAst.Karan).ToString());

                // The varna, vashya and gana headings come from the "Marriage" section of the
                // General topic through GetValue, not from the "GEN" table. Changing those
                // headings means editing that section.
                VarnaHead = Classes.Language.GetValue(Classes.Language.AstroTopic.General, "Marriage", "VarnaKuta");
                // GetVarna is the only call here that takes the calculation mode, and it always
                // receives Vedic from _calcMode.
                VarnaValue = Classes.Language.GetGen("VARNA", ((int)Classes.Globals.CalcObjects.BaseAst.GetVarna(_calcMode)).ToString());

                TatwaHead = Classes.Language.GetGen("GEN", "Tatwa");
                TatwaValue = Classes.Language.GetGen("TATWA", ((int)Classes.Globals.CalcObjects.BaseAst.Tatwa).ToString());

                VashyaHead = Classes.Language.GetValue(Classes.Language.AstroTopic.General, "Marriage", "VashyaKuta");
                // For vashya the key is the text returned by ConvertVasyaToText, not an integer,
                // so the "VASYA" table must be keyed by those texts.
                VashyaValue = Classes.Language.GetGen("VASYA", Classes.Globals.CalcObjects.BaseAst.ConvertVasyaToText(Classes.Globals.CalcObjects.BaseAst.Vasya));
               
                YoniHead = Classes.Language.GetGen("GEN", "Yoni");
                YoniValue = Classes.Language.GetGen("Yoni", ((int)Classes.Globals.CalcObjects.BaseAst.Yoni).ToString());

                VihagaHead = Classes.Language.GetGen("GEN", "Vihaga");
                VihagaValue = Classes.Language.GetGen("VIHAGA", ((int)Classes.Globals.CalcObjects.BaseAst.Vihaga).ToString());

                GanaHead = Classes.Language.GetValue(Classes.Language.AstroTopic.General, "Marriage", "GanaKuta");
                // The "Gana" table is looked up by the nakshatra number itself, so it needs one
                // entry per nakshatra value for every chart to find a label.
                GanaValue = Classes.Language.GetGen("Gana",  ((int)Classes.Globals.CalcObjects.BaseAst.Nakshatra).ToString());

                FirstLettersHead = Classes.Language.GetGen("GEN", "FirstL");
                FirstLettersValue = Classes.Language.GetGen("Firstl", ((int)Classes.Globals.CalcObjects.BaseAst.FirstLetter).ToString());

                SunSignHead = Classes.Language.GetGen("GEN", "SunSi");
                // The sun sign is computed by GetPlanetSign for PlanetEnu.Sun and shares the
                // "Rashi" table with the lagna and rashi values.
                SunSignValue = Classes.Language.GetGen("Rashi", ((int)Classes.Globals.CalcObjects.BaseAst.GetPlanetSign(PlanetEnu.Sun)).ToString());

                DecanateHead = Classes.Language.GetGen("GEN", "Decanate");
                // Like CharanValue, this is the raw value's text with no translation.
                DecanateValue = Classes.Globals.CalcObjects.BaseAst.Decanate.ToString();
            });
        }

        #region Properties
        /// <summary>
        /// Every setter below stores the value and raises OnPropertyChanged with a literal name,
        /// even when the value is unchanged. The literal must match the property name exactly, or
        /// bound views stop refreshing after a rename.
        /// </summary>
        public string AD2Head
        {
            get => _aD2Head;
            set
            {
                _aD2Head = value;
                OnPropertyChanged("AD2Head");
            }
        }

        public string LagnaHead
        {
            get => _lagnaHead;
            set 
            { 
                _lagnaHead = value;
                OnPropertyChanged("LagnaHead");
            }
        }

        public string LagnaValue
        {
            get => _lagnaValue;
            set 
            { 
                _lagnaValue = value;
                OnPropertyChanged("LagnaValue");
            }
        }

        public string LagnaLordHead
        {
            get => _lagnaLordHead;
            set 
            { 
                _lagnaLordHead = value;
                OnPropertyChanged("LagnaLordHead");
            }
        }

        public string LagnaLordValue
        {
            get => _lagnaLordValue;
            set 
            { 
                _lagnaLordValue = value;
                OnPropertyChanged("LagnaLordValue");
            }
        }

        public string RashiHead
        {
            get => _rashiHead;
            set 
            { 
                _rashiHead = value;
                OnPropertyChanged("RashiHead");
            }
        }

        public string RashiValue
        {
            get => _rashiValue;
            set 
            { 
                _rashiValue = value;
                OnPropertyChanged("RashiValue");
            }
        }

        public string RashiLordHead
        {
            get => _rashiLordHead;
            set 
            { 
                _rashiLordHead = value;
                OnPropertyChanged("RashiLordHead");
            }
        }

        public string RashiLordValue
        {
            get => _rashiLordValue;
            set 
            { 
                _rashiLordValue = value;
                OnPropertyChanged("RashiLordValue");
            }
        }

        public string NakshatraHead
        {
            get => _nakshatraHead;
            set 
            { 
                _nakshatraHead = value;
                OnPropertyChanged("NakshatraHead");
            }
        }

        public string NakshatraValue
        {
            get => _nakshatraValue;
            set 
            { 
                _nakshatraValue = value;
                OnPropertyChanged("NakshatraValue");
            }
        }

        public string NakshatraLordHead
        {
            get => _nakshatraLordHead;
            set 
            { 
                _nakshatraLordHead = value;
                OnPropertyChanged("NakshatraLordHead");
            }
        }

        public string NakshatraLordValue
        {
            get => _nakshatraLordValue;
            set 
            { 
                _nakshatraLordValue = value;
                OnPropertyChanged("NakshatraLordValue");
            }
        }

        public string CharanHead
        {
            get => _charanHead;
            set 
            { 
                _charanHead = value;
                OnPropertyChanged("CharanHead");
            }
        }

        public string CharanValue
        {
            get => _charanValue;
            set 
            { 
                _charanValue = value;
                OnPropertyChanged("CharanValue");
            }
        }

        public string NadiHead
        {
            get => _nadiHead;
            set 
            { 
                _nadiHead = value;
                OnPropertyChanged("NadiHead");
            }
        }

        public string NadiValue
        {
            get => _nadiValue;
            set 
            { 
                _nadiValue = value;
                OnPropertyChanged("NadiValue");
            }
        }

        public string NadiPadaHead
        {
            get => _nadiPadaHead;
            set 
            { 
                _nadiPadaHead = value;
                OnPropertyChanged("NadiPadaHead");
            }
        }

        public string NadiPadaValue
        {
            get => _nadiPadaValue;
            set 
            { 
                _nadiPadaValue = value;
                OnPropertyChanged("NadiPadaValue");
            }
        }

        public string TithiHead
        {
            get => _tithiHead;
            set 
            { 
                _tithiHead = value;
                OnPropertyChanged("TithiHead");
            }
        }

        public string TithiValue
        {
            get => _tithiValue;
            set 
            { 
                _tithiValue = value;
                OnPropertyChanged("TithiValue");
            }
        }

        public string PayaHead
        {
            get => _payaHead;
            set 
            { 
                _payaHead = value;
                OnPropertyChanged("PayaHead");
            }
        }

        public string PayaValue
        {
            get => _payaValue;
            set 
            { 
                _payaValue = value;
                OnPropertyChanged("PayaValue");
            }
        }

        public string SSYogaHead
        {
            get => _sSYogaHead;
            set 
            { 
                _sSYogaHead = value;
                OnPropertyChanged("SSYogaHead");
            }
        }

        public string SSYogaValue
        {
            get => _sSYogaValue;
            set 
            { 
                _sSYogaValue = value;
                OnPropertyChanged("SSYogaValue");
            }
        }

        public string KaranHead
        {
            get => _karanHead;
            set 
            { 
                _karanHead = value;
                OnPropertyChanged("KaranHead");
            }
        }

        public string KaranValue
        {
            get => _karanValue;
            set 
            { 
                _karanValue = value;
                OnPropertyChanged("KaranValue");
            }
        }

        public string VarnaHead
        {
            get => _varnaHead;
            set 
            { 
                _varnaHead = value;
                OnPropertyChanged("VarnaHead");
            }
        }

        public string VarnaValue
        {
            get => _varnaValue;
            set 
            { 
                _varnaValue = value;
                OnPropertyChanged("VarnaValue");
            }
        }

        public string TatwaHead
        {
            get => _tatwaHead;
            set 
            { 
                _tatwaHead = value;
                OnPropertyChanged("TatwaHead");
            }
        }

        public string TatwaValue
        {
            get => _tatwaValue;
            set 
            { 
                _tatwaValue = value;
                OnPropertyChanged("TatwaValue");
            }
        }

        public string VashyaHead
        {
            get => _vashyaHead;
            set 
            { 
                _vashyaHead = value;
                OnPropertyChanged("VashyaHead");
            }
        }

        public string VashyaValue
        {
            get => _vashyaValue;
            set 
            { 
                _vashyaValue = value;
                OnPropertyChanged("VashyaValue");
            }
        }

        public string YoniHead
        {
            get => _yoniHead;
            set 
            { 
                _yoniHead = value;
                OnPropertyChanged("YoniHead");
            }
        }

        public string YoniValue
        {
            get => _yoniValue;
            set 
            { 
                _yoniValue = value;
                OnPropertyChanged("YoniValue");
            }
        }

        public string VihagaHead
        {
            get => _vihagaHead;
            set 
            { 
                _vihagaHead = value;
                OnPropertyChanged("VihagaHead");
            }
        }

        public string VihagaValue
        {
            get => _vihagaValue;
            set 
            { 
                _vihagaValue = value;
                OnPropertyChanged("VihagaValue");
            }
        }

        public string GanaHead
        {
            get => _ganaHead;
            set 
            { 
                _ganaHead = value;
                OnPropertyChanged("GanaHead");
            }
        }

        public string GanaValue
        {
            get => _ganaValue;
            set 
            { 
                _ganaValue = value;
                OnPropertyChanged("GanaValue");
            }
        }

        public string FirstLettersHead
        {
            get => _firstLettersHead;
            set 
            { 
                _firstLettersHead = value;
                OnPropertyChanged("FirstLettersHead");
            }
        }

        public string FirstLettersValue
        {
            get => _firstLettersValue;
            set 
            { 
                _firstLettersValue = value;
                OnPropertyChanged("FirstLettersValue");
            }
        }

        public string SunSignHead
        {
            get => _sunSignHead;
            set 
            { 
                _sunSignHead = value;
                OnPropertyChanged("SunSignHead");
            }
        }

        public string SunSignValue
        {
            get => _sunSignValue;
            set 
            { 
                _sunSignValue = value;
                OnPropertyChanged("SunSignValue");
            }
        }

        public string DecanateHead
        {
            get => _decanateHead;
            set 
            { 
                _decanateHead = value;
                OnPropertyChanged("DecanateHead");
            }
        }

        public string DecanateValue
        {
            get => _decanateValue;
            set 
            { 
                _decanateValue = value;
                OnPropertyChanged("DecanateValue");
            }
        }        

        /// <summary>
        /// All backing fields start as string.Empty, so bound labels show blank rather than null
        /// until the queued BindData action assigns them.
        /// </summary>
        private string _aD2Head = string.Empty;
        private string _lagnaHead = string.Empty;
        private string _lagnaValue = string.Empty;
        private string _lagnaLordHead = string.Empty;
        private string _lagnaLordValue = string.Empty;
        private string _rashiHead = string.Empty;
        private string _rashiValue = string.Empty;
        private string _rashiLordHead = string.Empty;
        private string _rashiLordValue = string.Empty;
        private string _nakshatraHead = string.Empty;
        private string _nakshatraValue = string.Empty;
        private string _nakshatraLordHead = string.Empty;
        private string _nakshatraLordValue = string.Empty;
        private string _charanHead = string.Empty;
        private string _charanValue = string.Empty;
        private string _nadiHead = string.Empty;
        private string _nadiValue = string.Empty;
        private string _nadiPadaHead = string.Empty;
        private string _nadiPadaValue = string.Empty;
        private string _tithiHead = string.Empty;
        private string _tithiValue = string.Empty;
        private string _payaHead = string.Empty;
        private string _payaValue = string.Empty;
        private string _sSYogaHead = string.Empty;
        private string _sSYogaValue = string.Empty;
        private string _karanHead = string.Empty;
        private string _karanValue = string.Empty;
        private string _varnaHead = string.Empty;
        private string _varnaValue = string.Empty;
        private string _tatwaHead = string.Empty;
        private string _tatwaValue = string.Empty;
        private string _vashyaHead = string.Empty;
        private string _vashyaValue = string.Empty;
        private string _yoniHead = string.Empty;
        private string _yoniValue = string.Empty;
        private string _vihagaHead = string.Empty;
        private string _vihagaValue = string.Empty;
        private string _ganaHead = string.Empty;
        private string _ganaValue = string.Empty;
        private string _firstLettersHead = string.Empty;
        private string _firstLettersValue = string.Empty;
        private string _sunSignHead = string.Empty;
        private string _sunSignValue = string.Empty;
        private string _decanateHead = string.Empty;
        private string _decanateValue = string.Empty; 
#endregion
    }
}
