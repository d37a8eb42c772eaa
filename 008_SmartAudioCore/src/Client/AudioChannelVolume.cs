/*
 * Exposes one channel of an audio endpoint as a volume client with a lazily read range and a
 * logged, error-tolerant Volume property. The range bounds are read from the channel's volume
 * control on first use, while Volume reads and writes the control on every access. Volume notices
 * from the parent endpoint are passed on as this object's own "Volume" notice, so bindings refresh
 * when the endpoint volume changes.
 */
using System;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;
using System.ComponentModel;

namespace SmartAudio.Core.Client
{
    public class AudioChannelVolume : AudioClient
    {
        CxHDAudioChannel _audioChannel;
        AudioEndPointClient _audioEndpoint;
        /// <summary>
        /// -1 marks a bound not yet read. Either getter fills both bounds with one GetRange call,
        /// and a bound that is itself -1 is fetched again on each read.
        /// </summary>
        double _minimumVolume = -1;
        double _maximumVolume = -1;

        /// <summary>        
        /// Constructor for the audio client. Takes the AudioEndPointClient and AudioChannel
        /// created by audio endpoint for the given audio channel
        /// </summary>        
        /// <param name="audioEndPoint">AudioEndPointClient that is the parent to audio channel</param>
        /// <param name="audioFactory">PP Audio Factory</param>
        /// <param name="audioChannel">PP AudioChannel</param>
        public AudioChannelVolume(AudioEndPointClient audioEndPoint,CxHDAudioFactory audioFactory, CxHDAudioChannel audioChannel) : base("Audio End Point Client", audioFactory) 
        {      
            _audioEndpoint = audioEndPoint;            
            _audioChannel = audioChannel;            
            FriendlyName = _audioChannel.FriendlyName;            
           // A null endpoint is allowed. The channel then raises Volume notices only from its own
           // setter.
           if (_audioEndpoint != null)
               _audioEndpoint.PropertyChanged += propertyChanged_PropertyChanged;
        }

        private void propertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Volume")
                FirePropertyChanged("Volume");
        }

        public double MinimumVolume
        {
            get
            {
                if (_minimumVolume == -1)
                    _audioChannel.VolumeControl.GetRange(out _minimumVolume, out _maximumVolume);

                return _minimumVolume;
            }
        }

        public double MaximumVolume
        {
            get
            {
               if (_maximumVolume == -1)
                   _audioChannel.VolumeControl.GetRange(out _minimumVolume, out _maximumVolume);   

                return _maximumVolume;
            }
        }

        public virtual double Volume
        {
            get
            {   
                // Any exception is logged and the getter returns 0 instead of throwing.
                try
                {
                      return _audioChannel.VolumeControl.Volume;
                }
                catch(Exception ex)
                {
                    SmartAudioLog.Log("AudioChannel::Volume:get", Severity.FATALERROR, "Error while retrieving Volume value", ex);
                }
                return 0;
            }

                
            set
           {
               try
               {
                  _audioChannel.VolumeControl.Volume = value;
                  // The notice is raised only after the control accepts the value. If the write
                  // throws, no notice is sent and the error is only logged.
                  FirePropertyChanged("Volume");
               }
               catch (Exception ex)
               {
                   SmartAudioLog.Log("AudioChannel::Volume:set", Severity.FATALERROR, "Error while setting Volume value", ex);
               }                                
           }           
       }               
    }
}
