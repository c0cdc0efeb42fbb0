/*
 * Builds one gemstone prediction page as a Xamarin.Forms view, picking its content from the
 * navigation page value passed to the constructor. The constructor takes the current language,
 * gemstone calculator and base astrology factors from Globals, then LoadContent gets the gem for
 * the page's mode and hands it to one of two builders. ShowGemPredictions fills a new
 * PredictionControl with the gem name and a text chosen by ascendant or house. ShowGemDetails
 * fills the shared predictionControl field with headed sections about the gem. Each path ends by
 * assigning a PredictionControl to Content, and all page text comes from Language.GetValue under
 * the Gemstone topic.
 */
using GemstoneExplorer.Classes;
using GemstoneExplorer.Views.Controls;
using HoroCalc202x;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using static GemstoneExplorer.Classes.Language;
using static HoroCalc202x.CalcManager;
using static HoroCalc202x.Gemstone;

namespace GemstoneExplorer.Views.View_Classes
{
	public class GemstonePredictionMantra : ContentView
	{
		/// <summary>
		/// Used by the introduction page and by ShowGemDetails; ShowGemPredictions builds its own
		/// control and leaves this one untouched.
		/// </summary>
		PredictionControl predictionControl = new PredictionControl();

		Language Language;
		Person Person;

		Gemstone Gems;
		/// <summary>
		/// Each holds the gem chosen for one mode and is set only by the switch cases for that
		/// mode. LoadContent runs once per instance, so at most one of them is filled.
		/// </summary>
		Gem Luck;
		Gem Mind;
		Gem Body;
		Gem Child;
		Gem Family;
		Gem Income;

		CalculationMode CalcMode;
		BasicAstroFactors BaseAstro;

		/// <summary>
		/// Language, Gems and BaseAstro must be set before LoadContent runs, because LoadContent
		/// and both builders read them; with null fields the first call on them would throw and be
		/// swallowed by LoadContent's catch.
		/// </summary>
		public GemstonePredictionMantra(Classes.Navigator.PredictionPages predictionPages)
		{
			Language = Globals.CurrentLanguage;

			Gems = Globals.CalcObjects.Gemstone;
			Person = Globals.CalcObjects.CurrPerson;

			BaseAstro = Globals.CalcObjects.BaseAst;

			CalcMode = CalculationMode.Western;

			LoadContent(predictionPages);
		}

