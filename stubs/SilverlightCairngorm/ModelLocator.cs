// Replacement for the SilverlightCairngorm library's ModelLocator, the base of the app's models.
using System.ComponentModel;

namespace SilverlightCairngorm.Model
{
    public abstract class ModelLocator : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
