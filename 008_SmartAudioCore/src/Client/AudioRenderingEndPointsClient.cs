/*
 * Wraps CxHDAudio endpoints and jack data as display clients: two enumerator clients that list
 * physical render or capture endpoints, a placeholder client, two root categories, and clients
 * that turn a jack location or numeric jack type into localized text. Each read of
 * AvailableEndPoints clears and refills one list per client, building a new client for every
 * matching endpoint. IsFeatureAvailable reads that property, so every availability check
 * enumerates the devices again. On a language change, the jack clients raise property-change
 * notices for their display-name properties so that bound views read the text again.
 */
using System;
using System.Collections.Generic;
using CxHDAudioAPILib;
using SmartAudio.Core.UserSettings;
using System.Windows;
using System.ComponentModel;
using Microsoft.Win32;
using SmartAudio.Localization.Properties;

namespace SmartAudio.Core.Client
{
    #region AudioRenderingEndPointsClient

    public class AudioRenderingEndPointsClient : AudioEndPointClientEnumerator
    {
        #region Protected Variables
        /// <summary>
        /// The same list object is cleared and refilled on every read of AvailableEndPoints, so a
        /// list that a caller got earlier has its contents replaced by the next read.
        /// </summary>
        protected List<AudioEndPointClient> _renderingEndpoints;
        protected CxHDAudioEndPointEnumerator _audioEndPointEnumerator;
        #endregion

        #region Constructors
        public AudioRenderingEndPointsClient(CxHDAudioFactory audioFactory, CxHDAudioEndPointEnumerator audioEndPointEnumerator)
            : base(audioFactory)
        {
            IsRootItem = false;
            _renderingEndpoints = new List<AudioEndPointClient>();
            this.UniqueID = @"Audio Rendering EndPoints";
            this.FriendlyName = @"Rendering Devices";
            this.HeaderText = @"Rendering Devices";
            // HeaderText is assigned twice, so the second value, "Render Devices", is the one that
            // stays.
            this.HeaderText = @"Render Devices";
            _audioEndPointEnumerator = audioEndPointEnumerator;
        }
        #endregion

        #region Properties

        public override List<AudioEndPointClient> AvailableEndPoints
        {
            get
            {
                // Clearing first means the result holds only endpoints seen in this pass: a
                // removed device drops out, and endpoints from an earlier read are not added
                // twice.
                _renderingEndpoints.Clear();
                foreach (CxHDAudioEndPoint endPoint in this.AudioEndpointEnumerator)
                {
                    // Endpoints that do not implement ICxHDAudioEndPoint are skipped, because
                    // their VirtualEndPoint flag cannot be read.
                    var audioDevice = endPoint as ICxHDAudioEndPoint;
                    if (audioDevice != null)
                    {
                        // Virtual endpoints are excluded, and only CxHDAudioRenderDevice instances
                        // are kept, so capture devices from the same enumeration are skipped here.
                        if (audioDevice.VirtualEndPoint == false && endPoint is CxHDAudioRenderDevice)
                        {
                            // CreateItem may supply a specialised client. If it returns null or
                            // something other than an AudioEndPointClient, the cast gives null and
                            // a plain AudioEndPointClient is built with false as its third
                            // argument, where the capture list passes the AllowUsbBoost setting.
                            AudioEndPointClient client = CreateItem(endPoint, AudioFactory) as AudioEndPointClient;
                            if (client == null)
                                client = new AudioEndPointClient(endPoint, AudioFactory, false);
                            _renderingEndpoints.Add(client);
                        }
                    }
                }
                return _renderingEndpoints;
            }
        }

        public override bool IsFeatureAvailable
        {
            get
            {
                // This calls AvailableEndPoints, which enumerates all endpoints and creates new
                // clients, so one check costs a full pass and replaces the contents of any list
                // returned earlier.
                if (AvailableEndPoints.Count > 0)
                    return true;
                return false;
            }
        }
        #endregion
    }
    #endregion

    #region AudioCaptureEndPointsClient

    public class AudioCaptureEndPointsClient : AudioEndPointClientEnumerator
    {
        #region Protected Variables
        protected List<AudioEndPointClient> _captureEndpoints;
        protected CxHDAudioEndPointEnumerator _audioEndPointEnumerator;
        #endregion

        #region Constructors
        public AudioCaptureEndPointsClient(CxHDAudioFactory audioFactory, CxHDAudioEndPointEnumerator audioEndPointEnumerator)
            : base(audioFactory)
        {
            IsRootItem = false;
            _captureEndpoints = new List<AudioEndPointClient>();
            this.UniqueID = @"Audio Capture EndPoints";
            this.FriendlyName = @"Capture Devices";
            _audioEndPointEnumerator = audioEndPointEnumerator;
            this.HeaderText = @"Capture Devices";
        }
        #endregion

        #region Properties

