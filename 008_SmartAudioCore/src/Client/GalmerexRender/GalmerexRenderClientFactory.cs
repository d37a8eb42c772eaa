using System;
using SmartAudio.Core.Client.GalmerexRender;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client.GalmerexRender
{
  /// <summary>
  /// Builds the shared GalmerexRender client and its page clients lazily, then adds the main-page
  /// entry and the EQ entry once each as the panel's pages are populated.
  /// </summary>
  public sealed class GalmerexRenderClientFactory : FeatureFactoryBase
  {
    /// <summary>
    /// Guards CreateObjects so all page clients share one GalmerexRenderClient no matter which
    /// handler runs first.
    /// </summary>
    bool _ObjectsCreated;
    bool _MainPageInitialized;
    bool _GalmerexRenderPageInitialized;
    bool _EQPageInitialized;

    public GalmerexRenderClient _GalmerexRenderClient;

    GalmerexRenderSharedClient _GalmerexRenderMainPageClient;
    GalmerexRenderSharedClient _GalmerexRenderSpeakersHeadphonesClient;
    Separator _Separator;
    GalmerexRenderSharedClient _GalmerexRenderEQClient;

    public GalmerexRenderClientFactory()
    {
      try
      {
        _ObjectsCreated = false;
        _MainPageInitialized = false;
        _GalmerexRenderPageInitialized = false;
        _EQPageInitialized = false;
        _GalmerexRenderClient = null;
        _GalmerexRenderMainPageClient = null;
        _GalmerexRenderSpeakersHeadphonesClient = null;

        _Separator = null;

        _GalmerexRenderEQClient = null;
        
        OnAddingFirstFeatureItem +=
          new SmartAudio.Core.Interfaces.AddingFirstFeatureItemHandler(GalmerexRenderClientFactory_OnAddingFirstFeatureItem);
        
        OnAddFirstFeatureItem +=
          new SmartAudio.Core.Interfaces.AddedFirstFeatureItemHandler(GalmerexRenderClientFactory_OnAddFirstFeatureItem);
      
      }
      catch (System.Exception ex)
      {
        SmartAudioLog.Log("GalmerexRenderClientFactory::GalmerexRenderClientFactory()", Severity.FATALERROR, ex);
      }
    }

    ~GalmerexRenderClientFactory()
    {
    }

    private bool GalmerexRenderClientFactory_OnAddFirstFeatureItem(AudioClientCategory category,
        SmartAudio.Core.Interfaces.IAudioClient audioClient,
        SmartAudio.Core.Interfaces.IAudioClient parentItem,
        SmartAudio.Core.Interfaces.IClientManager clientManager)
    {
      try
      {
        // wait until the first client item is added to add the separator and main page client

        if (parentItem.UniqueID == "Main Client")
        {
          // Only acts once the main page already has a child, so the separator and
          // speaker-enhancement entry go after the first item rather than at the top.
          if (parentItem.ChildItems.Count >= 1)
          {
            if (!_MainPageInitialized)
            {
              // Set before the work so a failure inside still stops the entries from being added a
              // second time.
              _MainPageInitialized = true;

              // Either handler may fire first, so both call CreateObjects, which only builds the
              // objects on its first call.
              CreateObjects(clientManager);

              if (true == GalmerexRenderClient.IsGalmerexRenderInstalled())
              {
                // add the seperator and main page client
                _Separator = new Separator(clientManager.AudioFactory);
                _Separator.SpaceBelow = 20;

                parentItem.SimpleAddChildItem(_Separator, true, clientManager, category, false);
                // Handler and UniqueID must be set before the client is added so the page wiring
                // sees them.
                _GalmerexRenderMainPageClient.Handler = "Callario Render Main Page Handler";
                _GalmerexRenderMainPageClient.UniqueID = "Main Page Speaker Enhancement";

                parentItem.SimpleAddChildItem(_GalmerexRenderMainPageClient, true, clientManager, category, true);
                _GalmerexRenderMainPageClient.IsFeatureVisible = true;
                _Separator.IsFeatureVisible = true;

                SmartAudioLog.Log("GalmerexRenderClientFactory::GalmerexRenderClientFactory_OnAddedNewFeature()", Severity.INFORMATION, "GalmerexRender Main page client installed");
              }
            }
          }
        }
      }
      catch (System.Exception ex)
      {
        SmartAudioLog.Log("GalmerexRenderClientFactory::GalmerexRenderClientFactory_OnAddedNewFeature()", Severity.FATALERROR, ex);
      }
      // Always returns true, even after a logged exception, so a failure here never stops other
      // features from being added.
      return true;
    }
    
    private bool GalmerexRenderClientFactory_OnAddingFirstFeatureItem(AudioClientCategory category,
      SmartAudio.Core.Interfaces.IAudioClient audioClient, 
      SmartAudio.Core.Interfaces.IAudioClient parentItem,
      SmartAudio.Core.Interfaces.IClientManager clientManager)
    {
      try
      {
        // check if this is the first Callario Render client being added for the Speaker page.
        if (parentItem.UniqueID == "Speakers Client")
        {
          if (!_GalmerexRenderPageInitialized)
          {
            // The flags are set before the install check, so when GalmerexRender is not installed
            // the EQ entry is never retried for later Speakers items.
            _GalmerexRenderPageInitialized = true;
            CreateObjects(clientManager);
          }

          if (!_EQPageInitialized)
          {
            _EQPageInitialized = true;

            // add the EQ client
            if (true == GalmerexRenderClient.IsGalmerexRenderInstalled())
            {
              _GalmerexRenderEQClient.Handler = "Callario Render EQ Page Handler";
              parentItem.SimpleAddChildItem(_GalmerexRenderEQClient, true, clientManager, category, false);

              SmartAudioLog.Log("GalmerexRenderClientFactory::GalmerexRenderClientFactory_OnAddedNewFeature()", Severity.INFORMATION, "GalmerexRender EQ client installed");
            }

            // Set even when nothing was added, so the factory counts as finished on the first
            // Speakers item either way.
            FinishedAddingFeatures = true;
          }
        }
      }
      catch (System.Exception ex)
      {
        SmartAudioLog.Log("GalmerexRenderClientFactory::GalmerexRenderClientFactory_OnAddingFirstFeatureItem()", Severity.FATALERROR, ex);
      }
      return true;
    }

    /// <summary>
    /// Creates all three page clients around one GalmerexRenderClient; later calls do nothing, so
    /// the first clientManager passed in is the one used.
    /// </summary>
    public void CreateObjects(SmartAudio.Core.Interfaces.IClientManager clientManager)
    {
      if (!_ObjectsCreated)
      {
        _GalmerexRenderClient = new GalmerexRenderClient(clientManager);
        _GalmerexRenderMainPageClient = new GalmerexRenderSharedClient(clientManager, _GalmerexRenderClient, GalmerexRenderSharedClient.ClientType.GalmerexRenderMainPage);
        _GalmerexRenderSpeakersHeadphonesClient = new GalmerexRenderSharedClient(clientManager, _GalmerexRenderClient, GalmerexRenderSharedClient.ClientType.GalmerexRenderSpeakersHeadphonesPage);
        _GalmerexRenderEQClient = new GalmerexRenderSharedClient(clientManager, _GalmerexRenderClient, GalmerexRenderSharedClient.ClientType.GalmerexRenderEqualizerPage);

        _ObjectsCreated = true;
      }
    }
  }
}
