using System.Collections.ObjectModel;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// The observable list the selectors show their items in.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
    }
}
