/*
 * Builds a gemstone summary screen entirely in code and then fills it from the current chart. The
 * constructor first creates every control and keeps the ones that need text in fields, and only
 * then calls LoadData, which reads the computed gemstone object and localized strings into those
 * fields. Six tappable cards each pair a life area with its gem. Fill records which prediction
 * page each card opens, and FrameClick finds that record by walking from the tapped frame back to
 * the card's heading label. When there is no gemstone data, a no-data panel is shown instead of
 * the cards.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using HoroCalc202x;
using GemstoneExplorer.Models;
using GemstoneExplorer.Classes;

namespace GemstoneExplorer.Views.Screen {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AuspiciousGemstones : ContentView
	{
		/// <summary>
		/// These control fields stay null until InitializeComponent and CreateTitleView assign
		/// them, so nothing may write to them before the constructor's first call returns.
		/// </summary>
		private Label NavHead;
		private Label SubHead;
		private Label UserName;
		private Grid MainGrid;
		private Label C2Head;
		private Label MYogaPresent;
		private Label LuckHead;
		private Label LuckValue;
		private Label HealthHead;
		private Label HealthValue;
		private Label MentalHead;
		private Label MentalValue;
		private Label ChildHead;
		private Label ChildValue;
		private Label IncomeHead;
		private Label IncomeValue;
		private Label FamilyHead;
		private Label FamilyValue;
		private Label ManglikDesc;
		private Grid NoDataGrid;

		public AuspiciousGemstones ()
		{
			// Must run before LoadData, because LoadData sets text on the labels this call
			// creates.
			InitializeComponent ();
			LoadData ();
		}

		/// <summary>
		/// Keyed by the heading Label instance of each card. Fill adds the entries and FrameClick
		/// looks them up, so the key must be the exact label that CreateCard places first in the
		/// card's text stack.
		/// </summary>
		readonly System.Collections.Generic.Dictionary<Label, (Navigator.PredictionPages Page, int Id)> gemPages =
			new System.Collections.Generic.Dictionary<Label, (Navigator.PredictionPages, int)> ();

		/// <summary>Each card: a life area and the gem for it in this chart.</summary>
		private void LoadData ()
		{
			var p1 = Globals.InterfaceLangModel.Horoscope.P1;
			NavHead.Text = p1.GemstoneExplorer;
			SubHead.Text = p1.AuspiciousGemstones;
			UserName.Text = Globals.CurrentUserInfo?.Name;
			C2Head.Text = p1.AuspiciousGemstones;
			var gems = Globals.CalcObjects.Gemstone;
			// MainGrid and NoDataGrid share row 0 of the root grid, so these two lines make
			// exactly one of them visible.
			MainGrid.IsVisible = gems != null;
			NoDataGrid.IsVisible = gems == null;
			// On this early return no card is filled and gemPages stays empty. This is also the
			// only case where MainGrid, which holds the cards, is hidden.
			if (gems == null)
				return;
			// The text is the localized "Lagna" word, a localized colon and the sign name. The
			// sign is looked up by the integer value of LagnaNum as a string, so a value of 5
			// becomes the key "5".
			MYogaPresent.Text = Language.GetGen ("GEN", "Lagna") + " " + Language.GetSymbol (":") + " "
				+ Language.GetGen ("Rashi", ((int)Globals.CalcObjects.BaseAst.LagnaNum).ToString ());
			ManglikDesc.Text = Language.GetValue (Language.AstroTopic.Gemstone, "Gen", "Introduction");
			// Each call ties one head/value label pair to a gemstone mode and to the page and id
			// that are passed unchanged to Predictions on tap.
			Fill (LuckHead, LuckValue, Gemstone.Mode.Luck, Navigator.PredictionPages.GemsForLuck, 13);
			Fill (MentalHead, MentalValue, Gemstone.Mode.Mind, Navigator.PredictionPages.GemsForMentalPeace, 14);
			Fill (HealthHead, HealthValue, Gemstone.Mode.Body, Navigator.PredictionPages.GemsForBody, 15);
			Fill (FamilyHead, FamilyValue, Gemstone.Mode.Family, Navigator.PredictionPages.GemsForFamily, 16);
			Fill (IncomeHead, IncomeValue, Gemstone.Mode.Income, Navigator.PredictionPages.GemsForIncome, 17);
			Fill (ChildHead, ChildValue, Gemstone.Mode.Child, Navigator.PredictionPages.GemsForChild, 18);
		}

		private void Fill (Label head, Label value, Gemstone.Mode mode, Navigator.PredictionPages page, int id)
		{
			// The mode's enum name is the lookup key, so Gemstone.Mode.Luck reads the "Luck" entry
			// under "Gen".
			head.Text = Language.GetValue (Language.AstroTopic.Gemstone, "Gen", mode.ToString ());
			// Relies on Gemstone being non-null, which LoadData has already checked. The returned
			// gem's ToString result becomes the key under "Gemstone".
			value.Text = Language.GetValue (Language.AstroTopic.Gemstone, "Gemstone", Globals.CalcObjects.Gemstone.GetGemstone (mode, true).ToString ());
			// The indexer overwrites an existing entry, so filling the same heading twice keeps
			// only the last page and id.
			gemPages[head] = (page, id);
		}

		/// <summary>A card opens the page of its gem.</summary>
		private void FrameClick (object sender, System.EventArgs e)
		{
			// The cast chain mirrors CreateCard. The frame's content is its grid, Children[1] is
			// the text stack because the picture is added first, and that stack's Children[0] is
			// the heading label. Reordering the adds in CreateCard breaks these casts or the
			// lookup.
			var text = (StackLayout)((Grid)((Frame)sender).Content).Children[1];
			var (page, id) = gemPages[(Label)text.Children[0]];
			// Opens a new Predictions page with the page and id that Fill stored for this card,
			// with animation enabled.
			Navigation.PushAsync (new Pages.Predictions (page, id), true);
		}

		private void InitializeComponent ()
		{
			// StackCard and BoxCard live in this view's own resources. Resources is assigned
			// before any GetStyle call, so these two keys resolve locally while every other style
			// key falls through to the application.
			var stackCard = new Style (typeof (StackLayout));
			stackCard.Setters.Add (new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Vertical });
			stackCard.Setters.Add (new Setter { Property = Layout.PaddingProperty, Value = new Thickness (20, 0, 20, 0) });
			stackCard.Setters.Add (new Setter { Property = StackLayout.SpacingProperty, Value = 0d });

			var boxCard = new Style (typeof (BoxView));
			boxCard.Setters.Add (new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex ("#4987ff") });
			boxCard.Setters.Add (new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d });
			boxCard.Setters.Add (new Setter { Property = View.MarginProperty, Value = new Thickness (0, 0, 0, 0) });

			var resources = new ResourceDictionary ();
			resources.Add ("StackCard", stackCard);
			resources.Add ("BoxCard", boxCard);
			Resources = resources;
			BackgroundColor = Color.WhiteSmoke;

			// Runs after Resources is set, because CreateTitleView also resolves styles through
			// GetStyle.
			NavigationPage.SetTitleView (this, CreateTitleView ());

			C2Head = new Label { Style = GetStyle ("pageHeading"), HorizontalOptions = LayoutOptions.Center };
			var heading = new StackLayout { Spacing = 0, Padding = new Thickness (0, 20, 0, 0) };
			Grid.SetRow (heading, 0);
			heading.Children.Add (C2Head);

			MYogaPresent = new Label { Style = GetStyle ("Title"), HorizontalTextAlignment = TextAlignment.Center };
			var yogaGrid = new Grid { Margin = new Thickness (0, 5) };
			yogaGrid.Children.Add (MYogaPresent);

			// The Luck labels use Fill for vertical placement, while the other five cards use
			// Center.
			LuckHead = CreateCardLabel ("SubTitle", LayoutOptions.Fill);
			LuckValue = CreateCardLabel ("Title", LayoutOptions.Fill);
			HealthHead = CreateCardLabel ("SubTitle", LayoutOptions.Center);
			HealthValue = CreateCardLabel ("Title", LayoutOptions.Center);
			MentalHead = CreateCardLabel ("SubTitle", LayoutOptions.Center);
			MentalValue = CreateCardLabel ("Title", LayoutOptions.Center);
			ChildHead = CreateCardLabel ("SubTitle", LayoutOptions.Center);
			ChildValue = CreateCardLabel ("Title", LayoutOptions.Center);
			IncomeHead = CreateCardLabel ("SubTitle", LayoutOptions.Center);
			IncomeValue = CreateCardLabel ("Title", LayoutOptions.Center);
			FamilyHead = CreateCardLabel ("SubTitle", LayoutOptions.Center);
			FamilyValue = CreateCardLabel ("Title", LayoutOptions.Center);

			var cards = new StackLayout { Style = GetStyle ("StackCard") };
			cards.Children.Add (new BoxView { Style = GetStyle ("BoxCard") });
			cards.Children.Add (yogaGrid);
			cards.Children.Add (new BoxView { Style = GetStyle ("BoxCard") });
			// Three rows of two cards each. The left card goes in column 0 with ClassId "3" and
			// the right one in column 1 with ClassId "4". Only the first row has 20 units above
			// it, and only the last has 20 below.
			cards.Children.Add (CreateCardRow (new Thickness (0, 20, 0, 0),
				CreateCard ("3", 0, "GraphicHassoniteLuck", LuckHead, LuckValue),
				CreateCard ("4", 1, "GraphicYellowSap", HealthHead, HealthValue)));
			cards.Children.Add (CreateCardRow (new Thickness (0, 10, 0, 0),
				CreateCard ("3", 0, "GraphicYellowMental", MentalHead, MentalValue),
				CreateCard ("4", 1, "GraphicPearl", ChildHead, ChildValue)));
			cards.Children.Add (CreateCardRow (new Thickness (0, 10, 0, 20),
				CreateCard ("3", 0, "GraphicBlue", IncomeHead, IncomeValue),
				CreateCard ("4", 1, "GraphicEmeFamily", FamilyHead, FamilyValue)));
			cards.Children.Add (new BoxView { Style = GetStyle ("BoxCard") });

			ManglikDesc = new Label { Style = GetStyle ("SubTitle"), FontSize = 16, HorizontalTextAlignment = TextAlignment.Start };
			var descriptionGrid = new Grid { Padding = new Thickness (0, 10) };
			descriptionGrid.Children.Add (ManglikDesc);
			cards.Children.Add (descriptionGrid);

			var scrollContent = new StackLayout { Spacing = 0, Margin = new Thickness (0, 10) };
			Grid.SetRow (scrollContent, 1);
			scrollContent.Children.Add (cards);

			var scroll = new ScrollView { Orientation = ScrollOrientation.Vertical, Content = scrollContent };
			Grid.SetRow (scroll, 1);

			// Row 0 holds the auto-sized heading. Row 1, the only star row, takes all remaining
			// height for the scroll view, so its 11.1 weight has no effect unless another star row
			// is added.
			MainGrid = new Grid ();
			Grid.SetRow (MainGrid, 0);
			MainGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			MainGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (11.1, GridUnitType.Star) });
			MainGrid.Children.Add (heading);
			MainGrid.Children.Add (scroll);

			var noDataStack = new StackLayout { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
			noDataStack.Children.Add (new Label { Style = GetStyle ("Title"), Text = "There is no data" });

			// Starts hidden; LoadData sets the real visibility of both grids.
			NoDataGrid = new Grid { IsVisible = false, Margin = new Thickness (10, 10) };
			Grid.SetRow (NoDataGrid, 0);
			NoDataGrid.Children.Add (noDataStack);

			// Both content grids overlap in the star row 0. The two auto rows hold no children, so
			// they take no height.
			var root = new Grid { RowSpacing = 0 };
			root.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			root.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			root.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			root.Children.Add (MainGrid);
			root.Children.Add (NoDataGrid);

			Content = root;
		}

		/// <summary>
		/// Also assigns NavHead, SubHead and UserName, which LoadData later fills.
		/// </summary>
		private Grid CreateTitleView ()
		{
			NavHead = new Label { Style = GetStyle ("SubTitle"), FontSize = 18, TextColor = Color.WhiteSmoke };
			Grid.SetRow (NavHead, 0);

			var divider = new BoxView { HeightRequest = 1, BackgroundColor = Color.WhiteSmoke };
			Grid.SetRow (divider, 1);

			SubHead = new Label { Style = GetStyle ("SubTitle"), FontSize = 14, TextColor = Color.WhiteSmoke };
			Grid.SetRow (SubHead, 2);

			var headings = new Grid { RowSpacing = 0 };
			Grid.SetColumn (headings, 0);
			// The two star rows split the height left after the auto divider equally between
			// NavHead and SubHead.
			headings.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			headings.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			headings.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			headings.Children.Add (NavHead);
			headings.Children.Add (divider);
			headings.Children.Add (SubHead);

			// Limited to one line and cut at the end. Its text may be null, because LoadData reads
			// the name through a null-conditional.
			UserName = new Label {
				MaxLines = 1,
				LineBreakMode = LineBreakMode.TailTruncation,
				Style = GetStyle ("SubTitle"),
				FontSize = 14,
				TextColor = Color.White
			};

			var user = new StackLayout {
				Spacing = 0,
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn (user, 1);
			user.Children.Add (new Image {
				Source = "User",
				Aspect = Aspect.Fill,
				HorizontalOptions = LayoutOptions.Center,
				HeightRequest = 26,
				WidthRequest = 26
			});
			user.Children.Add (UserName);

			var titleView = new Grid { Padding = new Thickness (0, 0, 5, 0) };
			// The 10:2 star ratio gives the headings 10/12 of the width. For example, 360 units
			// minus the 5 right padding leaves 355, split into about 295.8 for the headings and
			// 59.2 for the user icon and name.
			titleView.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (10, GridUnitType.Star) });
			titleView.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) });
			titleView.Children.Add (headings);
			titleView.Children.Add (user);
			return titleView;
		}

		/// <summary>
		/// Card labels differ only in style key and vertical placement. All of them are 16 points
		/// and centered horizontally.
		/// </summary>
		private Label CreateCardLabel (string styleKey, LayoutOptions verticalOptions)
		{
			return new Label {
				Style = GetStyle (styleKey),
				FontSize = 16,
				VerticalOptions = verticalOptions,
				HorizontalOptions = LayoutOptions.Center
			};
		}

		/// <summary>
		/// Each row has a fixed height of 100 with two equal star columns. Which column a card
		/// lands in comes from the Grid.Column value that CreateCard set.
		/// </summary>
		private Grid CreateCardRow (Thickness margin, Frame left, Frame right)
		{
			var row = new Grid { HeightRequest = 100, ColumnSpacing = 10, Margin = margin };
			row.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			row.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			row.Children.Add (left);
			row.Children.Add (right);
			return row;
		}

		/// <summary>
		/// The picture spans both rows while the text sits in the auto-height row 1, so the text
		/// overlays the lower part of the picture. The child order, picture then text and head then
		/// value, is what FrameClick depends on.
		/// </summary>
		private Frame CreateCard (string classId, int column, string image, Label head, Label value)
		{
			var picture = new Image { Aspect = Aspect.Fill, Source = image };
			Grid.SetRowSpan (picture, 2);

			var text = new StackLayout {
				Orientation = StackOrientation.Vertical,
				Spacing = 0,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness (0, 5, 0, 5)
			};
			Grid.SetRow (text, 1);
			text.Children.Add (head);
			text.Children.Add (value);

			var content = new Grid ();
			content.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			content.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			content.Children.Add (picture);
			content.Children.Add (text);

			var card = new Frame {
				ClassId = classId,
				CornerRadius = 4,
				BorderColor = Color.Gray,
				HasShadow = false,
				Padding = new Thickness (0),
				Content = content
			};
			Grid.SetColumn (card, column);

			var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			tap.Tapped += FrameClick;
			card.GestureRecognizers.Add (tap);
			return card;
		}

		/// <summary>
		/// Looks in this view's resources first and falls back to the application's resources,
		/// casting the result to Style in either case.
		/// </summary>
		private Style GetStyle (string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue (key, out value))
				return (Style)value;
			return (Style)Application.Current.Resources[key];
		}
	}
}
