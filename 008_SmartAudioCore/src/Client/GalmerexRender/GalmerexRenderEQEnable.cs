/*
 * The EQ on/off toggle. It reads its state from the hardware EQ profile through the client
 * manager's audio factory. It writes through the shared client's profile selector and the saved
 * CallarioRenderEqualizer setting. Availability follows the shared client's playback endpoint
 * flag.
 */
using System;
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client.GalmerexRender
{
  public class GalmerexRenderEQEnable : ToggleObject
  {
    GalmerexRenderClient _GalmerexRenderClient;
    /// <summary>
    /// Kept so the getter can reach AudioFactory; the setter reaches settings through
    /// _GalmerexRenderClient.ClientManager instead.
    /// </summary>
    IClientManager _ClientManager;

    #region Public methods

    public GalmerexRenderEQEnable(IClientManager clientManager, GalmerexRenderClient GalmerexRenderClient)
      : base("GalmerexRenderEQEnable", clientManager.AudioFactory)
    {
      _GalmerexRenderClient = GalmerexRenderClient;
      _ClientManager = clientManager;
    }

    // This method will restore only the default user settings
    public void RestoreToDefaults()
    {
      try
      {
        // This goes through the property setter, so restoring defaults also updates the selector,
        // saves the setting and raises IsFeatureON.
        IsFeatureON = true;
      }
      catch (System.Exception ex)
      {
        SmartAudioLog.Log("GalmerexRenderEQEnable::OnRestoreToDefaults()",
                          Severity.FATALERROR,
                          "Threw exception while trying to load default EQ on/off setting",
                          ex);
      }
    }
    #endregion

    #region Properties
    public override bool IsFeatureON
    {
      get
      {
        try
        {
          // GalmerexRender EQ engine is considered on only when a non-zero EQ profile is applied
          CxHDAudioAPILib.ICxHDAudioFactory audioFactory = (CxHDAudioAPILib.ICxHDAudioFactory)_ClientManager.AudioFactory;
          CxHDAudioAPILib.ICxHDAudioEqualizer eq = (CxHDAudioAPILib.ICxHDAudioEqualizer)audioFactory.EQProfile;
          // For example, with an endpoint present and EQProfileAsUshort equal to 0, this returns
          // false; with no endpoint it returns false whatever the profile value.
          return IsFeatureEnabled && (eq.EQProfileAsUshort != 0);
        }
        catch (System.Exception ex)
        {
          SmartAudioLog.Log("GalmerexRenderEQEnable::IsFeatureON:get",
                             Severity.FATALERROR,
                             "Failed to get enabled state",
                             ex);
          // Any failure in the casts or the factory calls reads as off rather than propagating to
          // the UI.
          return false;
        }
      }
      set
      {
        try
        {
          _GalmerexRenderClient.EQProfileSelector.UpdateFeatureToggle(value);

          _GalmerexRenderClient.ClientManager.Settings.CallarioRenderEqualizer = value; 
          
          // The change is raised only after the selector and the setting are updated, so listeners
          // such as the delete-preset button see the new state. If either step throws, the event
          // is not raised.
          FirePropertyChanged("IsFeatureON");
        }
        catch (System.Exception ex)
        {
          SmartAudioLog.Log("GalmerexRenderEQEnable::IsFeatureON:set",
                            Severity.FATALERROR,
                            "Failed to " + (value ? "enable" : "disable") + " GalmerexRender APO",
                            ex);
        }
      }
    }

    public override bool IsFeatureEnabled
    {
      get
      {
        return _GalmerexRenderClient.PlaybackEndpointAvailable;
      }
    }
    #endregion
  }
}
