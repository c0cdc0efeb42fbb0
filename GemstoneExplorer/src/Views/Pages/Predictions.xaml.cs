/*
 * Xamarin.Forms page that loads its compiled XAML layout and, when given the prediction pages and
 * a page number, logs that number and binds a PredictionsViewModel built from both.
 */
using GemstoneExplorer.Classes;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Predictions : ContentPage
    {
        public Predictions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the layout exists before the
        /// binding context is set.
        /// </summary>
        public Predictions(Navigator.PredictionPages predictionPages, int pageNum):this()
        {
            Logger.WriteLog(this, String.Format("pageNum : {0}", pageNum));
            BindingContext = new ViewModel.Pages_ViewModel.PredictionsViewModel(predictionPages, pageNum);
           
        }
        
    }
      
}
