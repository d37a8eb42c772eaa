/*
 * Relays each category and feature step of loading to whatever handlers subscribe, and lets them
 * answer with a boolean. Each Fire_ method invokes its matching event and returns the handler's
 * answer, or true when no handler is attached, so an unobserved step never reports a refusal.
 * FinishedAddingFeatures is a plain settable flag with no logic attached.
 */
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Client;

namespace SmartAudio.Core
{
    //Allows other features to loaded by the main audio form using events
    public class FeatureFactoryBase : IFeatureFactory
    {
        /// <summary>
        /// Each event has exactly one Fire_ method that raises it; OnAddFirstFeatureItem is raised
        /// by Fire_AddedFirstFeatureItem.
        /// </summary>
        public event AddingNewCategoryHandler OnAddingNewCategory;
        public event AddedNewCategoryHandler OnAddedNewCategory;
        public event AddingNewFeatureHandler OnAddingNewFeature;
        public event AddedNewFeatureItemHandler OnAddedNewFeature;
        public event RemovingNewFeatureHandler OnRemovingNewFeature;
        public event RemovedNewFeatureHandler OnRemovedNewFeature;
        public event AddedFirstFeatureItemHandler OnAddFirstFeatureItem;
        public event AddedLastFeatureItemHandler OnAddedLastFeatureItem;
        public event AddingFirstFeatureItemHandler OnAddingFirstFeatureItem;
        public event AddingLastFeatureItemHandler OnAddingLastFeatureItem;
        public bool FinishedAddingFeatures { get; set; }
        public bool Fire_AddingNewCategory(AudioClientCategory category, IClientManager clientManager)
        {
            // With several handlers subscribed, all run in subscription order and only the last
            // one's return value comes back; handlers answering false and then true give true.
            return ((OnAddingNewCategory == null) || OnAddingNewCategory(category, clientManager));
        }

        public bool Fire_AddedNewCategory(AudioClientCategory category, IClientManager clientManager)
        {
            // There is no exception handling here: an exception from a handler reaches the caller,
            // and later handlers do not run.
            return ((OnAddedNewCategory == null) || OnAddedNewCategory(category, clientManager));
        }

        public bool Fire_AddingNewFeature(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager)
        {
            // The parent item and client manager are forwarded unchanged, including a null parent.
            return ((OnAddingNewFeature == null) || OnAddingNewFeature(category, audioClient, parentItem, clientManager));
        }

        public bool Fire_AddedNewFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager)
        {
            return ((OnAddedNewFeature == null) || OnAddedNewFeature(category, audioClient, parentItem, clientManager));
        }

        public bool Fire_AddedFirstFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager)
        {
            return ((OnAddFirstFeatureItem == null) || OnAddFirstFeatureItem(category, audioClient, parentItem, clientManager));
        }

        public bool Fire_AddedLastFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager)
        {
            return ((OnAddedLastFeatureItem == null) || OnAddedLastFeatureItem(category, audioClient, parentItem, clientManager));
        }

        public bool Fire_AddingFirstFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager)
        {
            return ((OnAddingFirstFeatureItem == null) || OnAddingFirstFeatureItem(category, audioClient, parentItem, clientManager));
        }

        public bool Fire_AddingLastFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager)
        {
            return ((OnAddingLastFeatureItem == null) || OnAddingLastFeatureItem(category, audioClient, parentItem, clientManager));
        }

        /// <summary>
        /// Removal follows the same pattern: true when no handler is attached, otherwise the last
        /// handler's answer.
        /// </summary>
        public bool Fire_RemovingNewFeature(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager)
        {
            return ((OnRemovingNewFeature == null) || OnRemovingNewFeature(category, audioClient, parentItem, clientManager));
        }

        public bool Fire_RemovedNewFeature(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager)
        {
            return ((OnRemovedNewFeature == null) || OnRemovedNewFeature(category, audioClient, parentItem, clientManager));
        }
    }
}
