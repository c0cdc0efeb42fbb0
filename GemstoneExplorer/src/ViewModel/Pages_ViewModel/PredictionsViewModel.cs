/*
 * Drives a paged prediction screen. The constructor seeds the headings and user name from Globals
 * and shows the requested page. SelectView swaps the content view and sub-heading for each page,
 * then BindUI or BindUINext works out the numeric ids of the neighbouring pages for the back and
 * next buttons. A button press returns its string id through BackCommand or NextCommand;
 * NavigateView maps it to a page enum, and Navigate converts it to an int and calls SelectView
 * again. Screen state lives in properties that raise change notifications, and the neighbour
 * search reads the Active flags of the thumbs in Globals.Predictions.
 */
using GemstoneExplorer.Classes;
using GemstoneExplorer.Models;
using GemstoneExplorer.Views.Charts_and_Calculations_View;
using GemstoneExplorer.Views.Screen;
using GemstoneExplorer.Views.View_Classes;
using HoroCalc202x;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace GemstoneExplorer.ViewModel.Pages_ViewModel
{
    public class PredictionsViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields for the bindable properties further down; each is written only through
        /// its property so that a change notification is raised.
        /// </summary>
        private bool _backBtnVisible;
        private bool _nextBtnVisible;
        public ThumbModel SelectedThumb;
        private ContentView _view;
        /// <summary>
        /// Copied from Globals.CalcObjects once, in the constructor; if Globals later points at
        /// another object, these fields still hold the earlier one.
        /// </summary>
        private Person Person;
        private Gemstone Gems;
        /// <summary>
        /// The gem that Gems returned for each mode on the latest visit to the matching Gems page;
        /// every visit to that page overwrites it.
        /// </summary>
        private Gemstone.Gem Luck;
        private Gemstone.Gem Mind;
        private Gemstone.Gem Body;
        private Gemstone.Gem Child;
        private Gemstone.Gem Family;
        private Gemstone.Gem Income;

        private string _userName = string.Empty;
        private string _navHead = string.Empty;
        private string _subHead = string.Empty;
        private string _backBtnId = string.Empty;
        private string _nextBtnId = string.Empty;

        /// <summary>
        /// These defaults match the layout that BindUI restores, with back on the left and next on
        /// the right.
        /// </summary>
        private LayoutOptions _backHozLayout = LayoutOptions.StartAndExpand;
        private LayoutOptions _nextHozLayout = LayoutOptions.EndAndExpand;

        /// <summary>
        /// Last computed neighbour page numbers. They persist between calls, so BindUINext, which
        /// updates only back, leaves next as the previous BindUI set it.
        /// </summary>
        int back;
        int next;
        /// <summary>
        /// Scratch slot for whichever thumb the back or next search is currently checking.
        /// </summary>
        ThumbModel nextThumb;
        /// <summary>
        /// Working copies of the page number that the searches step down or up from.
        /// </summary>
        private int nextPageNum;
        private int backPageNum;

        /// <summary>
        /// Order matters: View must exist and Gems must be set before SelectView runs, because
        /// SelectView writes View.Content and the Gems pages call Gems.GetGemstone.
        /// </summary>
        public PredictionsViewModel(Navigator.PredictionPages predictionPages, int pageNum)
        {
            NavHead = Globals.InterfaceLangModel.Horoscope.P1.GemstoneExplorer;
            UserName = Globals.CurrentUserInfo.Name;
            View = new ContentView();
            Person = Globals.CalcObjects.CurrPerson;
            Gems = Globals.CalcObjects.Gemstone;
            SelectView(predictionPages, pageNum);
        }

        #region [On change view]

        /// <summary>
        /// Shows one page: it sets SubHead, puts a new page view into View.Content, and sets the
        /// button visibility and target ids. The page enum decides what is shown, while pageNum is
        /// used only to compute the neighbouring ids.
        /// </summary>
        private void SelectView(Navigator.PredictionPages predictionPages, int pageNum)
        {
            try
            {
                Logger.WriteLog(this,$"pageNum : {pageNum}");
                // Built fresh on every call, so it holds only the gem added by the case that runs.
                Dictionary<Gemstone.Gem, List<Gemstone.Mode>> dR = new Dictionary<Gemstone.Gem, List<Gemstone.Mode>>();               
                // The last thumb whose Active flag is set; when the current page is that one, the
                // Next button is hidden.
                ThumbModel lastThumb = Globals.Predictions.LastOrDefault(c => c.Active == true);

                // A page value with no case leaves View.Content, SubHead and the buttons as they
                // were.
                switch (predictionPages)
                {
                    // First page: there is nothing to go back to, so Back is hidden and Next is
                    // centred.
                    case Navigator.PredictionPages.BirthDetails:
                        SubHead = Globals.InterfaceLangModel.Horoscope.P1.BirthDetails;
                        View.Content = new BirthDetails();
                        BackBtnVisible = false;
                        NextBtnVisible = true;
                        NextHozLayout = LayoutOptions.CenterAndExpand;
                        // Next simply points one page ahead, with no Active check; pageNum 1 gives
                        // NextBtnId "2".
                        NextBtnId = (pageNum + 1).ToString();
                        break;

                    // Both buttons are made visible here as well as inside BindUI, which sets them
                    // again.
                    case Navigator.PredictionPages.AstrologyBasic:
                        SubHead = Globals.InterfaceLangModel.Horoscope.P1.AstrologyBasics;
                        View.Content = new AstroDetails();
                        BackBtnVisible = true;
                        NextBtnVisible = true;
                        BindUI(pageNum);
                        break;

                    case Navigator.PredictionPages.PlanetaryPositions:
                        SubHead =Language.GetValue(Language.AstroTopic.General, "Kundlis", "PPosAtBTime");
                        View.Content = new PlanetaryPositions();
                        BindUI(pageNum);
                        break;

                    case Navigator.PredictionPages.LagnaKundali:
                        SubHead = Language.GetGen("Kundlis", "Lagna");
                        View.Content = new BirthKundali();
                        BindUI(pageNum);
                        break;

                    // Every page from here down repeats the same test: if this page's enum value
                    // equals the Id of the last active thumb, only Back is shown; otherwise both
                    // buttons are shown.
                    case Navigator.PredictionPages.EffectivenessOfGemstones:                        
                        SubHead = Language.GetValue(Language.AstroTopic.Gemstone, "Gen", "IntroHead");
                        View.Content = new GemstonePredictionMantra(Navigator.PredictionPages.EffectivenessOfGemstones);
                        if (lastThumb.Id == (int)Navigator.PredictionPages.EffectivenessOfGemstones) { BindUINext(pageNum); } else { BindUI(pageNum); };
                        break;

                    case Navigator.PredictionPages.AuspiciousGemstones:
                        SubHead = Globals.InterfaceLangModel.Horoscope.P1.AuspiciousGemstones;
                        View.Content = new AuspiciousGemstones();
                        if (lastThumb.Id == (int)Navigator.PredictionPages.AuspiciousGemstones)
                        {
                            BindUINext(pageNum);
                        }
                        else
                        {
                            BindUI(pageNum);
                        }
                        break;

                    // The GemstoneFor pages take their sub-heading from the mode name, while the
                    // GemsFor pages further down take it from the gem chosen for that mode.
                    case Navigator.PredictionPages.GemstoneForLuck:
                        ShowGemSubHeading(Gemstone.Mode.Luck);
                        View.Content = new GemstonePredictionMantra(Navigator.PredictionPages.GemstoneForLuck);
                        if (lastThumb.Id == (int)Navigator.PredictionPages.GemstoneForLuck) { BindUINext(pageNum); } else { BindUI(pageNum); };
                        break;

                    case Navigator.PredictionPages.GemstoneForMentalPeace:
                        ShowGemSubHeading(Gemstone.Mode.Mind);
                        View.Content = new GemstonePredictionMantra(Navigator.PredictionPages.GemstoneForMentalPeace);
                        if (lastThumb.Id == (int)Navigator.PredictionPages.GemstoneForMentalPeace) { BindUINext(pageNum); } else { BindUI(pageNum); };
                        break;

                    case Navigator.PredictionPages.GemstoneForHealth:
                        ShowGemSubHeading(Gemstone.Mode.Body);
                        View.Content = new GemstonePredictionMantra(Navigator.PredictionPages.GemstoneForHealth);
                        if (lastThumb.Id == (int)Navigator.PredictionPages.GemstoneForHealth) { BindUINext(pageNum); } else { BindUI(pageNum); };
                        break;

                    case Navigator.PredictionPages.GemstoneForFamilyWelfare:
                        ShowGemSubHeading(Gemstone.Mode.Family);
                        View.Content = new GemstonePredictionMantra(Navigator.PredictionPages.GemstoneForFamilyWelfare);
                        if (lastThumb.Id == (int)Navigator.PredictionPages.GemstoneForFamilyWelfare) { BindUINext(pageNum); } else { BindUI(pageNum); };
                        break;

                    case Navigator.PredictionPages.GemstoneForIncome:
                        ShowGemSubHeading(Gemstone.Mode.Income);
                        View.Content = new GemstonePredictionMantra(Navigator.PredictionPages.GemstoneForIncome);
                        if (lastThumb.Id == (int)Navigator.PredictionPages.GemstoneForIncome) { BindUINext(pageNum); } else { BindUI(pageNum); };
                        break;

                    case Navigator.PredictionPages.GemstoneForChildren:
                        ShowGemSubHeading(Gemstone.Mode.Child);
                        View.Content = new GemstonePredictionMantra(Navigator.PredictionPages.GemstoneForChildren);
                        if (lastThumb.Id == (int)Navigator.PredictionPages.GemstoneForChildren) { BindUINext(pageNum); } else { BindUI(pageNum); };
                        break;

                    case Navigator.PredictionPages.GemsForLuck:
                        // Asks the Gemstone object for the gem tied to this mode and keeps it in
                        // the matching field.
                        Luck = Gems.GetGemstone(Gemstone.Mode.Luck, true);
                        if (!dR.Keys.Contains(Luck))
                        {
                            dR.Add(Luck, new List<Gemstone.Mode> { Gemstone.Mode.Luck });
                        }
                        else
                        {
                            dR[Luck].Add(Gemstone.Mode.Luck);
                        }

                        // Each call overwrites SubHead, so the last key visited wins. Because dR
                        // was built in this call and holds one key, SubHead ends as that gem's
                        // name.
                        foreach (var key in dR.Keys)
                        {
                            ShowGemStoneSubHeading(key, dR[key]);
                        }

                        View.Content = new GemstonePredictionMantra(Navigator.PredictionPages.GemsForLuck);
                        if (lastThumb.Id == (int)Navigator.PredictionPages.GemsForLuck) { BindUINext(pageNum); } else { BindUI(pageNum); };
                        break;

                    case Navigator.PredictionPages.GemsForMentalPeace:
                        Mind = Gems.GetGemstone(Gemstone.Mode.Mind, true);
                        if (!dR.Keys.Contains(Mind))
                        {
                            dR.Add(Mind, new List<Gemstone.Mode> { Gemstone.Mode.Mind });
                        }
                        else
                        {
                            dR[Mind].Add(Gemstone.Mode.Mind);
                        }
                        foreach (var key in dR.Keys)
                        {
                            ShowGemStoneSubHeading(key, dR[key]);
                        }

                        View.Content = new GemstonePredictionMantra(Navigator.PredictionPages.GemsForMentalPeace);
                        if (lastThumb.Id == (int)Navigator.PredictionPages.GemsForMentalPeace) { BindUINext(pageNum); } else { BindUI(pageNum); };
                        break;

                    case Navigator.PredictionPages.GemsForBody:
                        Body = Gems.GetGemstone(Gemstone.Mode.Body, true);
                        if (!dR.Keys.Contains(Body))
                        {
                            dR.Add(Body, new List<Gemstone.Mode> { Gemstone.Mode.Body });
                        }
                        else
                        {
                            dR[Body].Add(Gemstone.Mode.Body);
                        }
                        foreach (var key in dR.Keys)
                        {
                            ShowGemStoneSubHeading(key, dR[key]);
                        }

                        View.Content = new GemstonePredictionMantra(Navigator.PredictionPages.GemsForBody);
                        if (lastThumb.Id == (int)Navigator.PredictionPages.GemsForBody) { BindUINext(pageNum); } else { BindUI(pageNum); };
                        break;

                    case Navigator.PredictionPages.GemsForFamily:
                        Family = Gems.GetGemstone(Gemstone.Mode.Family, true);
                        if (!dR.Keys.Contains(Family))
                        {
                            dR.Add(Family, new List<Gemstone.Mode> { Gemstone.Mode.Family });
                        }
                        else
                        {
                            dR[Family].Add(Gemstone.Mode.Family);
                        }
                        foreach (var key in dR.Keys)
                        {
                            ShowGemStoneSubHeading(key, dR[key]);
                        }

                        View.Content = new GemstonePredictionMantra(Navigator.PredictionPages.GemsForFamily);
                        if (lastThumb.Id == (int)Navigator.PredictionPages.GemsForFamily) { BindUINext(pageNum); } else { BindUI(pageNum); };
                        break;

                    case Navigator.PredictionPages.GemsForIncome:
                        Income = Gems.GetGemstone(Gemstone.Mode.Income, true);
                        if (!dR.Keys.Contains(Income))
                        {
                            dR.Add(Income, new List<Gemstone.Mode> { Gemstone.Mode.Income });
                        }
                        else
                        {
                            dR[Income].Add(Gemstone.Mode.Income);
                        }
                        foreach (var key in dR.Keys)
                        {
                            ShowGemStoneSubHeading(key, dR[key]);
                        }

                        View.Content = new GemstonePredictionMantra(Navigator.PredictionPages.GemsForIncome);
                        if (lastThumb.Id == (int)Navigator.PredictionPages.GemsForIncome) { BindUINext(pageNum); } else { BindUI(pageNum); };
                        break;

                    case Navigator.PredictionPages.GemsForChild:
                        Child = Gems.GetGemstone(Gemstone.Mode.Child, true);
                        if (!dR.Keys.Contains(Child))
                        {
                            dR.Add(Child, new List<Gemstone.Mode> { Gemstone.Mode.Child });
                        }
                        else
                        {
                            dR[Child].Add(Gemstone.Mode.Child);
                        }
                        foreach (var key in dR.Keys)
                        {
                            ShowGemStoneSubHeading(key, dR[key]);
                        }

                        View.Content = new GemstonePredictionMantra(Navigator.PredictionPages.GemsForChild);
                        if (lastThumb.Id == (int)Navigator.PredictionPages.GemsForChild) { BindUINext(pageNum); } else { BindUI(pageNum); };
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception in any case is logged here and nothing is rethrown, so properties
                // set before the throw keep their new values.
                Classes.Logger.TraceCrash(ex);
            }
        }

        /// <summary>
        /// The mode's enum name is the text key; Mode.Luck looks up "Luck" under the "Gen" section
        /// of the Gemstone topic.
        /// </summary>
        public void ShowGemSubHeading(Gemstone.Mode mode)
        {
            SubHead = Language.GetValue(Language.AstroTopic.Gemstone, "Gen", mode.ToString());
        }

        /// <summary>
        /// Only the gem's enum name is used as the lookup key, under the "Gemstone" section.
        /// </summary>
        public void ShowGemStoneSubHeading(Gemstone.Gem gem, List<Gemstone.Mode> mode)
        {
            SubHead = Language.GetValue(Language.AstroTopic.Gemstone, "Gemstone", gem.ToString());
        }

        #endregion

        #region [ Property Changed for View and Backning Properties]

        /// <summary>
        /// "Bind the user interface bind with top and down buttons" 
        /// </summary>
        /// <param name="pageNum">Page number that user wants to navigate </param>
        private void BindUI(int pageNum)
        {
            // Shows both buttons at the screen edges. The search below starts from pageNum in both
            // directions.
            BackBtnVisible = true;
            NextBtnVisible = true;
            BackHozLayout = LayoutOptions.StartAndExpand;
            NextHozLayout = LayoutOptions.EndAndExpand;
            backPageNum = pageNum;
            nextPageNum = pageNum;
            
            
            // Above page 9, the search steps down one Id at a time until it reaches a thumb marked
            // Active. For example, pageNum 12 with Id 11 inactive and Id 10 active gives back 10.
            // Starting from 10, the first Id checked is 9.
            if (backPageNum > 9)
            {
                int loop = 1;
                // The loop variable never changes, so the loop ends only through the break.
                while(loop != 0)
                {
                    backPageNum--;
                    nextThumb = Globals.Predictions.FirstOrDefault(x => x.Id == backPageNum);
                    if (nextThumb.Active)
                    {
                        back = backPageNum;
                        break;
                    }
                }
            }
            else
            {
                // From page 9 down, back is simply the previous number, with no Active check;
                // pageNum 5 gives 4.
                back = (backPageNum - 1);
            }

            // The same search upward: pageNum 12 with Id 13 inactive and Id 14 active gives next
            // 14.
            if (nextPageNum > 9)
            {                
                int loop = 1;
                while (loop != 0)
                {
                    nextPageNum++;
                    nextThumb = Globals.Predictions.FirstOrDefault(x => x.Id == nextPageNum);
                    if (nextThumb.Active)
                    {
                        next = nextPageNum;
                        break;
                    }
                }
                
            }
            else
            {
                // From page 9 down, next is simply the following number; pageNum 5 gives 6, and
                // pageNum 9 gives 10 even if thumb 10 is inactive.
                next = (nextPageNum + 1);
            }

            // The ids are plain integer strings, which is the form NavigateView expects when a
            // button hands them back.
            BackBtnId = back.ToString();
            NextBtnId = next.ToString();
        }

        /// <summary>
        /// Bind User Interface with back button only
        /// </summary>
        /// <param name="pageNum">Page number that user wants to navigate </param>
        private void BindUINext(int pageNum)
        {
            // Used on the last active page: only Back is shown, and it is centred because it
            // stands alone.
            BackBtnVisible = true;
            NextBtnVisible = false;
            BackHozLayout = LayoutOptions.CenterAndExpand;
            backPageNum = pageNum;
            // The same downward search as in BindUI; above page 9 it skips inactive thumbs, and
            // from 9 down it steps back one.
            if (backPageNum > 9)
            {
                int loop = 1;
                while (loop != 0)
                {
                    backPageNum--;
                    nextThumb = Globals.Predictions.FirstOrDefault(x => x.Id == backPageNum);
                    if (nextThumb.Active)
                    {
                        back = backPageNum;
                        break;
                    }
                }
            }
            else
            {
                back = (backPageNum - 1);
            }
            // NextBtnId is left unchanged here, but the Next button is hidden.
            BackBtnId = back.ToString();
        }

        /// <summary>
        /// Maps a button id to its page enum. An id outside "1" to "18" matches no case and changes
        /// nothing.
        /// </summary>
        public void NavigateView(string id)
        {
            switch (id)
            {
                case "1":
                    Navigate(Navigator.PredictionPages.BirthDetails, id);
                    break;

                case "2":
                    Navigate(Navigator.PredictionPages.AstrologyBasic, id);
                    break;

                case "3":
                    // In this mapping "3" is LagnaKundali and "4" is PlanetaryPositions, so the
                    // order of ids is set here and not by the order of the cases in SelectView.
                    Navigate(Navigator.PredictionPages.LagnaKundali, id);
                    break;

                case "4":
                    Navigate(Navigator.PredictionPages.PlanetaryPositions, id);
                    break;

                case "5":
                    Navigate(Navigator.PredictionPages.AuspiciousGemstones, id);
                    break;
                case "6":
                    Navigate(Navigator.PredictionPages.EffectivenessOfGemstones, id);
                    break;
                case "7":
                    Navigate(Navigator.PredictionPages.GemstoneForLuck, id);
                    break;
                case "8":
                    Navigate(Navigator.PredictionPages.GemstoneForMentalPeace, id);
                    break;
                case "9":
                    Navigate(Navigator.PredictionPages.GemstoneForHealth, id);
                    break;
                case "10":
                    Navigate(Navigator.PredictionPages.GemstoneForFamilyWelfare, id);
                    break;
                case "11":
                    Navigate(Navigator.PredictionPages.GemstoneForIncome, id);
                    break;
                case "12":
                    Navigate(Navigator.PredictionPages.GemstoneForChildren, id);
                    break;
                case "13":
                    Navigate(Navigator.PredictionPages.GemsForLuck, id);
                    break;
                case "14":
                    Navigate(Navigator.PredictionPages.GemsForMentalPeace, id);
                    break;
                case "15":
                    Navigate(Navigator.PredictionPages.GemsForBody, id);
                    break;
                case "16":
                    Navigate(Navigator.PredictionPages.GemsForFamily, id);
                    break;

                case "17":
                    Navigate(Navigator.PredictionPages.GemsForIncome, id);
                    break;
                case "18":
                    Navigate(Navigator.PredictionPages.GemsForChild, id);
                    break;
            }
        }

        private void Navigate(Navigator.PredictionPages predictionPages, string pageNum)
        {
            // Convert.ToInt32 throws on text that is not numeric. It is only reached with the
            // numeric ids matched in NavigateView.
            SelectView(predictionPages, System.Convert.ToInt32(pageNum));
        }
        #endregion

        #region Public_Properties
        public string UserName
        {
            get { return _userName; }
            // There is no equality check, so every set raises the notification, even when the
            // value is unchanged.
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
            }
        }
        public string NavHead
        {
            get => _navHead;
            set
            {
                _navHead = value;
                OnPropertyChanged("NavHead");
            }
        }
        /// <summary>
        /// SelectView and the two sub-heading helpers write this, and the last write within one
        /// SelectView call is the one that stays.
        /// </summary>
        public string SubHead
        {
            get => _subHead;
            set
            {
                _subHead = value;
                OnPropertyChanged("SubHead");
            }
        }

        public bool BackBtnVisible
        {
            get => _backBtnVisible;
            set
            {
                _backBtnVisible = value;
                OnPropertyChanged("BackBtnVisible");
            }
        }
        public bool NextBtnVisible
        {
            get => _nextBtnVisible;
            set
            {
                _nextBtnVisible = value;
                OnPropertyChanged("NextBtnVisible");
            }
        }
        /// <summary>
        /// Holds the page number as a string; a button press passes it back to NextCommand as its
        /// id.
        /// </summary>
        public string NextBtnId
        {
            get => _nextBtnId;
            set
            {
                _nextBtnId = value;
                OnPropertyChanged("NextBtnId");
            }
        }
        public string BackBtnId
        {
            get => _backBtnId;
            set
            {
                _backBtnId = value;
                OnPropertyChanged("BackBtnId");
            }
        }
        public LayoutOptions BackHozLayout
        {
            get => _backHozLayout;
            set
            {
                _backHozLayout = value;
                OnPropertyChanged("BackHozLayout");
            }
        }
        public LayoutOptions NextHozLayout
        {
            get => _nextHozLayout;
            set
            {
                _nextHozLayout = value;
                OnPropertyChanged("NextHozLayout");
            }
        }

        /// <summary>
        /// SelectView replaces View.Content rather than View itself, so switching pages does not
        /// raise the "View" notification.
        /// </summary>
        public ContentView View
        {
            get => _view;
            set
            {
                _view = value;
                OnPropertyChanged("View");
            }
        }
        #endregion
        #region Commands


        /// <summary>
        /// An expression-bodied property, so every read creates a new Command. A null or empty id
        /// is dropped before navigation.
        /// </summary>
        public ICommand BackCommand => new Command<string>((id) =>
        {
            if (!string.IsNullOrEmpty(id))
            {
                Back(id);
            }
        });

        /// <summary>
        /// Back and Next both go through NavigateView; the direction comes only from the id that
        /// BindUI or BindUINext computed.
        /// </summary>
        public void Back(string id)
        {
            NavigateView(id);
        }


        public ICommand NextCommand => new Command<string>((id) =>
        {
            if (!string.IsNullOrEmpty(id))
            {
                Next(id);
            }
        });

        /// <summary>
        /// Same path as Back: the id decides the target page, whichever button sent it.
        /// </summary>
        public void Next(string id)
        {
            NavigateView(id);
        }

        #endregion
    }
}
