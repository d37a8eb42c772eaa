/*
 * Holds an ordered list of T items for binding, a map from items to T1 values, a separate
 * user-item list and one selected item. AddItem(item, value) fills the list and the map together
 * and Clear empties both, while AddItem(item) adds to the list alone, so map lookups can miss list
 * entries. The selection is stored as an item, and SelectedValue is derived from it through the
 * map. Both selection setters raise change notifications for both properties. The methods catch
 * and log exceptions, then either return a default value or throw ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CxHDAudioAPILib;
using SmartAudio.Core.Utilities;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// This is a generic type implementation of the SelectionItems. 
    /// By design, it is MVVM compatible. It implements ObservableList of type T.  T will most likely be a string.
    /// 
    /// It also implements a dictionary of type <T,T1>
    /// 
    /// It support the following. 
    /// 1. Add Item
    /// 2. Clear the Items
    /// 
    /// </summary>
    public class ItemSelector<T, T1> : AudioClient
    {

        #region private members
        /// <summary>
        /// Within this class it is written only by AddUserItem and Clear, and it never gets map
        /// entries.
        /// </summary>
        protected ObservableCollectionEx<T> _itemsUserCollection = new ObservableCollectionEx<T>();

        protected ObservableCollectionEx<T> _itemsCollection = new ObservableCollectionEx<T>();

        /// <summary>
        /// Entries exist only for items added through AddItem(item, value); RemoveItem and Clear
        /// remove them together with the list entries.
        /// </summary>
        private Dictionary<T, T1> _itemsCollectionMap = new Dictionary<T, T1>();

        private T _selectedItem;

        #endregion

        /// <summary>
        /// Relays any PropertyChanged from the item list as a change of ItemsCollection, so
        /// bindings on this object refresh when the list changes. The constructor without a factory
        /// does not subscribe.
        /// </summary>
        public ItemSelector(String uniqudID, CxHDAudioFactory audioFactory)
            : base(uniqudID, audioFactory) 
        { 
            ((System.ComponentModel.INotifyPropertyChanged)this.ItemsCollection).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(propertyChanged_PropertyChanged);
        }

        public ItemSelector(String uniqudID)
            : base(uniqudID) 
        {
        }

        void propertyChanged_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.FirePropertyChanged("ItemsCollection");
        }      

        public virtual void AddUserItem(T item)
        {
            try
            {
                _itemsUserCollection.Add(item);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"ItemsSelector::AddItem(T item)", Severity.FATALERROR, ex);
            }
        }

        public virtual void AddItem(T item)
        {
            try
            {
                _itemsCollection.Add(item);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"ItemsSelector::AddItem(T item)", Severity.FATALERROR, ex);
            }
        }

        /// <summary>
        /// This function will return the name-value pair representative.
        /// </summary>
        public Dictionary<T, T1> NameValuePair
        {
            get
            {
                return _itemsCollectionMap;
            }
        }

        public virtual void AddItem(T item, T1 item1)
        {
            try
            {
                // The list is updated first, so a duplicate key makes Dictionary.Add throw after
                // the item is already in the list. The exception is logged and not rethrown.
                _itemsCollection.Add(item);
                _itemsCollectionMap.Add(item, item1);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"ItemsSelector::AddItem(T item, T1 item1)", Severity.FATALERROR, (item==null?"null":item.ToString()) + " -> " + (item1==null?"null":item1.ToString()), ex);
            }
        }

        public virtual void RemoveItem(T item)
        {
            try
            {
                // An absent item is not an error, because both Remove calls just return false. A
                // null key makes the dictionary throw, and that exception is logged.
                _itemsCollection.Remove(item);
                _itemsCollectionMap.Remove(item);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"ItemsSelector::AddItem(T item, T1 item1)", Severity.FATALERROR, ex);
            }
        }

        public virtual void Clear()
        {
            try
            {
                _itemsCollection.Clear();
                _itemsCollectionMap.Clear();
                // Clear also empties the user list, which no other method here removes from.
                _itemsUserCollection.Clear();
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"ItemsSelector::Clear", Severity.FATALERROR, ex);
            }
        }

        public virtual ObservableCollectionEx<T> ItemsCollection
        {
            get
            {
                return _itemsCollection;
            }
        }

        public virtual ObservableCollectionEx<T> ItemsUserCollection
        {
            get
            {
                return _itemsUserCollection;
            }
        }

        /// <summary>
        /// An index outside 0..Count-1 throws. The exception is logged and a new
        /// ArgumentOutOfRangeException is thrown, so the caller still gets an exception.
        /// </summary>
        public virtual T ItemByIndex(int index)
        {
            try
            {
                return _itemsCollection[index];
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"ItemsSelector::ItemByIndex", Severity.FATALERROR, ex);
            }

            throw new ArgumentOutOfRangeException(); 
        }

        public virtual int IndexOfItem(T item)
        {
            try
            {
                // An item not in the list gives -1. The throw below is reached only if IndexOf
                // itself throws.
                return _itemsCollection.IndexOf(item);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"ItemsSelector::IndexOfItem", Severity.FATALERROR, ex);
            }

            throw new ArgumentOutOfRangeException();
        }

        public bool IndexOutOfRange(int index)
        {
            try
            {
                // Only the upper bound is checked: with Count 3, index 3 gives true and -1 gives
                // false.
                if (index >= _itemsCollection.Count)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"ItemsSelector::IndexOutOfRange", Severity.FATALERROR, ex);
            }

            return true;
        }

        public virtual T1 LookupValueInMap(T key)
        {
            try
            {
                // A missing key is logged and gives default(T1). LookupValueFromKey throws for the
                // same case.
                return _itemsCollectionMap[key];
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"ItemsSelector::LookupValueInMap", Severity.FATALERROR, ex);
            }

            return default(T1);
        }

        public virtual T1 ValueByIndex(int index)
        {
            try
            {
                // Goes from list index to item to map value. A bad index, already logged once by
                // ItemByIndex, and an item added without a value both end here as
                // ArgumentOutOfRangeException.
                return _itemsCollectionMap[ItemByIndex(index)];
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"ItemsSelector::ValueByIndex", Severity.FATALERROR, ex);
            }

            throw new ArgumentOutOfRangeException(); 
        }


        public virtual T1 LookupValueFromKey(T key)
        {
            try
            {
                // Does a linear scan by Equals instead of a dictionary lookup. With no match,
                // including a null key, the loop falls through to ArgumentOutOfRangeException.
                foreach (KeyValuePair<T, T1> item in _itemsCollectionMap)
                {
                    if (item.Key.Equals(key))
                    {
                        return item.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"ItemsSelector::LookupValueFromKey(T key)", Severity.FATALERROR, ex);
            }

            throw new ArgumentOutOfRangeException();
            
        }

        public virtual T LookupKeyFromValue(T1 value)
        {
            try
            {
                // Returns the first key, in dictionary enumeration order, whose value Equals the
                // argument, since several keys can share a value.
                foreach (KeyValuePair<T, T1> item in _itemsCollectionMap)
                {
                    if (item.Value.Equals(value))
                    {
                        return item.Key;
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"ItemsSelector::LookupKeyFromValue(T1 " + value.ToString() + ")", Severity.FATALERROR, ex);
            }
            
            throw new ArgumentOutOfRangeException();
            
        }


        public virtual T SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                _selectedItem = value;
                // Both notifications fire because SelectedValue is computed from SelectedItem
                // through the map.
                FirePropertyChanged("SelectedItem");
                FirePropertyChanged("SelectedValue");
            }
        }

        public virtual T1 SelectedValue
        {
            get
            {
                try
                {
                    if (_itemsCollectionMap.Count == 0)
                        SmartAudioLog.Log(@"ItemsSelector::SelectedValue[get]", Severity.WARNING, "No Items present in the dictionary for <" + typeof(T).Name + "," + typeof(T1).Name + ">");

                    // A null SelectedItem (ArgumentNullException) or an item with no map entry
                    // (KeyNotFoundException) is logged and gives default(T1).
                    return _itemsCollectionMap[SelectedItem];
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log(@"ItemsSelector::SelectedValue[get]", Severity.FATALERROR, ex);
                }

                return default(T1);
            }

            set
            {
                try
                {
                    if (_itemsCollectionMap.Count == 0)
                        SmartAudioLog.Log(@"ItemsSelector::SelectedValue[set]", Severity.WARNING, "No Items present in the dictionary for <" + typeof(T).Name + "," + typeof(T1).Name + ">");

                    // There is no break, so when several items share the value, the last one
                    // enumerated wins. With no match, _selectedItem stays unchanged, but both
                    // notifications below still fire.
                    foreach (KeyValuePair<T, T1> item in _itemsCollectionMap)
                    {
                        if (item.Value.Equals(value))
                        {
                            // Writes the field rather than SelectedItem, so each notification
                            // fires once instead of twice.
                            _selectedItem = item.Key;
                        }
                    }
               
                    FirePropertyChanged("SelectedItem");
                    FirePropertyChanged("SelectedValue");

                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log(@"ItemsSelector::SelectedValue[set]", Severity.FATALERROR, ex);
                }
            }
        }
    }
}
