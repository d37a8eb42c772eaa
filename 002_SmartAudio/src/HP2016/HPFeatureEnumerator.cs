/*
 * Extends the base audio feature enumerator, which is built from a CxHDAudioFactory, with a
 * LanguageSelection object that is created during construction and exposed through a settable
 * property.
 */
using SmartAudio.Core.Client;
using CxHDAudioAPILib;
using System.Xml.XPath;
using SmartAudio.Callario;
using SmartAudio.Core;
using SmartAudio.Core.Audio;
using SmartAudio.HP;
using System.Runtime.CompilerServices;
using SmartAudio.Localization;
using System.Windows;
using System.Windows.Controls;
using SA3_SSP_CallarioController;

namespace SmartAudio.HP2016
{
    public sealed class HPFeatureEnumerator : AudioFeatureEnumerator
    {
        #region Public Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public HPFeatureEnumerator(CxHDAudioFactory audioFactory)
            : base(audioFactory)
        {
            // This runs after the base constructor, so the LanguageSelection is given an
            // enumerator whose base part is already set up.
            this.LanguageSelection = new LanguageSelection(this);
        }

        public LanguageSelection LanguageSelection { get; set; }

        #endregion
    }
}
