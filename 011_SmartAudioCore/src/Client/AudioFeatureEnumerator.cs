/*
 * Adds no members of its own and only passes the fixed label "Audio Feature Enum" and the given
 * factory to the AudioClient base constructor.
 */
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;
using System;

namespace SmartAudio.Core.Client
{
   /// <summary>
   /// Audio feature enumerator client
   /// </summary>
   public sealed class AudioFeatureEnumerator : AudioClient
   {
      public AudioFeatureEnumerator(CxHDAudioFactory audioFactory)
         : base("Audio Feature Enum", audioFactory)
      {}
   }
}
