/*
 * Base for view models that raises PropertyChanged so bound views refresh. CallerMemberName
 * supplies the property name when a setter omits it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GemstoneExplorer.ViewModel
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
