using System.ComponentModel;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client.GalmerexRender
{
    /// <summary>
    /// Client to Delete Presets
    /// </summary>
    public class DeletePreset : AudioClient
    {
        /// <summary>
        /// Kept so the finalizer can detach the same handler from EQEnable that the constructor
        /// attached.
        /// </summary>
        private GalmerexRenderClient _GalmerexRenderClient;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="clientManager">Client manager interface</param>
        /// <param name="GalmerexRenderClient">Parent client</param>
        public DeletePreset(IClientManager clientManager, GalmerexRenderClient GalmerexRenderClient)
            : base("DeletePreset", clientManager.AudioFactory)
        {
            _GalmerexRenderClient = GalmerexRenderClient;
            // Subscribing here ties IsFeatureEnabled to the EQ on/off state, so the delete button
            // re-evaluates whenever IsFeatureON changes.
            _GalmerexRenderClient.EQEnable.SubscribeToPropertyChanges(GalmerexRenderClientPropertyChanged);
        }
        /// <summary>
        /// Destructor
        /// </summary>
        ~DeletePreset()
        {
            // Unsubscribe parent client property changes
            if (_GalmerexRenderClient != null)
            {
                // Detaching in the finalizer only runs once the collector reaches this object, and
                // the subscription on EQEnable may keep it reachable as long as EQEnable lives.
                _GalmerexRenderClient.EQEnable.UnsubscribeFromPropertyChanges(GalmerexRenderClientPropertyChanged);
            }
        }
        /// <summary>
        /// Property changed event handler of GalmerexRenderClient
        /// </summary>
        /// <param name="sender">Incoming event sender</param>
        /// <param name="e">Incoming event args</param>
        private void GalmerexRenderClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			// Only events raised by EQEnable itself matter here; other senders are ignored.
			if (sender == _GalmerexRenderClient.EQEnable)
			{ 
				if (e.PropertyName == "IsFeatureON")
				{
					// Refresh itself
					FirePropertyChanged("IsFeatureEnabled");
				}
			}
		}
        /// <summary>
        /// Fire event on delete preset button clicked
        /// </summary>
        public void OnButtonClicked()
        {
            // Deletion is delegated to the profile selector; this client only reports the click.
            _GalmerexRenderClient.EQProfileSelector.OnEQDeletePreset();
        }
        #region Client
        /// <summary>
        /// Specifies enabled state of the EQ client. The client will be enabled when endpoint available.
        /// </summary>
        public override bool IsFeatureEnabled
        {
            get
            {
                // Both an available playback endpoint and EQ switched on are required; either one
                // false disables the button.
                if (_GalmerexRenderClient.PlaybackEndpointAvailable == false)
                {
                    return false;
                }
                if (_GalmerexRenderClient.EQEnable.IsFeatureON == false)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion  // End Region
    }
}
