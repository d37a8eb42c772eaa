/*
 * A button-style client for deleting the selected EQ preset, built around the shared
 * GalmerexRenderClient. It listens to the EQ on/off toggle and the profile selector, and raises
 * IsFeatureEnabled whenever either changes so the button is re-evaluated. A click is passed
 * straight to the profile selector's delete routine.
 */
using System.ComponentModel;
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client.GalmerexRender
{
  public class GalmerexRenderEQDeletePreset : AudioClient
  {
    private GalmerexRenderClient _GalmerexRenderClient;

    public GalmerexRenderEQDeletePreset(IClientManager clientManager, GalmerexRenderClient GalmerexRenderClient)
      : base("EQDeletePreset", clientManager.AudioFactory)
    {
      _GalmerexRenderClient = GalmerexRenderClient;
      // Both subscriptions run in the constructor, so the client's EQEnable and EQProfileSelector
      // must already exist when this object is built.
      _GalmerexRenderClient.EQEnable.SubscribeToPropertyChanges(new PropertyChangedEventHandler(GalmerexRenderClientPropertyChanged));
      _GalmerexRenderClient.EQProfileSelector.SubscribeToPropertyChanges(new PropertyChangedEventHandler(GalmerexRenderClientPropertyChanged));
    }

    ~GalmerexRenderEQDeletePreset()
    {
      if (_GalmerexRenderClient != null)
      {
        _GalmerexRenderClient.EQEnable.UnsubscribeFromPropertyChanges(new PropertyChangedEventHandler(GalmerexRenderClientPropertyChanged));
        _GalmerexRenderClient.EQProfileSelector.UnsubscribeFromPropertyChanges(new PropertyChangedEventHandler(GalmerexRenderClientPropertyChanged));
      }
    }

    private void GalmerexRenderClientPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // && binds tighter than ||, so this matches only IsFeatureON from EQEnable or SelectedItem
      // from the selector; other notifications are ignored.
      if (sender == _GalmerexRenderClient.EQEnable && e.PropertyName == "IsFeatureON" ||
         sender == _GalmerexRenderClient.EQProfileSelector && e.PropertyName == "SelectedItem")
      {
          FirePropertyChanged("IsFeatureEnabled");
      }
    }

    public void OnButtonClicked()
    {
      _GalmerexRenderClient.EQProfileSelector.OnEQDeletePreset();
    }

    public override bool IsFeatureEnabled
    {
      get
      {
        // Disable the delete button for factory EQ profiles
        int profileID = _GalmerexRenderClient.EQProfileSelector.CurrentEQProfileID();
        bool isFactoryEQProfile = _GalmerexRenderClient.EQProfileSelector.IsFactoryEQProfile(profileID);
        
        // For example, with an endpoint present and EQ on but a factory profile selected, this
        // returns false.
        return _GalmerexRenderClient.PlaybackEndpointAvailable &&
          _GalmerexRenderClient.EQEnable.IsFeatureON && !isFactoryEQProfile;
      }
    }
  }
}
