// Stand-in for SRSAPOInterface, the SRS audio-processing object's COM library: the engine as installed on the
// simulated machine, its settings per endpoint kept in memory for the life of the process.
using System;
using System.Collections.Generic;
using SRSAPOInterface;

namespace Interop.SRSAPOInterface
{
    /// <summary>
    /// The engine as installed on the simulated machine: on the codec's speakers, with one set of settings per
    /// endpoint registry key, shared by every engine object.
    /// </summary>
    public static class SRSAPOMachine
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<string, string> _devices = new Dictionary<string, string>
        {
            { "Speakers", "{0.0.0.00000000}.{00000000-0000-0000-0000-000000000001}" }
        };
        private static readonly Dictionary<string, SRSPremiumSoundClass> _endpoints =
            new Dictionary<string, SRSPremiumSoundClass>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The names of the devices the engine is installed on.
        /// </summary>
        public static object[] InstalledDevices()
        {
            return new List<string>(_devices.Keys).ToArray();
        }

        /// <summary>
        /// The endpoint ID of an installed device; throws for another name.
        /// </summary>
        public static string EndpointId(string device)
        {
            return _devices[device];
        }

        /// <summary>
        /// The settings held under an endpoint's registry key, created (all off and zero) at first use.
        /// </summary>
        public static SRSPremiumSoundClass Endpoint(string registryPath)
        {
            lock (_lock)
            {
                SRSPremiumSoundClass endpoint;
                if (!_endpoints.TryGetValue(registryPath, out endpoint))
                {
                    endpoint = new SRSPremiumSoundClass();
                    _endpoints.Add(registryPath, endpoint);
                }
                return endpoint;
            }
        }
    }
}
