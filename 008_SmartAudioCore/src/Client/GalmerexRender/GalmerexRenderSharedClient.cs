/*
 * One AudioClient type serves the main, Speakers/Headphones and Equalizer page entries. Each
 * instance wraps the same GalmerexRenderClient and differs only in its ClientType, which selects
 * the header text.
 */
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client.GalmerexRender
{
  public class GalmerexRenderSharedClient : AudioClient
  {
    public enum ClientType
    {
      GalmerexRenderMainPage = 0,
      GalmerexRenderSpeakersHeadphonesPage = 1,
      GalmerexRenderEqualizerPage = 2,
    }


    /// <summary>
    /// Set once in the constructor; it decides which page this instance represents.
    /// </summary>
    ClientType _sharedGalmerexRenderClientType;
    public GalmerexRenderClient _sharedGalmerexRenderClient;

    public GalmerexRenderSharedClient(SmartAudio.Core.Interfaces.IClientManager clientManager, GalmerexRenderClient galmerexClient, ClientType galmerexRenderClientType)
      : base("Callario Render Shared Client", clientManager.AudioFactory)
    {
      _sharedGalmerexRenderClient = galmerexClient;
      _sharedGalmerexRenderClientType = galmerexRenderClientType;
    }

    public GalmerexRenderClient GalmerexRenderClient
    {
      get { return _sharedGalmerexRenderClient; }
    }

    public override string HeaderText
    {
      get 
      {
        // The main-page type and any unlisted value fall through to an empty header.
        switch (_sharedGalmerexRenderClientType)
        {
          case ClientType.GalmerexRenderSpeakersHeadphonesPage:
            return "Callario";
          case ClientType.GalmerexRenderEqualizerPage:

            return GalmerexRenderLocalizableStrings.NamedStrings.Equalizer;
        }
        return "";
      }
    }
  }
}
