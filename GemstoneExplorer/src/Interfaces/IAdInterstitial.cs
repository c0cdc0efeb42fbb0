/*
 * Contract for platform code that shows an interstitial advertisement.
 */
namespace GemstoneExplorer.Interfaces
{
    public interface IAdInterstitial
    {
        void ShowAd();
    }
}
