/*
 * Holds one int level for each of the eight speaker positions after an int size field; with Pack =
 * 1, nine four-byte ints give exactly the declared Size of 36.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace SmartAudio.Core.AudioDriverAPI.Types
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 36)]
	public struct audioEffectDBDesc
	{
		public int SizeOfStucture;
		public int SpeakerLFDB;
		public int SpeakerRFDB;
		public int SpeakerCenterDB;
		public int SpeakerSubDB;
		public int SpeakerLBDB;
		public int SpeakerRBDB;
		public int SpeakerLSDB;
		public int SpeakerRSDB;
	}
}
