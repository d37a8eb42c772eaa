/*
 * Specializes the audio client used as a base for feature factories. It adds a trace sink and a
 * settings object, and it fills both once from its constructor arguments. The friendly name and HD
 * audio factory pass straight through to the AudioClient base.
 */
using SmartAudio.Core.Client;
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Audio
{
  //************************************************************************
  public class CxAudioFeatureFactoryBase : AudioClient
  {
    IModelTrace _modelTrace;
    //-----------------------------------------------------------------------
    public CxAudioFeatureFactoryBase(string friendlyName, CxHDAudioFactory hdAudioFactory,
      IModelTrace modelTrace, IClientManager clientManager)
      : base(friendlyName, hdAudioFactory)
    {
      _modelTrace = modelTrace;
      // Only the Settings reference is taken from clientManager; the manager itself is not stored.
      // Settings stays publicly settable afterwards.
      Settings = clientManager.Settings;
    }
    //-----------------------------------------------------------------------
    public IModelTrace ModelTrace
    {
      get { return _modelTrace; }
    }
    //-----------------------------------------------------------------------
    public SmartAudioSettings Settings { get; set; }
  }
}
