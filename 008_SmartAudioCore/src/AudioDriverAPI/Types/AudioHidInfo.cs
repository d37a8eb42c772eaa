using System;
using System.Runtime.InteropServices;

namespace SmartAudio.Core.AudioDriverAPI.Types
{
    /// <summary>
    /// No StructLayout attribute, so the struct gets the default sequential layout with natural
    /// alignment; the field order must stay as the driver expects.
    /// </summary>
    public struct AudioHidInfo
    {
        /// <summary>
        /// Holds the marshalled size of this struct, which includes the nested Unicode block and
        /// the fixed-length version strings.
        /// </summary>
        public int SizeOfStucture;                  		// sizeof (CX_AUDIO_HID_INFO)
        public uint ChipCode;                  		// audio chip code
        public UInt16 UsbVendorId;                        // Usb VendorID
        public UInt16 UsbProductId;                       // Usb ProductID
        public UInt16 UsbRevision;                        // Usb revision
        /// <summary>
        /// Embedded inline, not as a pointer, so its 3 × 126 wide characters count toward the outer
        /// struct size.
        /// </summary>
        public Unicode UnicodeStrings;					         // unicode strings
        /// <summary>
        /// The three version strings are fixed inline buffers of 28, 28 and 9 characters; resizing
        /// any of them moves the fields after it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
        public string LibraryVersion;							// library version in ASCII 
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
        public string FirmwareVersion;							// Firmware version in ASCII
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string PatchVersion;						       	// patch version in ASCII

        /// <summary>
        /// CharSet.Unicode makes each ByValTStr here two bytes per character, while the outer
        /// struct keeps the default ANSI marshalling for its own strings.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct Unicode
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 126)]
            public string ManufacturerName;	// vendor string
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 126)]
            public string ProductName;				// product string
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 126)]
            public string SerialNumber;				// serial number
        }
    }
}