		/// <summary>
		/// Maps one PredictionPages value to page content; a value with no case leaves Content
		/// unset. Any exception, including one thrown inside either builder, is reported through
		/// Crashes.TrackError and then swallowed, so the view can stay empty or partly built.
		/// </summary>
		private void LoadContent(Classes.Navigator.PredictionPages predictionPage)
		{
			try
			{
				//Create the labels
				Label lblIntro = new Label() { StyleClass = new[] { "predictionDataLabel" } };
			
				// The ascendant's sign as its enum number. It is computed before the switch for
				// every page and later picks an "Asc"-prefixed group in ShowGemPredictions; a sign
				// value of 5, for example, gives "Asc5".
				var ascSign = (int)BaseAstro.GetPlanetSign(PlanetEnu.Ascendant);

				StringBuilder query = new StringBuilder();
				string imageName;
			
				// Maps a gem to the modes it serves. It starts empty on every call and each Gems*
				// case adds one entry, so the loops below run once with a one-item mode list.
				Dictionary<Gem, List<Mode>> UsedGems = new Dictionary<Gem, List<Mode>>();
	
			
				switch (predictionPage)
				{
					// Introduction page: no gem is calculated, and AppendLine leaves the text
					// ending in a line break.
					case Classes.Navigator.PredictionPages.EffectivenessOfGemstones:
						predictionControl.Image = "GraphicEffective";
						predictionControl.TitleText = Language.GetValue(AstroTopic.Gemstone, "Gen", "IntroHead");
						query.AppendLine(Language.GetValue(AstroTopic.Gemstone, "Gen", "Introduction"));
						lblIntro.Text = query.ToString();
						predictionControl.View = lblIntro;
					
						Content = predictionControl;
						break;
					// GemstoneFor* pages show a short verdict for one mode through
					// ShowGemPredictions, which assigns Content itself.
					case Classes.Navigator.PredictionPages.GemstoneForLuck:
						imageName = "GraphicLuck";
						Luck = Gems.GetGemstone(Mode.Luck, true);
						ShowGemPredictions(ascSign, Mode.Luck, Luck, imageName);
						break;
					case Classes.Navigator.PredictionPages.GemstoneForMentalPeace:
						imageName = "GraphicMental";
						Mind = Gems.GetGemstone(Mode.Mind, true);
						ShowGemPredictions(ascSign, Mode.Mind, Mind, imageName);
						break;
					case Classes.Navigator.PredictionPages.GemstoneForHealth:
						imageName = "GraphicHealth";
						Body = Gems.GetGemstone(Mode.Health, true);
						ShowGemPredictions(ascSign, Mode.Health, Body, imageName);
						break;
					case Classes.Navigator.PredictionPages.GemstoneForFamilyWelfare:
						imageName = "GraphicWelfare";
						Family = Gems.GetGemstone(Mode.FammlyWelfare, true);
						ShowGemPredictions(ascSign, Mode.FammlyWelfare, Family, imageName);
						break;
					case Classes.Navigator.PredictionPages.GemstoneForIncome:
						imageName = "GraphicIncome";
						Income = Gems.GetGemstone(Mode.Income, true);
						ShowGemPredictions(ascSign, Mode.Income, Income, imageName);
						break;
					case Classes.Navigator.PredictionPages.GemstoneForChildren:
						imageName = "GraphicChildren";
						Child = Gems.GetGemstone(Mode.Child, true);
						ShowGemPredictions(ascSign, Mode.Child, Child, imageName);
						break;
					// GemsFor* pages show the full gem description through ShowGemDetails. The
					// image name is fixed per page here and does not depend on which gem
					// GetGemstone returns.
					case Classes.Navigator.PredictionPages.GemsForLuck:
						imageName = "GraphicDiamond";
						Luck = Gems.GetGemstone(Mode.Luck, true);
						// A gem that is already a key gets the mode added to its list; calling Add
						// again would throw on the duplicate key.
						if (!UsedGems.Keys.Contains(Luck))
						{
							UsedGems.Add(Luck, new List<Mode> { Mode.Luck });
						}
						else
						{
							UsedGems[Luck].Add(Mode.Luck);
						}

						foreach (var Gemstone in UsedGems.Keys)
						{
							ShowGemDetails(Gemstone, UsedGems[Gemstone], imageName);
						}
						break;
					case Classes.Navigator.PredictionPages.GemsForMentalPeace:
						imageName = "GraphicEmerald";
						Mind = Gems.GetGemstone(Mode.Mind, true);
						if (!UsedGems.Keys.Contains(Mind))
						{
							UsedGems.Add(Mind, new List<Mode> { Mode.Mind });
						}
						else
						{
							UsedGems[Mind].Add(Mode.Mind);
						}

						foreach (var Gemstone in UsedGems.Keys)
						{
							ShowGemDetails(Gemstone, UsedGems[Gemstone], imageName);
						}
						break;
					case Classes.Navigator.PredictionPages.GemsForBody:
						// The body page uses the same graphic as the mental peace page.
						imageName = "GraphicEmerald";
						Body = Gems.GetGemstone(Mode.Health, true);
						if (!UsedGems.Keys.Contains(Body))
						{
							UsedGems.Add(Body, new List<Mode> { Mode.Health });
						}
						else
						{
							UsedGems[Body].Add(Mode.Health);
						}
						foreach (var Gemstone in UsedGems.Keys)
						{
							ShowGemDetails(Gemstone, UsedGems[Gemstone], imageName);
						}
						break;
					case Classes.Navigator.PredictionPages.GemsForFamily:
						imageName = "GraphicYellow";
						Family = Gems.GetGemstone(Mode.FammlyWelfare, true);
						if (!UsedGems.Keys.Contains(Family))
						{
							UsedGems.Add(Family, new List<Mode> { Mode.FammlyWelfare });
						}
						else
						{
							UsedGems[Family].Add(Mode.FammlyWelfare);
						}
						foreach (var Gemstone in UsedGems.Keys)
						{
							ShowGemDetails(Gemstone, UsedGems[Gemstone], imageName);
						}
						break;
					case Classes.Navigator.PredictionPages.GemsForIncome:
						imageName = "GraphicHassonite";
						Income = Gems.GetGemstone(Mode.Income, true);
						if (!UsedGems.Keys.Contains(Income))
						{
							UsedGems.Add(Income, new List<Mode> { Mode.Income });
						}
						else
						{
							UsedGems[Income].Add(Mode.Income);
						}
						foreach (var Gemstone in UsedGems.Keys)
						{
							ShowGemDetails(Gemstone, UsedGems[Gemstone], imageName);
						}
						break;
					case Classes.Navigator.PredictionPages.GemsForChild:
						imageName = "GraphicEye";
						Child = Gems.GetGemstone(Mode.Child, true);
						if (!UsedGems.Keys.Contains(Child))
						{
							UsedGems.Add(Child, new List<Mode> { Mode.Child });
						}
						else
						{
							UsedGems[Child].Add(Mode.Child);
						}
						foreach (var Gemstone in UsedGems.Keys)
						{ 
							ShowGemDetails(Gemstone, UsedGems[Gemstone], imageName);
						}
						break;
				}
				

			}
			catch (Exception e)
			{
				Crashes.TrackError(e);
			}
			
		}

