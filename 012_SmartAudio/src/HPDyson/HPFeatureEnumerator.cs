/*
 * Extends the base audio feature enumerator, built from a CxHDAudioFactory, with a
 * LanguageSelection created around this instance after the base constructor has run.
 */
using SmartAudio.Core.Client;
using SmartAudio.HP;
using CxHDAudioAPILib;

namespace SmartAudio.HPDyson
{
    public sealed class HPFeatureEnumerator : AudioFeatureEnumerator
    {
        public HPFeatureEnumerator(CxHDAudioFactory audioFactory)
            : base(audioFactory)         
        {            
            LanguageSelection = new LanguageSelection(this);
        }

        public LanguageSelection LanguageSelection
        {
            get;
            set;
        }
    }
}
