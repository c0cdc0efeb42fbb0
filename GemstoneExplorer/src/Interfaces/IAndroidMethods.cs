/*
 * Platform hooks that shared code calls to close the app, vibrate or show toasts; toast methods
 * other than ShowToast take no text.
 */
namespace GemstoneExplorer.Interfaces
{
    public interface IAndroidMethods
    {
        void CloseApp();
        void CloseAppWithToast();
        void ShowToastAddFav();
        void ShowToastRemoveFav();
        void ShowToastOnSuccesfulFeedback();
        void AddVibrate();
        void ShowToast(string msg);
        void ShowToastOnSettingsSaved();
        void ShowToastOnIfSelectedDataIsZero();
        void ShowToastOnIfSpecialChar();
    }
}
