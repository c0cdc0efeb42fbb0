/*
 * Fills the birth details panel with localized headings and formatted values taken from the
 * current person's stored data and from the shared chart object. The constructor sets the panel
 * title at once and calls BirthDetailsLoad, which queues one action on the UI thread to assign
 * every other Head and Value property. The values mix direct strings, culture-dependent date and
 * number formatting, DecToDeg conversion of decimal angles, and a table lookup for the ayanamsa
 * name. Each setter raises a change notification, so bound labels update as the queued action
 * runs.
 */
using System;
using static HoroCalc202x.CalcManager;


namespace GemstoneExplorer.ViewModel.Charts_and_Calculations_ViewModel
{
    public class BirthDetailsViewModel:BaseViewModel
    {
        public BirthDetailsViewModel()
        {
            // Only the title is assigned synchronously. The rest stay empty until the queued
            // action runs, which may be after the constructor has returned.
            BD2Head = Classes.Globals.InterfaceLangModel.Horoscope.P1.BirthDetails;
            BirthDetailsLoad();
        }

        /// <summary>
        /// Private and called only from the constructor. It reads CurrPerson and BaseAst when the
        /// queued action runs, so later changes to those globals are not picked up by this
        /// instance.
        /// </summary>
        private void BirthDetailsLoad()
        {
            // Have to be this way because of try and catch exception error while viewer LockBuffer error
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {                
                // The name heading comes from the interface language model, while the other
                // headings come from Language.GetValue under the General topic.
                NHead = Classes.Globals.InterfaceLangModel.Horoscope.P1.Name;
                NameValue = Classes.Globals.CalcObjects.CurrPerson.PersonalData.Name;
                DHead = Classes.Language.GetValue(Classes.Language.AstroTopic.General, "Gen", "DOB");
                // The pattern writes day, full month name, year and full weekday in the current
                // culture's names. A birth date of 5 March 2001 gives "05 March 2001, Monday"
                // under an English culture.
                DateValue = Classes.Globals.CalcObjects.CurrPerson.BirthData.GetBirthDate().ToString("dd MMMM yyyy, dddd");
                BTHead = Classes.Language.GetValue(Classes.Language.AstroTopic.General, "Gen", "Tim");
                // The hh and tt specifiers give a 12-hour clock with an AM/PM designator. The GMT
                // offset text is appended in brackets without a space, so 14:30:05 becomes
                // "02:30:05 PM(" followed by the offset and ")". LocalValue below uses the 24-hour
                // HH pattern instead.
                BirthValue = Classes.Globals.CalcObjects.CurrPerson.BirthData.GetBirthDate().ToString("hh:mm:ss tt") + "(" + Classes.Globals.CalcObjects.CurrPerson.BirthData.GMTDiff.ToString() + ")";
                CHead = Classes.Language.GetValue(Classes.Language.AstroTopic.General, "Gen", "Pob");
                // Place and country are joined with ", " in every case, so an empty part still
                // leaves the separator in the text.
                CityValue = Classes.Globals.CalcObjects.CurrPerson.PersonalData.Place + ", " + Classes.Globals.CalcObjects.CurrPerson.PersonalData.Country;
                LongHead = Classes.Language.GetValue(Classes.Language.AstroTopic.General, "GEN", "Long");
                // Longitude and latitude are shown exactly as stored, with no formatting or
                // conversion.
                LongValue = Classes.Globals.CalcObjects.CurrPerson.BirthData.Longitude;
                LatHead = Classes.Language.GetValue(Classes.Language.AstroTopic.General, "GEN", "Lat");
                LatValue = Classes.Globals.CalcObjects.CurrPerson.BirthData.Latitude;
                SederalHead = Classes.Language.GetValue(Classes.Language.AstroTopic.General, "Gen", "SidT");
                // Sidereal time here, and the local time correction below, are decimal values
                // converted to display text by DecToDeg.
                SederalValue = HoroCalc202x.Functions.DecToDeg(Classes.Globals.CalcObjects.BaseAst.SidrealTime);
                LocalHead = Classes.Language.GetValue(Classes.Language.AstroTopic.General, "Gen", "LMT");
                LocalValue = Classes.Globals.CalcObjects.BaseAst.GetLocalMeanTime().ToString("HH:mm:ss");
                AyanmashHead = Classes.Language.GetValue(Classes.Language.AstroTopic.General, "Gen", "Ayanamsh");
                // The ayanamsa type is cast to int, and its text is the key into the "AyanName"
                // table.
                AyanmashValue = Classes.Language.GetGen("AyanName", ((int)Classes.Globals.CalcObjects.BaseAst.CalcBase.AyanType).ToString());
                LTCorrectionHead = Classes.Language.GetValue(Classes.Language.AstroTopic.General, "Gen", "ltc");
                LTCorrectionValue = HoroCalc202x.Functions.DecToDeg(Classes.Globals.CalcObjects.BaseAst.GetLTCorrection());
                ObliqHead = Classes.Language.GetValue(Classes.Language.AstroTopic.General, "Gen", "Obliq");
                // Math.Round to 2 places rounds half to even by default, and ToString follows the
                // current culture. For example, 23.4367 becomes "23.44", and some cultures show a
                // comma as the decimal separator.
                ObliqValue=Math.Round(Classes.Globals.CalcObjects.BaseAst.Obliq,2).ToString();
            });
        }
        #region Properties
        /// <summary>
        /// Each setter stores the value and raises OnPropertyChanged with the literal property
        /// name, with no equality check. The literal must stay in step with the property name for
        /// bindings to refresh.
        /// </summary>
        public string CityValue
        {
            get => _cityValue; set
        {
            _cityValue = value;
            OnPropertyChanged("CityValue");
            }
        }

