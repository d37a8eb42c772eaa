/*
 * Declares the notices that a feature factory raises while it builds its category and feature
 * tree, and the factory contract. Category notices carry the category and the client manager.
 * Feature notices also carry the feature and its parent item. Every notice returns bool, and each
 * Fire_ method takes the same arguments as its delegate and returns a bool to its caller.
 * FinishedAddingFeatures is a settable flag that any holder of the factory can read or change.
 */
using SmartAudio.Core.Client;

namespace SmartAudio.Core.Interfaces
{
    #region Delegates
    /// <summary>
    /// Because these delegates return bool, invoking a multicast instance directly yields only its
    /// last subscriber's result. To weigh every answer, a Fire_ method has to walk
    /// GetInvocationList.
    /// </summary>
    public delegate bool AddingNewCategoryHandler( AudioClientCategory category, IClientManager clientManager );
    public delegate bool AddedNewCategoryHandler( AudioClientCategory category, IClientManager clientManager );
    /// <summary>
    /// The feature and parent are typed as IAudioClient here, while InsertNewFeatureHandler in the
    /// client events uses the concrete AudioClient.
    /// </summary>
    public delegate bool AddingNewFeatureHandler( AudioClientCategory category, IAudioClient audioClient,
                                                  IAudioClient parentItem, IClientManager clientManager );
    public delegate bool AddedNewFeatureItemHandler( AudioClientCategory category, IAudioClient audioClient,
                                                   IAudioClient parentItem, IClientManager clientManager );
    public delegate bool RemovingNewFeatureHandler( AudioClientCategory category, IAudioClient audioClient,
                                                    IAudioClient parentItem, IClientManager clientManager );
    public delegate bool RemovedNewFeatureHandler( AudioClientCategory category, IAudioClient audioClient,
                                                   IAudioClient parentItem, IClientManager clientManager );
    /// <summary>
    /// The four first/last delegates have the same signature as AddingNewFeatureHandler. They are
    /// still distinct types, so one cannot be assigned to another without wrapping.
    /// </summary>
    public delegate bool AddingFirstFeatureItemHandler( AudioClientCategory category, IAudioClient audioClient,
                                                   IAudioClient parentItem, IClientManager clientManager );
    public delegate bool AddingLastFeatureItemHandler( AudioClientCategory category, IAudioClient audioClient,
                                                   IAudioClient parentItem, IClientManager clientManager );
    public delegate bool AddedFirstFeatureItemHandler( AudioClientCategory category, IAudioClient audioClient,
                                                   IAudioClient parentItem, IClientManager clientManager );
    public delegate bool AddedLastFeatureItemHandler( AudioClientCategory category, IAudioClient audioClient,
                                                   IAudioClient parentItem, IClientManager clientManager );
    #endregion

    public interface IFeatureFactory
    {
        bool FinishedAddingFeatures { get; set; }
        event AddingNewCategoryHandler OnAddingNewCategory;
        event AddedNewCategoryHandler OnAddedNewCategory;
        event AddingNewFeatureHandler OnAddingNewFeature;
        event AddedNewFeatureItemHandler OnAddedNewFeature;
        event RemovingNewFeatureHandler OnRemovingNewFeature;
        event RemovedNewFeatureHandler OnRemovedNewFeature;
        /// <summary>
        /// This event is typed AddedFirstFeatureItemHandler, so subscribers need that delegate type
        /// even though the event name drops "ed".
        /// </summary>
        event AddedFirstFeatureItemHandler OnAddFirstFeatureItem;
        event AddedLastFeatureItemHandler OnAddedLastFeatureItem;

        /// <summary>
        /// Each Fire_ method mirrors its delegate's parameters, so a raiser passes the same
        /// category, feature, parent and manager it received.
        /// </summary>
        bool Fire_AddingNewCategory(AudioClientCategory category, IClientManager clientManager);
        bool Fire_AddedNewCategory(AudioClientCategory category, IClientManager clientManager);
        bool Fire_AddingNewFeature(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
        bool Fire_AddedNewFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
        bool Fire_AddedFirstFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
        bool Fire_AddedLastFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
        bool Fire_AddingFirstFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
        bool Fire_AddingLastFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
        bool Fire_RemovingNewFeature(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
        bool Fire_RemovedNewFeature(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);

    }
}
