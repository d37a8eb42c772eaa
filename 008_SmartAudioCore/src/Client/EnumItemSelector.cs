/*
 * Keeps a list of display strings for an enum-like type T, each mapped to its T value, and tracks
 * one selected string. The constructor fills the list and the map together from EnumTypeValue<T,
 * T1>.DescriptionsList, turning each description into a T with
 * EnumToUIMapper<T>.FromUIDescription. Reading SelectedValue looks SelectedItem up in the map, and
 * writing it searches the map for a string with a matching value.
 */
using System;
using System.Collections.Generic;
using CxHDAudioAPILib;
using SmartAudio.Core.Utilities;
using System.Collections.ObjectModel;
using SmartAudio.Core.Client;

namespace SmartAudio.Core.Client
{
    public class EnumItemSelector<T, T1> : AudioClient
    {
        
        #region private members
        /// <summary>
        /// AddItem and Clear keep this list in step with _itemsCollectionMap, but the
        /// ItemsCollection setter replaces only this list.
        /// </summary>
        private ObservableCollection<String> _itemsCollection = new ObservableCollection<string>();

        private Dictionary<String, T> _itemsCollectionMap = new Dictionary<string, T>();

        public EnumTypeValue<T, T1> _enumeTypeValue;

        private String _selectedItem;

        #endregion
        public EnumItemSelector(String uniqudID, CxHDAudioFactory audioFactory)
            : base(uniqudID, audioFactory) 
        {
            _enumeTypeValue = new EnumTypeValue<T, T1>();
            foreach (string item in EnumTypeValue<T, T1>.DescriptionsList)
            {
                AddItem(item, EnumToUIMapper<T>.FromUIDescription(item));
            }
        }

        public virtual void AddItem(string item, T type)
        {
            _itemsCollection.Add(item);
            // The list is updated before the map, so a repeated string makes Dictionary.Add throw
            // ArgumentException after the string is already in the list.
            _itemsCollectionMap.Add(item, type);
        }

        public virtual void Clear()
        {
            _itemsCollection.Clear();
            _itemsCollectionMap.Clear();
        }

        public virtual ObservableCollection<String> ItemsCollection
        {
            get
            {
                return _itemsCollection;
            }
            set
            {
                _itemsCollection = value;
            }
        }

        public virtual String SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                _selectedItem = value;
            }
        }

        public virtual T SelectedValue
        {
            get
            {
                if (_itemsCollectionMap.Count == 0)
                {
                    SmartAudioLog.Log(@"ItemsSelector::SelectedValue[get]", Severity.WARNING, "No Items present in the dictory for <" + typeof(T).Name + "," + typeof(T1).Name + ">");
                }

                try
                {
                    // A null SelectedItem, or one with no map entry, throws here; the exception is
                    // logged and default(T) is returned.
                    return _itemsCollectionMap[SelectedItem];
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log(@"ItemsSelector::SelectedValue[get] Failed with error", Severity.FATALERROR, ex);
                }

                return default(T);
            }

            set
            {
                if (_itemsCollectionMap.Count == 0)
                {
                    SmartAudioLog.Log(@"ItemsSelector::SelectedValue[set]", Severity.WARNING, "No Items present in the dictory for <" + typeof(T).Name + "," + typeof(T1).Name + ">");
                }

                // There is no break, so if several strings map to the same value, the last one
                // enumerated is selected; if none matches, SelectedItem keeps its old value.
                foreach (KeyValuePair<String, T> item in _itemsCollectionMap)
                {
                    if (item.Value.Equals(value))
                    {
                        SelectedItem = item.Key;
                    }
                }
            }
        }
    }
}
