/*
 * Declares Win32 interop types: a sequential-layout notification header whose fields keep native
 * order, and codes for window, list view and header control messages.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Gis.Map.AsciiImport.Utils
{
    #region API Call structures and enumerations

    /// <summary>
    /// Header of a notification message
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct NMHDR
    {
        public IntPtr hwndFrom;
        public int idFrom;
        public int code;
    };

    internal enum WindowMessages
    {
        WM_HSCROLL = 0x0114,
        WM_VSCROLL = 0x0115,
        WM_SIZE = 0x0005,
        WM_NOTIFY = 0x004E,
        WM_KILLFOCUS = 0x0008,
        LVM_FIRST = 0x1000, // ListView messages
        /// <summary>
        /// Resolves to 0x103B, 59 past the list view base.
        /// </summary>
        LVM_GETCOLUMNORDERARRAY = LVM_FIRST + 59,
        HDN_FIRST = (-300),
        /// <summary>
        /// Header notifications count down from HDN_FIRST, so this is -310, and the item-changing
        /// codes are -300 and -320.
        /// </summary>
        HDN_BEGINDRAG = (HDN_FIRST - 10),
        HDN_ITEMCHANGINGA = (HDN_FIRST - 0),
		HDN_ITEMCHANGINGW = (HDN_FIRST - 20)
    };

    #endregion
}
