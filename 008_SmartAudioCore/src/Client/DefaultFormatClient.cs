/*
 * Holds the state behind the default-format entry: the owning endpoint client, an optional
 * endpoint enumerator, and the PCM format count and bit depth. The fields are public because
 * DefaultFormatSelector reads _endPoint and writes _pcmFormatCount directly. Each field and its
 * property are two views of the same value.
 */
using System.Collections.ObjectModel;
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client
{
    public class DefaultFormatClient : AudioClient
    {                
        public DefaultFormatSelector _defaultFormatSelector {get; set;}
        public AudioEndPointClientEnumerator _endPointEnumertor;
        public ObservableCollection<string> _defaultFormatPresets;          
        public string _selectedItem;             
        public AudioEndPointClient _endPoint;
        public int _pcmFormatCount;
        public CxBitsPerSample _bitsPerSample;

        public DefaultFormatClient(AudioEndPointClientEnumerator endPointEnumertor,AudioEndPointClient  endPoint, CxHDAudioFactory audioFactory, string clientName) : base(clientName, audioFactory)
        {
            IsRootItem = true;
            _endPointEnumertor = endPointEnumertor;
            _endPoint = endPoint;
        }

       
        /// <summary>
        /// This constructor leaves _endPointEnumertor null, so code that reads it must handle a
        /// client built this way.
        /// </summary>
        public DefaultFormatClient(AudioEndPointClient endPoint, CxHDAudioFactory audioFactory, string clientName)
            : base(clientName, audioFactory)
        {
            IsRootItem = true;            
            _endPoint = endPoint;
        }


        public virtual ObservableCollection<string> DefaultFormatPresets
        {
            get{ return _defaultFormatPresets; }
        }


        public virtual string SelectedItem
        {
            get{return _selectedItem;}
            set{_selectedItem = value;}
        }

        public AudioEndPointClient EndPoint
        {
            get { return _endPoint; }
            set { _endPoint = value; }
        }

        public int PCMFormatCount
        {
            get { return _pcmFormatCount; }
            set { _pcmFormatCount = value; }
        }
 
        public CxBitsPerSample BitsPerSample
        {
            get { return _bitsPerSample; }
            set { _bitsPerSample = value; }
        }        
        public override string HeaderText
        {
            get
            {
                // The header comes from localized resources, so its text depends on the resource
                // culture.
                return Localization.Properties.Resources.SA_MENU_DefltFormat;
            }
        }

    }
}
