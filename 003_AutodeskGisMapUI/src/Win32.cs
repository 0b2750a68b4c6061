/*
 * Holds Windows message codes for scrolling, painting and list-view messages, set once by the
 * static constructor, next to a SendMessage import from User32.dll.
 */
namespace Autodesk.Gis.Map.UI
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    internal struct Win32
    {
        public static int WM_VSCROLL;
        public static int WM_HSCROLL;
        public static int WM_PAINT;
        public static int LVM_FIRST;
        public static int LVM_SCROLL;
        public static int LVM_GETCOLUMNORDERARRAY;
        /// <summary>
        /// The window handle and both parameters are passed as 32-bit ints.
        /// </summary>
        [DllImport("User32.dll", EntryPoint="SendMessage")]
        public static extern int SendMessage(int hWnd, int msg, int wPar, int lPar);
        /// <summary>
        /// Runs before any member is first used, so the fields hold these codes whenever they are
        /// read.
        /// </summary>
        static Win32()
        {
            WM_VSCROLL = 0x115;
            WM_HSCROLL = 0x114;
            WM_PAINT = 15;
            LVM_FIRST = 0x1000;
            LVM_SCROLL = 0x1014;
            LVM_GETCOLUMNORDERARRAY = 0x103b;
        }
    }
}
