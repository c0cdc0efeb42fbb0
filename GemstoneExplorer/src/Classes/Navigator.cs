namespace GemstoneExplorer.Classes
{
    public static class Navigator
    {
        /// <summary>Screens the menu opens in MainPage.</summary>
        public enum SidebarPages { AppSetting, ChooseLanguage }

        /// <summary>The horoscope's pages, in the order of their ids 1 to 18 (1 BirthDetails ... 18 GemsForChild).</summary>
        public enum PredictionPages
        {
            /// <summary>
            /// The values are page ids. HomePageModel numbers its tiles 6 to 18 in this order, so
            /// inserting or moving a member breaks the match.
            /// </summary>
            BirthDetails = 1, AstrologyBasic, LagnaKundali, PlanetaryPositions, AuspiciousGemstones, EffectivenessOfGemstones,
            GemstoneForLuck, GemstoneForMentalPeace, GemstoneForHealth, GemstoneForFamilyWelfare, GemstoneForIncome, GemstoneForChildren,
            GemsForLuck, GemsForMentalPeace, GemsForBody, GemsForFamily, GemsForIncome, GemsForChild
        }
    }
}
