/*
 * Category node that passes a fixed identifier and the HD Audio factory to AudioClientCategory and
 * adds no behaviour of its own.
 */
namespace SmartAudio.Core.Client
{
    #region Using directives.
    using System.Windows;
    using SmartAudio.Core;
    using SmartAudio.Core.Utilities;
    using SmartAudio.Core.Handlers;
    using System.Windows.Markup;
    using System.Windows.Controls;
    using CxHDAudioAPILib;
using SmartAudio.Localization.Properties;
    #endregion
    
    public sealed class AdvancedCategory : AudioClientCategory
    {
        public AdvancedCategory(CxHDAudioFactory hdAudioFactory)
            : base("SmartAudio_SpeakerCategory", hdAudioFactory)
        {
            return;
        }
    }   
}