        public string BirthValue
        {
            get => _birthValue; 
            set
            {
                _birthValue = value;
                OnPropertyChanged("BirthValue");
            }
        }

        public string SederalValue
        {
            get => _sederalValue;
            set
            {
                _sederalValue = value;
                OnPropertyChanged("SederalValue");
            }
        }

        public string LocalValue
        {
            get => _localValue;
            set
            {
                _localValue = value;
                OnPropertyChanged("LocalValue");
            }
        }

        public string LTCorrectionValue
        {
            get => _lTCorrectionValue;
            set
            {
                _lTCorrectionValue = value;
                OnPropertyChanged("LTCorrectionValue");
            }
        }

        public string NameValue
        {
            get => _nameValue;
            set
            {
                _nameValue = value;
                OnPropertyChanged("NameValue");
            }
        }

        public string DateValue
        {
            get => _dateValue;
            set
            {
                _dateValue = value;
                OnPropertyChanged("DateValue");
            }
        }

        public string LongValue
        {
            get => _longValue;
            set
            {
                _longValue = value;
                OnPropertyChanged("LongValue");
            }
        }

        public string LatValue
        {
            get => _latValue;
            set
            {
                _latValue = value;
                OnPropertyChanged("LatValue");
            }
        }

        public string AyanmashValue
        {
            get => _ayanmashValue;
            set
            {
                _ayanmashValue = value;
                OnPropertyChanged("AyanmashValue");
            }
        }

        public string ObliqValue
        {
            get => _obliqValue;
            set
            {
                _obliqValue = value;
                OnPropertyChanged("ObliqValue");
            }
        }

        public string BD2Head
        {
            get => _bD2Head;
            set
            {
                _bD2Head = value;
                OnPropertyChanged("BD2Head");
            }
        }

        public string NHead
        {
            get => _nHead;
            set
            {
                _nHead = value;
                OnPropertyChanged("NHead");
            }
        }

        public string DHead
        {
            get => _dHead;
            set
            {
                _dHead = value;
                OnPropertyChanged("DHead");
            }
        }

        public string BTHead
        {
            get => _bTHead;
            set
            {
                _bTHead = value;
                OnPropertyChanged("BTHead");
            }
        }

        public string CHead
        {
            get => _cHead;
            set
            {
                _cHead = value;
                OnPropertyChanged("CHead");
            }
        }

        public string LongHead
        {
            get => _longHead;
            set
            {
                _longHead = value;
                OnPropertyChanged("LongHead");
            }
        }

        public string LatHead
        {
            get => _latHead;
            set
            {
                _latHead = value;
                OnPropertyChanged("LatHead");
            }
        }

        public string SederalHead
        {
            get => _sederalHead;
            set
            {
                _sederalHead = value;
                OnPropertyChanged("SederalHead");
            }
        }

        public string LocalHead
        {
            get => _localHead;
            set
            {
                _localHead = value;
                OnPropertyChanged("LocalHead");
            }
        }

        public string AyanmashHead
        {
            get => _ayanmashHead;
            set
            {
                _ayanmashHead = value;
                OnPropertyChanged("AyanmashHead");
            }
        }

        public string LTCorrectionHead
        {
            get => _lTCorrectionHead;
            set
            {
                _lTCorrectionHead = value;
                OnPropertyChanged("LTCorrectionHead");
            }
        }

        public string ObliqHead
        {
            get => _obliqHead;
            set
            {
                _obliqHead = value;
                OnPropertyChanged("ObliqHead");
            }
        }       

        /// <summary>
        /// All backing fields start as string.Empty, which bound labels show until the queued load
        /// assigns them.
        /// </summary>
        private string _bD2Head = string.Empty;
        private string _nHead = string.Empty;
        private string _dHead = string.Empty;
        private string _bTHead = string.Empty;
        private string _cHead = string.Empty;
        private string _nameValue = string.Empty;
        private string _dateValue = string.Empty;
        private string _birthValue = string.Empty;
        private string _cityValue = string.Empty;        
        private string _longHead = string.Empty;
        private string _longValue = string.Empty;
        private string _latHead = string.Empty;
        private string _latValue = string.Empty;
        private string _sederalHead = string.Empty;
        private string _sederalValue = string.Empty;
        private string _localHead = string.Empty;
        private string _localValue = string.Empty;
        private string _ayanmashHead = string.Empty;
        private string _ayanmashValue = string.Empty;
        private string _lTCorrectionHead = string.Empty;
        private string _lTCorrectionValue = string.Empty;
        private string _obliqHead = string.Empty;
        private string _obliqValue = string.Empty;
        #endregion
    }
}
