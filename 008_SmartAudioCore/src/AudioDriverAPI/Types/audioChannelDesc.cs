/*
 * Describes which channel counts the device supports: after a leading size field come four int
 * flags, for two, four, six and eight channels, packed with no padding.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace SmartAudio.Core.AudioDriverAPI.Types
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct audioChannelDesc
	{
		public int SizeOfStruct;
		public int IsSupportedTwoChannel;
		public int IsSupportedFourChannel;
		public int IsSupportedSixChannel;
		public int IsSupportedEightChannel;
	}
}