        public override List<AudioEndPointClient> AvailableEndPoints
        {
            get
            {
                _captureEndpoints.Clear();
                foreach (CxHDAudioEndPoint endPoint in this.AudioEndpointEnumerator)
                {
                    var audioDevice = endPoint as ICxHDAudioEndPoint;
                    if (audioDevice != null)
                    {
                        // This mirrors the render filter: non-virtual CxHDAudioCaptureDevice
                        // instances only.
                        if (audioDevice.VirtualEndPoint == false && endPoint is CxHDAudioCaptureDevice)
                        {
                            AudioEndPointClient client = CreateItem(endPoint, AudioFactory) as AudioEndPointClient;
                            // AllowUsbBoost is read from ClientManager.Configuration at
                            // enumeration time, so a change to the setting reaches clients created
                            // on the next read.
                            if (client == null)
                                client = new AudioEndPointClient(endPoint, AudioFactory, ClientManager.Configuration.AllowUsbBoost);
                            _captureEndpoints.Add(client);
                        }
                    }
                }
                return _captureEndpoints;
            }
        }
        /// <summary>
        /// Returns the enumerator passed to the constructor, and that is what the
        /// AvailableEndPoints loop iterates.
        /// </summary>
        public override CxHDAudioEndPointEnumerator AudioEndpointEnumerator
        {
            get
            {
                return _audioEndPointEnumerator;
            }
        }

        public override bool IsFeatureAvailable
        {
            get
            {
                if (AvailableEndPoints.Count > 0)
                    return true;
                return false;
            }
        }
        #endregion
    }
    #endregion

    #region BlankClient

    /// <summary>
    /// A root-level client with a fixed header and a constant Handler string; it holds no endpoint
    /// or jack state.
    /// </summary>
    public class BlankClient : AudioClient
    {
        public BlankClient(CxHDAudioFactory audioFactory)
            : base("BlankClient", audioFactory)
        {
            IsRootItem = true;
            this.HeaderText = "My Blank Client";
        }

        /// <summary>
        /// The same constant is returned whatever the client's state.
        /// </summary>
        public override string Handler
        {
            get
            {
                return "Dummy Handler";
            }
        }

    }
    #endregion

    #region AudioJacksCategory

    /// <summary>
    /// The two categories differ only in the name passed to the base constructor and are both
    /// marked as root items.
    /// </summary>
    public sealed class AudioJacksCategory : AudioClientCategory
    {
        public AudioJacksCategory(CxHDAudioFactory hdAudioFactory)
            : base(@"Jack Category", hdAudioFactory)
        {
            IsRootItem = true; ;
        }
    }
    #endregion

    #region MicrophoneCategory

    /// <summary>
    /// This is a generic class it can be assigned to every category.
    /// Copy and paste this class and replace all "Microphone" by the yours one).
    /// </summary>
    public sealed class MicrophoneCategory : AudioClientCategory
    {
        public MicrophoneCategory(CxHDAudioFactory hdAudioFactory)
            : base(@"Microphone Category", hdAudioFactory)
        {
            IsRootItem = true; ;
        }
    }
    #endregion

    #region AudioJackLocationClient

    public class AudioJackLocationClient : AudioClient
    {
        #region Fields

        /// <summary>
        /// Starting at IOJack_Bad_Value makes LocationName report the unknown label until
        /// JackLocation is set.
        /// </summary>
        CxIOJackLocation _jackLocation = CxIOJackLocation.IOJack_Bad_Value;

        #endregion

        #region Constructors
        public AudioJackLocationClient(CxHDAudioFactory audioFactory)
            : base("Audio Jack Location Client", audioFactory)
        {
            IsRootItem = true;
        }
        #endregion

        #region Properties
        public virtual CxIOJackLocation JackLocation
        {
            get { return _jackLocation; }
            // The setter raises no property-change notice, so a view bound to LocationName picks
            // up a new location only when something else raises the notice, such as
            // OnLanguageChanged below.
            set
            {
                _jackLocation = value;
            }
        }