		/// <summary>
		/// Fills the shared predictionControl with a title, an "effect on" line and eight headed
		/// sections for one gem, passing each label to View in turn. Headings come from the "Gen"
		/// group; each body comes from the group named after the gem (effectValue) under the same
		/// key as its heading, for example ("Gen", "Weight") then (gem name, "Weight").
		/// </summary>
		void ShowGemDetails(Gem gem, List<Mode> mode, string gemsimg)
		{

			//Create the labels
			//<!--Title-->
			Label lblEffect = new Label() { StyleClass = new[] { "predictionDataLabel" } };

			//<!--Introduction-->
			Label lblIntro = new Label() { StyleClass = new[] { "predictionDataLabel" } };
			Label lblIntroText = new Label() { StyleClass = new[] { "predictionDataLabel" } };

			//<!--Qualities-->
			Label lblQuality = new Label() { StyleClass = new[] { "predictionDataLabel" } };
			Label lblQualityText = new Label() { StyleClass = new[] { "predictionDataLabel" } };

			//<!--Effectiveness-->
			Label lblEffectveness = new Label() { StyleClass = new[] { "predictionDataLabel" } };
			Label lblEffectvenessText = new Label() { StyleClass = new[] { "predictionDataLabel" } };

			//<!--Important Subgemstones-->
			Label lblSubsgems = new Label() { StyleClass = new[] { "predictionDataLabel" } };
			Label lblSubsgemsTxt = new Label() { StyleClass = new[] { "predictionDataLabel" } };

			//<!--Weight to be Worn-->
			Label lblWeigh = new Label() { StyleClass = new[] { "predictionDataLabel" } };
			Label lblWeighText = new Label() { StyleClass = new[] { "predictionDataLabel" } };

			//<!--Finger to be worn-->
			Label lblFing = new Label() { StyleClass = new[] { "predictionDataLabel" } };
			Label lblFingText = new Label() { StyleClass = new[] { "predictionDataLabel" } };

			//<!--Method to be Worn-->
			Label lblMethod = new Label() { StyleClass = new[] { "predictionDataLabel" } };
			Label lblMethodText = new Label() { StyleClass = new[] { "predictionDataLabel" } };

			//<!--Attention-->
			Label lblAttention = new Label() { StyleClass = new[] { "predictionDataLabel" } };
			Label lblAttentionText = new Label() { StyleClass = new[] { "predictionDataLabel" } };


			//<!--Title-->
			string effectValue = gem.ToString();
			// The title is the gem's localized name, looked up by its enum name in the "Gemstone"
			// group.
			predictionControl.TitleText = Language.GetValue(AstroTopic.Gemstone, "Gemstone", gem.ToString());
			predictionControl.Image = gemsimg;

			// Punctuation comes from GetSymbol rather than literals. For modes [Luck, Income] the
			// line reads: EffectOn text, the ":" symbol, then " Luck text." and " Income text.",
			// each mode closed by the "." symbol.
			lblEffect.Text = Language.GetValue(AstroTopic.Gemstone, "Gen", "EffectOn") + " " + Language.GetSymbol(":");
			foreach (var m in mode)
			{
				lblEffect.Text += " " + Language.GetValue(AstroTopic.Gemstone, "Gen", m.ToString()) + Language.GetSymbol(".");
			}
			lblEffect.FontAttributes = FontAttributes.Bold;
			predictionControl.View = lblEffect;

			//<!--Introduction-->
			lblIntro.Text = Language.GetValue(AstroTopic.Gemstone, "Gen", "Intro");
			// Headings are bold blue and bodies plain dark blue. Each body except the last,
			// Precautions, ends with "\n" to leave a gap before the next heading.
			lblIntro.FontAttributes = FontAttributes.Bold;
			lblIntro.TextColor = Color.Blue;
			predictionControl.View = lblIntro;

			lblIntroText.FontAttributes = FontAttributes.None;
			lblIntroText.TextColor = Color.FromHex("#0e206d");
			lblIntroText.Text = Language.GetValue(AstroTopic.Gemstone, effectValue, "Intro") + "\n";
			predictionControl.View = lblIntroText;

			//<!--Qualities-->
			lblQuality.Text = Language.GetValue(AstroTopic.Gemstone, "Gen", "Qualities");
			lblQuality.FontAttributes = FontAttributes.Bold;
			lblQuality.TextColor = Color.Blue;
			predictionControl.View = lblQuality;

			lblQualityText.FontAttributes = FontAttributes.None;
			lblQualityText.TextColor = Color.FromHex("#0e206d");
			lblQualityText.Text = Language.GetValue(AstroTopic.Gemstone, effectValue, "Qualities") + "\n";
			predictionControl.View = lblQualityText;

			//<!--Effectiveness-->
			lblEffectveness.Text = Language.GetValue(AstroTopic.Gemstone, "Gen", "Effectiveness");
			lblEffectveness.FontAttributes = FontAttributes.Bold;
			lblEffectveness.TextColor = Color.Blue;
			predictionControl.View = lblEffectveness;

			lblEffectvenessText.FontAttributes = FontAttributes.None;
			lblEffectvenessText.TextColor = Color.FromHex("#0e206d");
			lblEffectvenessText.Text = Language.GetValue(AstroTopic.Gemstone, effectValue, "Effectiveness") + "\n";
			predictionControl.View = lblEffectvenessText;

			//<!--Important Subgemstones-->
			lblSubsgems.Text = Language.GetValue(AstroTopic.Gemstone, "Gen", "Subgems");
			lblSubsgems.FontAttributes = FontAttributes.Bold;
			lblSubsgems.TextColor = Color.Blue;
			predictionControl.View = lblSubsgems;

			lblSubsgemsTxt.FontAttributes = FontAttributes.None;
			lblSubsgemsTxt.TextColor = Color.FromHex("#0e206d");
			lblSubsgemsTxt.Text = Language.GetValue(AstroTopic.Gemstone, effectValue, "Subgems") + "\n";
			predictionControl.View = lblSubsgemsTxt;

			//<!--Weight to be Worn-->
			lblWeigh.Text = Language.GetValue(AstroTopic.Gemstone, "Gen", "Weight");
			lblWeigh.FontAttributes = FontAttributes.Bold;
			lblWeigh.TextColor = Color.Blue;
			predictionControl.View = lblWeigh;

			lblWeighText.FontAttributes = FontAttributes.None;
			lblWeighText.TextColor = Color.FromHex("#0e206d");
			lblWeighText.Text = Language.GetValue(AstroTopic.Gemstone, effectValue, "Weight") + "\n";
			predictionControl.View = lblWeighText;

			//<!--Finger to be worn-->
			lblFing.Text = Language.GetValue(AstroTopic.Gemstone, "Gen", "Finger");
			lblFing.FontAttributes = FontAttributes.Bold;
			lblFing.TextColor = Color.Blue;
			predictionControl.View = lblFing;

			lblFingText.FontAttributes = FontAttributes.None;
			lblFingText.TextColor = Color.FromHex("#0e206d");
			lblFingText.Text = Language.GetValue(AstroTopic.Gemstone, effectValue, "Finger") + "\n";
			predictionControl.View = lblFingText;

			//<!--Method to be Worn-->
			lblMethod.Text = Language.GetValue(AstroTopic.Gemstone, "Gen", "Method");
			lblMethod.FontAttributes = FontAttributes.Bold;
			lblMethod.TextColor = Color.Blue;
			predictionControl.View = lblMethod;

			lblMethodText.FontAttributes = FontAttributes.None;
			lblMethodText.TextColor = Color.FromHex("#0e206d");
			lblMethodText.Text = Language.GetValue(AstroTopic.Gemstone, effectValue, "Method") + "\n";
			predictionControl.View = lblMethodText;

			//<!--Attention-->
			lblAttention.Text = Language.GetValue(AstroTopic.Gemstone, "Gen", "Precautions");
			lblAttention.FontAttributes = FontAttributes.Bold;
			lblAttention.TextColor = Color.Blue;
			predictionControl.View = lblAttention;

			lblAttentionText.FontAttributes = FontAttributes.None;
			lblAttentionText.TextColor = Color.FromHex("#0e206d");
			lblAttentionText.Text = Language.GetValue(AstroTopic.Gemstone, effectValue, "Precautions");
			predictionControl.View = lblAttentionText;
			
			// Assigned only after every label has been passed to View.
			Content = predictionControl;

		}

