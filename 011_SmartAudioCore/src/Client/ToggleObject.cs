using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// To encapsulate "Enabled On/Off features in Sound Effect and DSP Effect"
    /// </summary>
    public class ToggleObject : AudioClient
    {
        #region Member Variabls
        /// <summary>
        /// flag that indicates whether a Effcet / MidCell  On or Off. True indicates ON
        /// </summary>
        public bool _isFeatureON;        
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uniqudID">unique identifier of the client object as defined in the .scf file</param>
        /// <param name="audioFactory">CxHDAudioFactory instance to create AudioDevice object</param>
        public ToggleObject(string uniqudID, CxHDAudioFactory audioFactory)
            : base(uniqudID, audioFactory)
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// To check if Effect  is On
        /// </summary> 
        public virtual bool IsFeatureON {
            // Virtual so derived clients can back the state with something other than the field.
            // The base getter and setter only read and write _isFeatureON and raise no change
            // notification.
            get 
            { 
                return _isFeatureON;            
            }
            set 
            { 
                _isFeatureON = value; 
            }	
        }
    #endregion
   }
}
