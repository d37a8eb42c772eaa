/*
 * A toggle for the GalmerexRender effects that takes the audio factory directly rather than a
 * client manager. Its availability depends on the shared client's endpoint flag and on that
 * client's EQ profile map.
 */
using System;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client.GalmerexRender
{
  /// <summary>
  /// On/off switch for the GalmerexRender effects, tied to the shared client for availability.
  /// </summary>
  public class GalmerexRenderEffectsEnable : ToggleObject
  {
    /// <summary>
    /// Read only by IsFeatureEnabled.
    /// </summary>
    GalmerexRenderClient _GalmerexRenderClient;

    #region Public methods

    public GalmerexRenderEffectsEnable(CxHDAudioFactory audioFactory, GalmerexRenderClient GalmerexRenderClient)
      : base("GalmerexRenderEffectsEnable", audioFactory)
    {
      _GalmerexRenderClient = GalmerexRenderClient;
    }

    // This method will restore only the default user settings
    public void RestoreToDefaults()
    {
      try
      {
        IsFeatureON = true;
      }
      catch (System.Exception ex)
      {
        SmartAudioLog.Log("GalmerexRenderEffectsEnable::OnRestoreToDefaults()",
                          Severity.FATALERROR,
                          "Threw exception while trying to load default on/off setting",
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
          return false;

        }
        catch (System.Exception ex)
        {
          SmartAudioLog.Log("GalmerexRenderEffectsEnable::IsFeatureON:get",
                             Severity.FATALERROR,
                             "Failed to get enabled state",
                             ex);
          return false;
        }
      }
      set
      {
      }
    }

    public override bool IsFeatureEnabled
    {
      get
      {
        // Both conditions must hold. For example, with an endpoint present but an empty
        // _EQProfileMap, the toggle is disabled.
        return _GalmerexRenderClient.PlaybackEndpointAvailable  && 
          _GalmerexRenderClient._EQProfileMap.Count > 0; // disable feature for systems without EQ support
      }
    }
    #endregion
  }
}
