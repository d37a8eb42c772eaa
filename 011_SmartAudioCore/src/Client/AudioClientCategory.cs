/*
 * Adds three plain settable properties to ClientModule: a nested SubCategory of the same type, a
 * root-item flag and an integer Level.
 */
using System;

using CxHDAudioAPILib;

using SmartAudio.Core.Helpers;
using SmartAudio.Localization;
using SmartAudio.Core;

namespace SmartAudio.Core.Client
{
    public class AudioClientCategory : ClientModule
    {
        public AudioClientCategory(String uniqueID, CxHDAudioFactory audioFactory)
            : base(uniqueID, audioFactory)
        {
        }

        public AudioClientCategory SubCategory { get; set; }

        public Boolean IsRootItem { get; set; }

        public Int32 Level { get; set; }
    }
}
