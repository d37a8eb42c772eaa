using System;

namespace SmartAudio.Core
{
  #region EndpointInfo
  /// <summary>
  /// Holds the basic settings of an audio endpoint.
  /// </summary>
  public class EndpointInfo
  {
    /// <summary>
    /// Default constructor that creates an EndpointInfo object and initializes it to default values.
    /// </summary>
    public EndpointInfo()
    {
      Initialize();
    }

    /// <summary>
    /// Gets or sets the unique identifier of the endpoint.
    /// </summary>
    public String UniqueIdentifier { get; set; }

    /// <summary>
    /// Gets or sets the volume of the endpoint.
    /// </summary>
    public Double Volume { get; set; }

    /// <summary>
    /// Gets or sets the boost of the endpoint.
    /// </summary>
    public Double Boost { get; set; }

    /// <summary>
    /// Gets or sets whether the endpoint is muted.
    /// </summary>
    public Boolean Mute { get; set; }

    /// <summary>
    /// Initializes all endpoint settings.
    /// </summary>
    private void Initialize()
    {
      // An empty identifier means no endpoint has been assigned yet.
      UniqueIdentifier = "";
      Volume = 0;
      Mute = false;
      Boost = 0;
    }
  }
  #endregion // EndpointInfo
}
