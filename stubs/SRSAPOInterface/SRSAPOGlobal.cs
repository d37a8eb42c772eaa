// Stand-in for SRSAPOInterface, the SRS audio-processing object's COM library: the engine's root object.
using Interop.SRSAPOInterface;

namespace SRSAPOInterface
{
    /// <summary>
    /// The root object of the SRS engine: the devices it is installed on and the settings of one endpoint.
    /// </summary>
    public interface SRSAPOGlobal
    {
        /// <summary>
        /// The names of the devices the engine is installed on, as an array of strings.
        /// </summary>
        object InstalledDevices { get; }

        /// <summary>
        /// The endpoint ID of an installed device.
        /// </summary>
        string get_EndpointId(string device);

        /// <summary>
        /// The registry key of the endpoint whose settings the sub-objects read and write.
        /// </summary>
        string RegistryPath { set; }

        /// <summary>
        /// The Premium Sound object (an ISRSPremiumSound) of the endpoint.
        /// </summary>
        object PremiumSound { get; }

        /// <summary>
        /// The voice settings (an ISRSVoice) of the endpoint.
        /// </summary>
        object SRSVoice { get; }

        /// <summary>
        /// The speakers the engine tunes for: 0 internal, 2 external.
        /// </summary>
        short SpeakerType { set; }
    }

    /// <summary>
    /// The creatable class of the engine. Its settings are those the simulated machine holds for the endpoint that
    /// RegistryPath names, so every instance pointed at the same endpoint sees the same values.
    /// </summary>
    public class SRSAPOGlobalClass : SRSAPOGlobal
    {
        private string _registryPath = "";

        public object InstalledDevices
        {
            get { return SRSAPOMachine.InstalledDevices(); }
        }

        public string get_EndpointId(string device)
        {
            return SRSAPOMachine.EndpointId(device);
        }

        public string RegistryPath
        {
            set { _registryPath = value ?? ""; }
        }

        public object PremiumSound
        {
            get { return SRSAPOMachine.Endpoint(_registryPath); }
        }

        public object SRSVoice
        {
            get { return SRSAPOMachine.Endpoint(_registryPath).Voice; }
        }

        public short SpeakerType
        {
            set { SRSAPOMachine.Endpoint(_registryPath).SpeakerType = value; }
        }
    }
}
