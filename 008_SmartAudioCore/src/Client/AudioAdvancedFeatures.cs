/*
 * Defines a root audio client that is handled as a tab container and whose header text is the
 * localized advanced-features string.
 */
using CxHDAudioAPILib;
using System;

namespace SmartAudio.Core.Client
{
    public class AudioAdvancedFeatures : AudioClient
    {
        public AudioAdvancedFeatures(CxHDAudioFactory audioFactory)
            : base("Advanced Features Client Collection", audioFactory)
        {
            IsRootItem = true;
            this.Handler = "Tab Container";
        }

        #region Properties
        public override String HeaderText { get { return SmartAudio.Localization.Properties.Resources.SA_ADVANCED; } }
        #endregion
    }
}
