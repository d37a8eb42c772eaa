/*
 * Checks how the mixer's endpoint enumerator, reached through MixerSettings, sorts endpoint state
 * changes. A default-format change for a known endpoint raises OnDeviceFormatChanged with that
 * endpoint, one for an ID that matches no endpoint raises nothing, and any other change raises
 * OnRefreshEndpoints.
 */
using System.Collections.Generic;
using System.Linq;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Audio.Endpoints;
using SmartAudio.Core.Client;
using Xunit;

namespace SmartAudio.Tests
{
    public class AudioFeatureTests
    {
        private readonly CxHDAudioFactoryClass _factory = new CxHDAudioFactoryClass();

        [Fact]
        public void TheMixerEnumeratorReportsAFormatChangeOfTheNamedEndpointOnly()
        {
            MixerSettings mixerSettings = new MixerSettings(_factory, new ClientManager(_factory));
            AudioEndpointEnumerator enumerator = mixerSettings.EndPointEnumerator;
            List<string> formatChanges = new List<string>();
            List<NewEndPointChange> refreshes = new List<NewEndPointChange>();
            // The handlers only record what each event carries, the short name of each endpoint
            // reported and each refresh state, so the assertions can count the events.
            enumerator.OnDeviceFormatChanged += endPoint => formatChanges.Add(endPoint.EndPoint.ShortName);
            enumerator.OnRefreshEndpoints += (deviceId, newState) => refreshes.Add(newState);

            Assert.True(enumerator.Initialize());
            Assert.Same(enumerator, mixerSettings.EndPointEnumeratorCore);
            // The first render endpoint is taken as the speakers, and its UniqueIdentifier is the
            // ID that the state-change calls below pass.
            string speakersId = ((AudioEndPointClient)enumerator.AvailableRenderEndPoints.First()).UniqueIdentifier;

            enumerator.OnEndPointStateChangedInternal(speakersId, NewEndPointChange.NewEndPointChange_OnDefaultDeviceFormatChange);
            // "unknown" matches no endpoint, so this call must add nothing: the expected list
            // holds the single name from the call above.
            enumerator.OnEndPointStateChangedInternal("unknown", NewEndPointChange.NewEndPointChange_OnDefaultDeviceFormatChange);
            enumerator.OnEndPointStateChangedInternal(speakersId, NewEndPointChange.Plugged);

            Assert.Equal(new[] { "Speakers" }, formatChanges);
            // Neither format change reaches OnRefreshEndpoints, so the Plugged change is the only
            // refresh.
            Assert.Equal(NewEndPointChange.Plugged, Assert.Single(refreshes));
        }
    }
}
