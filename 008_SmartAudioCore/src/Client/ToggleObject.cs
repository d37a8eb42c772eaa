/*
 * Gives an audio client an on/off state held in a public field, off by default, with a virtual
 * property that subclasses can override.
 */
using System;

using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    public class ToggleObject: AudioClient
    {
        //Declarations
        public bool _isFeatureON = false;

        //Constructor
        public ToggleObject(String uniqudID, CxHDAudioFactory audioFactory)
            : base(uniqudID, audioFactory)
        {}

        //properties
        public virtual bool IsFeatureON
        {
            get { return _isFeatureON; }
            set { _isFeatureON = value; }
        }
    }
}
