using System;
using System.Runtime.InteropServices;
using System.Windows;
using CLSCompliantAttribute=System.CLSCompliantAttribute;
using System.Security;

namespace Standard
{
    #region Enums
    /// <summary>
    /// These values must match the numeric values of the native enumeration, because they cross the
    /// interop boundary unchanged.
    /// </summary>
    internal enum APPDOCLISTTYPE
    {
        ADLT_RECENT = 0,
        ADLT_FREQUENT = 1,
    }

    /// <summary>
    /// Backed by byte because BLENDFUNCTION stores BlendOp and AlphaFormat as single bytes. A wider
    /// underlying type would shift every field after it.
    /// </summary>
    internal enum AC : byte
    {
        /// <summary>
        /// The value to use for BlendOp.
        /// </summary>
        SRC_OVER = 0x00,
        /// <summary>
        /// The value to use for AlphaFormat when the source bitmap carries per-pixel alpha.
        /// </summary>
        SRC_ALPHA = 0x01,
    }

    /// <summary>
    /// Used for the compression field of a DIB header.
    /// </summary>
    internal enum BI
    {
        /// <summary>
        /// Zero selects uncompressed pixel data.
        /// </summary>
        RGB = 0,
    }
    #endregion

    #region Structs
    /// <summary>
    /// Contains information about the dimensions and colour format of a DIB.
    /// </summary>    
    [StructLayout(LayoutKind.Sequential)]
    internal struct BITMAPINFO
    {
        /// <summary>
        /// A BITMAPINFOHEADER structure that contains information about the dimensions and colour format of a DIB.
        /// </summary>
        public BITMAPINFOHEADER bmiHeader;
        /// <summary>
        /// An RGBQUAD structure that defines the red, green, and blue (RGB) intensity...
        /// </summary>
        public RGBQUAD bmiColors;
    }

    /// <summary>
    /// Sequential layout of four one-byte fields, four bytes in all. Fields must not be reordered
    /// or widened, or the native side reads the wrong bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct BLENDFUNCTION
    {
        /// <summary>
        /// The source blend operation. Currently, the only source and destination blend operation that
        /// has been defined is AC_SRC_OVER.  For details see MSDN ...
        /// </summary>
        public AC BlendOp;
        /// <summary>
        /// Must be zero
        /// </summary>
        public byte BlendFlags;
        /// <summary>
        /// Specifies an alpha transparency value to be used on the entire source bitmap. The SourceConstantAlpha value is
        /// combined with any per-pixel alpha values in the source bitmap. If you set SourceConstantAlpha to 0x00, it is
        /// assumed that your image is transaparent ...
        /// </summary>
        public byte SourceConstantAlpha;
        /// <summary>
        /// The source alpha format (AC)
        /// </summary>
        public AC AlphaFormat;
    }

    /// <summary>
    /// Contains extended status information
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CHANGEFILTERSTRUCT
    {
        /// <summary>
        /// Provide info about the size of the struct
        /// </summary>
        public UInt32 cbSize;
        /// <summary>
        /// Receives extended status info
        /// </summary>
        public MSGFLTINFO ExtStatus;
    }
    #endregion
}
