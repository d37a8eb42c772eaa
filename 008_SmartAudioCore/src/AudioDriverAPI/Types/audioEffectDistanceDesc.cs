/*
 * Holds one double distance for each of the eight speaker positions after an int size field. With
 * default packing, the first double is aligned to offset 8, so the size is 4 + 4 padding + 8 × 8 =
 * 72, the declared Size.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace SmartAudio.Core.AudioDriverAPI.Types
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Size = 72)]
	public struct audioEffectDistanceDesc
	{
		public int SizeOfStucture;
		public double SpeakerLFdistance;
		public double SpeakerRFdistance;
		public double SpeakerCenterdistance;
		public double SpeakerSubdistance;
		public double SpeakerLBdistance;
		public double SpeakerRBdistance;
		public double SpeakerLSdistance;
		public double SpeakerRSdistance;
	}
}