        /// <summary>
        /// Retrieves the location of the audio jack.
        /// </summary>
        public virtual string LocationName
        {
            get
            {
                // The resource string is looked up on every get, so the text follows the resource
                // culture in effect at that moment. For example, IOJack_Rear returns SA_EAREAR,
                // and IOJack_Left returns SA_LeftChannel.
                switch (_jackLocation)
                {
                    case CxIOJackLocation.IOJack_Bottom:
                        return SmartAudio.Localization.Properties.Resources.SA_Bottom;
                    case CxIOJackLocation.IOJack_EAFront:
                        return SmartAudio.Localization.Properties.Resources.SA_EAFRONT;
                    case CxIOJackLocation.IOJack_Left:
                        return SmartAudio.Localization.Properties.Resources.SA_LeftChannel;
                    case CxIOJackLocation.IOJack_Rear:
                        return SmartAudio.Localization.Properties.Resources.SA_EAREAR;
                    case CxIOJackLocation.IOJack_Right:
                        return SmartAudio.Localization.Properties.Resources.SA_RightChannel;
                    case CxIOJackLocation.IOJack_Special:
                        return SmartAudio.Localization.Properties.Resources.SA_Special;
                    case CxIOJackLocation.IOJack_Top:
                        return SmartAudio.Localization.Properties.Resources.SA_Top;
                    case CxIOJackLocation.IOJack_Unknown:
                    // IOJack_Unknown, IOJack_Bad_Value and any value not listed all give
                    // SA_LBL_Unknown.
                    case CxIOJackLocation.IOJack_Bad_Value:
                        return SmartAudio.Localization.Properties.Resources.SA_LBL_Unknown;

                    default:
                        return SmartAudio.Localization.Properties.Resources.SA_LBL_Unknown;
                }
            }
            // Assignments are ignored, because the text always derives from the stored jack
            // location.
            set
            {
            }
        }

        public virtual bool IsShowLocationInformationLabel
        {
            get { return true; }
        }

        /// <summary>
        /// In this class the style getters return null and the display flags return true; since all
        /// are virtual, derived clients can supply images, headers or hide elements.
        /// </summary>
        public virtual Style JackLocationImageStyle
        {
            get { return null; }
        }

        public virtual bool IsShowJackLocationImage
        {
            get { return true; }
        }

        public virtual Style JackLocationHeaderStyle
        {
            get { return null; }
        }

        /// <summary>
        /// Notifying LocationName before the base handling makes bound views fetch the string again
        /// in the new language.
        /// </summary>
        public override bool OnLanguageChanged(object reserved)
        {
            FirePropertyChanged("LocationName");
            return base.OnLanguageChanged(reserved);
        }


        #endregion
    }
    #endregion

    #region AudioJackTypeClient

    public class AudioJackTypeClient : AudioClient
    {
        #region Jack Type Strings
        #endregion

        #region Fields
        /// <summary>
        /// A raw numeric jack code, turned into display text only by JackTypeName.
        /// </summary>
        int _jackType;
        #endregion
        public AudioJackTypeClient(CxHDAudioFactory audioFactory, int ioJackType)
            : base("Audio Jack Type Client", audioFactory)
        {
            IsRootItem = true;
            // The constructor sets the code through the virtual property, so a derived override of
            // the setter runs before the derived constructor body has executed.
            this.JackType = ioJackType;
        }

        #region Properties
        public virtual int JackType
        {
            get { return _jackType; }
            set
            {
                _jackType = value;
            }
        }

        /// <summary>
        /// Retrieves the HD Audio jack type, such as generically Analog, SPDIF, and so on.
        /// </summary>
        public virtual string JackTypeName
        {
            get
            {
                // The codes map like this: 1 gives HeadPhoneJackString, 8 gives HeadsetJackString,
                // and 10 gives PoweredSpeakersString. Code 11 returns the fixed text "Vendor
                // Speaker Out", which is not localized. Code 9, negative values and values above
                // 11 reach the default branch.
                switch (_jackType)
                {
                    case 1:
                        return HeadPhoneJackString;
                    case 8:
                        return HeadsetJackString;
                    case 2:
                        return MicophoneJackString;
                    case 3:
                        return FrontSpeakersString;
                    case 4:
                        return CenterSpeakersString;
                    case 5:
                        return RearSpeakersString;
                    case 6:
                        return LineINString;
                    case 7:
                        return LineOutString;
                    case 11:
                        return "Vendor Speaker Out";
                    case 10:
                        return PoweredSpeakersString;
                    case 0:
                        // Code 0 and the default case both give the localized unknown label.
                        return SmartAudio.Localization.Properties.Resources.SA_LBL_Unknown;

                    default:
                        return SmartAudio.Localization.Properties.Resources.SA_LBL_Unknown;
                }
            }
            // Assignments are ignored; change JackType instead.
            set
            {
            }
        }

        public override string ToString()
        {
            // Any display that calls ToString, such as a plain list item, shows the localized jack
            // type name.
            return JackTypeName;
        }

        public virtual bool IsShowTypeInformationLabel
        {
            get { return true; }
        }

        public virtual Style JackTypeImageStyle
        {
            get { return null; }
        }
        public virtual bool IsShowJackTypeImage
        {
            get { return true; }
        }
        public virtual Style JackTypeHeaderStyle
        {
            get { return null; }
        }
        #endregion

        /// <summary>
        /// This raises the JackTypeName change before the base handling, so rows bound to the type
        /// text refresh when the language switches.
        /// </summary>
        public override bool OnLanguageChanged(object reserved)
        {
            //VSTF 5127:Device Row in ICX does not change based on language selected.
            FirePropertyChanged("JackTypeName");
            return base.OnLanguageChanged(reserved);
        }
    }
    #endregion
}
