using System.ComponentModel;

namespace SmartAudio.Core
{
    /// <summary>
    /// A plain property object, such as a setting's flag, that tells its subscribers when one of
    /// its values changes.
    /// </summary>
    public class SimpleProperty : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void SubscribeToPropertyChanges(PropertyChangedEventHandler propertyChanged)
        {
            PropertyChanged += propertyChanged;
        }

        protected void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
