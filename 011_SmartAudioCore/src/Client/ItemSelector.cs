namespace SmartAudio.Core.Client
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Base Class from which all other client classes are derived. This 
    /// class provides basic functionality to perform specific actions in
    /// the underlying audio layers. 
    /// </summary>
    public class ItemSelector<T, T1> : AudioClient
    {
        #region data anbd member fcn decls/defs

        /// <summary>
        /// The selected item from the list.
        /// </summary>
        private T _selectedItem;

        /// <summary>
        /// List of items. This is the collection that can be sent on to 
        /// the UI layer and can be displayed in a combobox, listbox etc.
        /// </summary>
        protected ObservableCollectionEx<T> _itemsCollection = new ObservableCollectionEx<T>();

        /// <summary>
        /// This is a mapping between two derived types. Consider a combox that needs to be drawn 
        /// with a set of values. Conisder the example of the "Speaker Configuration" ComboBox. It
        /// will hold values like "2.0 Speaker" , "3.1 Speaker" etc. These values show up
        /// from Diagnostics also. However they are defined in the underlying audio layers 
        /// as enumerations. Using this auto'Map' we can map the SAME values (like "2.0 Speakers"
        /// or "4.0 Speaker") and store them against the specified integer value ( 
        /// say 2, 4, etc) which is infact the value of the enumeration.
        /// 
        /// Then an instance of the AudioClient derived class that needs this will be modified
        /// for behavior like this: <code>
        /// 
        /// public class SpeakerConfigurationSelector : ItemSelector<string, int> </code>
        /// 
        /// Thereby the combobox would now recognize the SelectedValue property. When the user
        /// selects any item from it, say "4.1 Speaker" then <c>SelectedValue</c> will 
        /// contain <c>4</c>. This will be the value that will be forwarded on to the
        /// underlying layers when an audio operation is performed.
        /// 
        /// </summary>
        private Dictionary<T, T1> _itemsCollectionMap = new Dictionary<T, T1>();

        #region constructors.
        /// <summary>
        /// The constructor to initialize
        /// </summary>
        /// <param name="uniqudID">The unique ID of this client. Each needs one when it is created</param>
        /// <param name="audioFactory">The audio factory object that will be used to create the 
        /// underlying audio objects</param>
        public ItemSelector(string uniqudID, CxHDAudioAPILib.CxHDAudioFactory audioFactory) : 
            base(uniqudID, audioFactory)
        {
            // List to the changes in the Observable Collection.
            System.ComponentModel.INotifyPropertyChanged changeNotifier = ItemsCollection as System.ComponentModel.INotifyPropertyChanged;
            // ItemsCollection is virtual and is read here during base construction, so an override
            // runs before the derived constructor body and must not rely on derived fields. The
            // cast uses as, so a collection that does not implement INotifyPropertyChanged makes
            // this line throw.
            changeNotifier.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(propertyChanged_PropertyChanged);
        }

        #endregion 

        #region private member fcn
        /// <summary>
        /// Every property change raised by the collection, whatever its name, is re-raised under
        /// the single name "ItemsCollection", so bindings on this client re-read the whole list.
        /// </summary>
        private void propertyChanged_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            FirePropertyChanged("ItemsCollection");
        }
        #endregion

        #endregion

        #region methods exposed to all derived classes.


        #region data manipulation exposed to all derived types.

        /// <summary>
        /// The member function to add an item simply to the collection
        /// </summary>
        /// <param name="item">The item to add</param>
        public virtual void AddItem(T item)
        {
            try
            {
                // This overload adds no map entry, so ValueByIndex, LookupValueInMap and
                // SelectedValue cannot resolve an item added only through it.
                _itemsCollection.Add(item);
            }
            catch(Exception exc)
            {
                SmartAudioLog.Log("ItemsSelector::AddItem(T item)", Severity.FATALERROR, exc);
            }
        }

        /// <summary>
        /// This function is overridden appropriately in the client so as to provide intuitive
        /// updates and deals with a set of values as explained in the <see cref="ItemSelector._itemsCollectionMap">
        /// data member</see>
        /// </summary>
        /// <param name="item"></param>
        /// <param name="item1"></param>
        public virtual void AddItem(T item, T1 item1)
        {
            try
            {
                // The collection is filled before the map. A duplicate or null key makes
                // Dictionary.Add throw after the item is already in the collection, so the list
                // shows it twice while the map keeps the first value; the exception is only
                // logged.
                _itemsCollection.Add(item);
                _itemsCollectionMap.Add(item, item1);
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("ItemsSelector::AddItem(T item, T1 item1)", Severity.FATALERROR, exc);
            }
        }
    
        /// <summary>
        /// Clears the currently stored items collection.
        /// </summary>
        public virtual void Clear()
        {
            try
            {
                // Both are cleared together to keep the list and the map in step. If the
                // collection's Clear throws, the map keeps its old entries.
                _itemsCollection.Clear();
                _itemsCollectionMap.Clear();
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("ItemsSelector::Clear", Severity.FATALERROR, exc);
            }
        }
        #endregion

        /// <summary>
        /// Properties used to get/set the collection of items.
        /// </summary>
        public virtual ObservableCollectionEx<T> ItemsCollection
        {
            get 
            {
                return _itemsCollection;
            }
        }

        /// <summary>
        /// Fetches you the "item" at the specified index in the collection or throws an exception if it
        /// cannot do so.
        /// </summary>
        /// <param name="index">The index to fetch</param>
        /// <returns>The item at the specified index</returns>
        /// <exception cref="ArgumentOutOfRangeException">When the index specified is "Out Of Bounds" of the underlying
        /// collection</exception>
        /// <exception cref="Exception">in all other cases.</exception>
        public virtual T ItemByIndex(int index)
        {
            try
            {
                // Any failure, including an index outside 0..Count-1, is logged and replaced by a
                // new ArgumentOutOfRangeException; the original exception does not reach the
                // caller.
                return _itemsCollection[index];
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("ItemsSelector::ItemByIndex", Severity.FATALERROR, exc);
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Fetches you the index of the specified object from the collection or throws an exception if
        /// the index cannot be found.
        /// </summary>
        /// <param name="item">The item whose index needs to be fetched.</param>
        /// <returns>The index of the item.</returns>
        /// <exception cref="ArgumentOutOfRangeException">When the index is not found.</exception>
        /// <exception cref="Exception">In all other cases.</exception>
        public virtual int IndexOfItem(T item)
        {
            try
            {
                return _itemsCollection.IndexOf(item);
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("ItemsSelector::IndexOfItem", Severity.FATALERROR, exc);
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// A boolean member function to check if the index is beyond the underlying collection size.
        /// </summary>
        /// <param name="index">The index to check</param>
        /// <returns><c>true</c> which indicates that the specified index is beyond the 
        /// underlying collection. <c>false</c> if the index happens to be within range.</returns>
        public bool IndexOutOfRange(int index)
        {
            try
            {
                // Only the upper bound is checked. With Count 3, index 3 gives true, 2 gives
                // false, and -1 also gives false.
                return (index >= _itemsCollection.Count);
            }
            catch(Exception exc)
            {
                SmartAudioLog.Log("ItemsSelector::IndexOutOfRange", Severity.FATALERROR, exc);
            }

            // better safe than sorry...
            return true;
        }

        #region default behavior to provide item selection and dual-data map manipulation
        /// <summary>
        /// Function that looks up the item in the collection map given a key. 
        /// <code> 
        /// if the following values are added to the collection "4.0 Speakers"
        /// then it would look something like this:
        ///
        ///             Key         Value
        ///       "2.0 Speakers"      2
        ///       "4.0 Speakers"      4
        ///       "4.1 Speakers"      5
        ///       "5.1 Speakers"      6
        ///       "6.1 Speakers"      7
        ///       "7.1 Speakers"      8
        ///       
        ///  then, "6.1 Speakers" can be looked up using this function and 
        ///  "6" will be returned. any error will results in an exception.
        ///  </code>
        /// </summary>
        /// <param name="key">The key to be looked up in the map. </param>
        /// <returns>The value corresponding to that key or throws an exception in
        /// case the value is not found.</returns>
        public virtual T1 LookupValueInMap(T key)
        {
            try
            {
                // A missing key does not throw to the caller; default(T1) is returned. For an
                // int-backed enum that is the member with value 0, so a key mapped to 0 and an
                // absent key look the same. A null key also ends with default(T1).
                return _itemsCollectionMap[key];
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("ItemsSelector::LookupValueInMap", Severity.FATALERROR, exc);
            }

            return default(T1);
        }

        /// <summary>
        /// Function to directly fetch you the "Value" (see <see cref="LookupValueInMap">mapping</see> 
        /// defined above) corresponding to the index of the data in the underlying collection. This is
        /// especially handy to append items in a combo box when both the "display" and the value need
        /// to be appended. Consider the example of the "Speaker Configuration" Combobox. it will hold 
        /// values like... "2.0 Speaker" , "3.1 Speaker"...  However they are defined in the underlying
        /// audio layers as enumerations. using this auto'Map' we can map the SAME values (like
        /// "2.0 Speakers" or "4.0 Speakers") and store them against the specified
        /// integer value ( say 2, 4, etc). 
        /// <see cref="ValueByIndex">In the UI there may be a case where these mapping need to be 
        /// used... a simple use of ValueByIndex will provide the right mapping that is required.
        /// </see>
        /// </summary>
        /// <param name="index">The index of the value to be fetched</param>
        /// <returns>The value of the value at the specified index or throws an exception if
        /// the value is not found.</returns>
        public virtual T1 ValueByIndex(int index)
        {
            try
            {
                // An item added through AddItem(T) alone has no map entry, so this ends in
                // ArgumentOutOfRangeException like a bad index.
                return _itemsCollectionMap[ItemByIndex(index)];
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("ItemsSelector::ValueByIndex", Severity.FATALERROR, exc);
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// The reverse mapping of to <see cref="LookupValueInMap"> <c>LookupValueInMap</c></see>
        /// </summary>
        /// <param name="key">The key entry (associated against a particular key), whose value
        /// is being asked for.</param>
        /// <returns>The value that was asked for.</returns>
        /// <remarks>In certain cases the UI layer might actually need to lookup a value given a key,
        /// The processing is really simple if behavior manipulation is restricted to the underlying 
        /// Dictionary object. However, I had this strange desire to NOT break the information
        /// encapsulation brought on by the ItemSelector<T,P> class.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">When the key is not found</exception>
        public virtual T1 LookupValueFromKey(T key)
        {
            try
            {
                // map through the dictionary looking for the key.
                foreach (KeyValuePair<T, T1> kVPair in _itemsCollectionMap)
                {
                    // This is a linear scan using Equals, not a hashed lookup. Unlike
                    // LookupValueInMap, a missing or null key throws ArgumentOutOfRangeException
                    // instead of returning default(T1).
                    if (kVPair.Key.Equals(key))
                    {
                        return kVPair.Value;
                    }
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("ItemsSelector::LookupValueFromKey(T key)", Severity.FATALERROR, exc);
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// The reverse mapping of to <see cref="LookupValueInMap"> <c>LookupValueInMap</c></see>
        /// </summary>
        /// <param name="key">The value entry (associated against a particular key), whose key
        /// is being asked for.</param>
        /// <returns>The key that was asked for.</returns>
        /// <remarks>In certain cases the UI layer might actually need to lookup a value given a key,
        /// The processing is really simple if behavior manipulation is restricted to the underlying 
        /// Dictionary object. However, I had this strange desire to NOT break the information
        /// encapsulation brought on by the ItemSelector<T,P> class.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">When the value is not found</exception>
        public virtual T LookupKeyFromValue(T1 value)
        {
            try
            {
                // map through the dictionary looking for the key.
                foreach (KeyValuePair<T, T1> kVPair in _itemsCollectionMap)
                {
                    // If several keys share a value, the first one in dictionary enumeration order
                    // is returned. A null stored value makes Equals throw; that is logged and ends
                    // in ArgumentOutOfRangeException.
                    if (kVPair.Value.Equals(value))
                    {
                        return kVPair.Key;
                    }
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("ItemsSelector::LookupKeyFromValue(T1 value)", Severity.FATALERROR, exc);
            }

            throw new ArgumentOutOfRangeException();
        }
        
        /// <summary>
        /// Gets/Sets the SelectedItem.
        /// </summary>
        public virtual T SelectedItem
        {
            get 
            { 
                return _selectedItem;
            }

            set
            {
                // The value is not checked against the collection or the map; an unmapped item
                // makes SelectedValue return default(T1).
                _selectedItem = value;

                // SelectedValue is derived from SelectedItem, so both must be raised for both
                // bindings to refresh.
                FirePropertyChanged("SelectedItem");
                FirePropertyChanged("SelectedValue");
            }
        }

        /// <summary>
        /// Get/Set the "SelectedValue". The SelectedValue is a value in the <c>_itemsMap</c>
        /// that corresponds to the SelectedIndex and the item at that index.
        /// See LookupValueInMap for more information.
        /// </summary>
        public virtual T1 SelectedValue
        {
            get
            {
                // The lookup reads the virtual SelectedItem, so a derived getter decides which key
                // is used.
                try
                {
                    // ensure that the default collection map may not have been used
                    // if values are active in the _itemsCollection.
                    if (_itemsCollectionMap.Count == 0)
                    {
                        SmartAudioLog.Log("ItemsSelector::SelectedValue[get]", 
                                            Severity.WARNING, 
                                            "No Items present in the dictionary for <" + typeof(T).Name + "," + 
                                            typeof(T1).Name + ">");
                    }

                    // do a straightforward lookup in the dictionary and just return what is needed.
                    return _itemsCollectionMap[SelectedItem];
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("ItemsSelector::SelectedValue[get]", Severity.FATALERROR, exc);
                }

                // Reached when SelectedItem is null or has no map entry.
                return default(T1);
            }

            set
            {
                try
                {
                    // ensure that the default collection map may not have been used
                    // if values are active in the _itemsCollection.
                    if (_itemsCollectionMap.Count == 0)
                    {
                        SmartAudioLog.Log("ItemsSelector::SelectedValue[set]", 
                                            Severity.WARNING, 
                                            "No Items present in the dictionary for <" + typeof(T).Name + "," + 
                                           typeof(T1).Name + ">");
                    }

                    // this is complicated as I do not wnat to call LookupKeyFromValue as
                    // that will throw an error...
                    foreach (KeyValuePair<T, T1> kVPair in _itemsCollectionMap)
                    {
                        // There is no break, so when several keys share the value, the last one
                        // enumerated wins. When none match, _selectedItem is left as it was, but
                        // both notifications still fire.
                        if (kVPair.Value.Equals(value))
                        {
                            // The field is written directly, bypassing the virtual SelectedItem
                            // setter, so a derived setter is not run by assigning SelectedValue.
                            _selectedItem = kVPair.Key;
                        }
                    }
                    FirePropertyChanged("SelectedItem");
                    FirePropertyChanged("SelectedValue");
                }
                catch(Exception exc)
                {
                    SmartAudioLog.Log("ItemsSelector::SelectedValue[set]", Severity.FATALERROR, exc);
                }
            }
        }
        #endregion

        #endregion
    }
}
