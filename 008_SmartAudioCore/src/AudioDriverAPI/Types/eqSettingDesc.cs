/*
 * Holds one int value for each of ten equalizer bands, from 30 Hz up to 16 kHz, after a size
 * field, followed by a fixed-length description, all packed with no padding.
 */
using System;
using System.Runtime.InteropServices;

namespace SmartAudio.Core.AudioDriverAPI.Types
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	[Serializable]
	public struct eqSettingDesc
	{
		public int SizeOfStucture;
		public int ValueFor30;
		public int ValueFor60;
		public int ValueFor120;
		public int ValueFor250;
		public int ValueFor500;
		public int ValueFor1K;
		public int ValueFor2K;
		public int ValueFor4K;
		public int ValueFor8K;
		public int ValueFor16K;
		/// <summary>
		/// ByValTStr puts the string inline as a 32-character buffer, Ansi by default here. Longer
		/// text is cut on marshaling, and the buffer keeps room for the terminator.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string desc;
	}
}