		/// <summary>
		/// Public builder for a one-mode verdict: title from the mode's name, a bold "Gem : name"
		/// line, then one text chosen by gem type. Its local PredictionControl hides the field of
		/// the same name, so the shared control is not changed.
		/// </summary>
		public void ShowGemPredictions(int ascSign, Mode mode, HoroCalc202x.Gemstone.Gem gem, string gemsimg)
		{
			PredictionControl predictionControl = new PredictionControl();
			Label lblGem = new Label() { StyleClass = new[] { "predictionDataLabel" } };
			Label lblWeighFing = new Label() { StyleClass = new[] { "predictionDataLabel" } };

			predictionControl.Image = gemsimg;
			predictionControl.TitleText = Language.GetValue(AstroTopic.Gemstone, "Gen", mode.ToString());
			// Reads as the localized "Gem" label, the ":" symbol, then the gem's localized name,
			// joined by single spaces.
			lblGem.Text = Language.GetValue(AstroTopic.Gemstone, "Gen", "Gem") + " " + Language.GetSymbol(":") + " " + Language.GetValue(AstroTopic.Gemstone, "Gemstone", gem.ToString());
			lblGem.FontAttributes = FontAttributes.Bold;
			predictionControl.View = lblGem;

			lblWeighFing.FontAttributes = FontAttributes.None;

			// Ordinary gems look up the ascendant group with the mode as key; for example, ascSign
			// 3 with Mode.Mind reads ("Asc3", "Mind"). The three branches between them cover every
			// gem, so the label always gets a text.
			if (gem != Gem.Rahu && gem != Gem.Ketu)
			{
				lblWeighFing.Text = Language.GetValue(AstroTopic.Gemstone, "Asc" + ascSign.ToString(), mode.ToString());
			}
			else if (gem == Gem.Rahu)
			{
				// Rahu and Ketu instead depend on the house that BaseAstro gives for that node;
				// with Rahu in house 7 the lookup is ("Rahu", "House7").
				lblWeighFing.Text = Language.GetValue(AstroTopic.Gemstone, "Rahu", "House" + ((int)BaseAstro.GetPlanetHouse(PlanetEnu.Rahu)).ToString());
			}
			else if (gem == Gem.Ketu)
			{
				lblWeighFing.Text = Language.GetValue(AstroTopic.Gemstone, "Ketu", "House" + ((int)BaseAstro.GetPlanetHouse(PlanetEnu.Ketu)).ToString());
			}


			predictionControl.View = lblWeighFing;
			// Replaces whatever Content this view had before.
			Content = predictionControl;
		}

	} //end class
}
