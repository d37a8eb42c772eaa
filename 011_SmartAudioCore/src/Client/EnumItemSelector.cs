namespace SmartAudio.Core.Client
{
    #region Using directives.
        using System;
        using System.Collections.Generic;
        using System.Collections.ObjectModel;
        using System.Windows;
        using SmartAudio.Core.Utilities;

        using CxHDAudioAPILib;
    #endregion

    /// <summary>
    /// Enum item selector sample
    /// </summary>
    /// <typeparam name="T">enum type</typeparam>
    /// <typeparam name="T1">parameter type</typeparam>
    public class EnumItemSelector<T, T1> : AudioClient
    {
#region Private Members.
        
        public EnumTypeValue<T, T1> _enumeTypeValue;
        private string _selectedItem;                
        private ObservableCollection<String> _itemsCollection = new ObservableCollection<string>();
        private Dictionary<String, T> _itemsCollectionMap = new Dictionary<string, T>();
#endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="uniqudID">Unique Identifier</param>
        /// <param name="audioFactory">Audio factory</param>
        public EnumItemSelector(string uniqudID, CxHDAudioFactory audioFactory)
            : base(uniqudID, audioFactory)
        {
            _enumeTypeValue = new EnumTypeValue<T, T1>();

            // Add custom items to the map we will be interested in the enum types.
            foreach (string description in EnumTypeValue<T, T1>.DescriptionsList)
            {
                // AddItem uses the description as a dictionary key, so two fields with the same
                // description make this constructor throw.
                AddItem(description, EnumToUIMapper<T>.FromUIDescription(description));
            }

            return;
        }

        #region IItemsSelector Members

        /// <summary>
        /// Add Items to the selector
        /// </summary>
        /// <param name="item">UI Description</param>
        /// <param name="type">associated type</param>
        public virtual void AddItem(string item, T type)
        {
            _itemsCollection.Add(item);
            // Throws on a duplicate item, after the item has already been added to the visible
            // collection.
            _itemsCollectionMap.Add(item, type);
        }

        /// <summary>
        /// Clears all the items
        /// </summary>
        public virtual void Clear()
        {
            _itemsCollection.Clear();
            _itemsCollectionMap.Clear();
        }

        /// <summary>
        /// Get / Set Items collection
        /// </summary>
        public virtual ObservableCollection<string> ItemsCollection
        {
            set { _itemsCollection = value; }
            get { return _itemsCollection; }
        }

        /// <summary>
        /// Get / Set the selected Item
        /// </summary>
        public virtual string SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value;}
        }

        /// <summary>
        /// The setter selects the last key whose value equals the one given. If none match, the
        /// selection is left as it was.
        /// </summary>
        public virtual T SelectedValue
        {
            set
            {  
                if (_itemsCollectionMap.Count == 0)
                {
                    SmartAudioLog.Log("ItemsSelector::SelectedValue[set]", Severity.WARNING, "No Items present in the dictory for <" + typeof(T).Name + "," + typeof(T1).Name + ">");
                }
                // Retrieve the associated type to the selected Item & set that value as the type value.
                foreach (KeyValuePair<string, T> pair in _itemsCollectionMap)
                {            
                    if (pair.Value.Equals(value))
                    {
                        SelectedItem = pair.Key;
                    }
                }
            }
            get
            {
                if (_itemsCollectionMap.Count == 0)
                {
                    SmartAudioLog.Log("ItemsSelector::SelectedValue[get]", Severity.WARNING, "No Items present in the dictory for <" + typeof(T).Name + "," + typeof(T1).Name + ">");
                }
                // Get the value corresponding to the Selected Item
                try
                {
                    // A null or unknown SelectedItem throws inside this lookup; it is logged and
                    // default(T) is returned.
                    return _itemsCollectionMap[SelectedItem];
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("ItemsSelector::SelectedValue[get] Failed with error",Severity.FATALERROR, exception);
                }

                return default(T);
            }
        }
#endregion

    }
}
