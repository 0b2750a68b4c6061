/*
 * Declares Win32 interop for the common open/save dialog and for sizing, moving, parenting and
 * enabling windows. The structs keep native field order so user32 and comdlg32 can read and write
 * them directly. A dialog call fills an OPENFILENAME_I whose lpstrFile comes from a CharBuffer.
 * The buffer is filled with PutString, copied to native memory with AllocCoTaskMem, passed to
 * GetOpenFileName or GetSaveFileName, then copied back with PutCoTaskMem and read with GetString.
 * The caller owns the native memory and must free it with Marshal.FreeCoTaskMem.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Autodesk.Gis.Map.Survey.UI.NativeMethods
{
    /// <summary>
    /// OFN_* flags of the Win32 open/save dialog.
    /// </summary>
    [Flags]
    public enum OpenFileNameFlags
    {
        /// <summary>
        /// These are combined with | and cast to int to fill OPENFILENAME_I.Flags.
        /// </summary>
        ReadOnly = 0x1,
        OverWritePrompt = 0x2,
        HideReadOnly = 0x4,
        NoChangeDir = 0x8,
        ShowHelp = 0x10,
        Enablehook = 0x20,
        NoValidate = 0x100,
        AllowMultiSelect = 0x200,
        PathMustExist = 0x800,
        FileMustExist = 0x1000,
        Explorer = 0x80000,
        NoDereferenceLinks = 0x100000,
        EnableSizing = 0x800000,
    }

    /// <summary>
    /// SetWindowPos flags: resize only (no move, keep Z order) or move only (no size, keep Z order).
    /// </summary>
    [Flags]
    public enum SetWindowPosFlags
    {
        SWP_USESIZE = 0x2 | 0x4,
        SWP_USEMOVE = 0x1 | 0x4,
    }

    /// <summary>
    /// Sequential layout matches the native RECT, so GetWindowRect and GetClientRect can fill it by
    /// ref.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;

        /// <summary>
        /// For example, left 10 and right 110 give 100. Setting Width keeps left and moves right.
        /// </summary>
        public int Width
        {
            get { return right - left; }
            set { right = left + value; }
        }

        /// <summary>
        /// Setting Height keeps top and moves bottom.
        /// </summary>
        public int Height
        {
            get { return bottom - top; }
            set { bottom = top + value; }
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NMHDR
    {
        public IntPtr hwndFrom;
        public IntPtr idFrom;
        public int code;
    }

    /// <summary>
    /// WM_NOTIFY data of the open/save dialog; OPENFILENAME points at the dialog's OPENFILENAME.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct OFNOTIFY
    {
        /// <summary>
        /// hdr comes first, so a WM_NOTIFY lParam can be read as either NMHDR or OFNOTIFY.
        /// </summary>
        public NMHDR hdr;
        public IntPtr OPENFILENAME;
        public IntPtr fileNameShareViolation;
    }

    public static class UnsafeNativeMethods
    {
        /// <summary>
        /// Used as the dialog hook. The delegate stays reachable through lpfnHook for as long as
        /// the OPENFILENAME_I object does.
        /// </summary>
        public delegate IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// It is a class, not a struct, so it is passed by reference and the dialog's writes come
        /// back. lStructSize must hold Marshal.SizeOf of this class before the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class OPENFILENAME_I
        {
            public int lStructSize;
            public IntPtr hwndOwner;
            public IntPtr hInstance;
            public string lpstrFilter;
            public IntPtr lpstrCustomFilter;
            public int nMaxCustFilter;
            public int nFilterIndex;
            /// <summary>
            /// lpstrFile is an IntPtr because the dialog writes into it. nMaxFile is its size in
            /// characters.
            /// </summary>
            public IntPtr lpstrFile;
            public int nMaxFile;
            public IntPtr lpstrFileTitle;
            public int nMaxFileTitle;
            public string lpstrInitialDir;
            public string lpstrTitle;
            public int Flags;
            public short nFileOffset;
            public short nFileExtension;
            public string lpstrDefExt;
            public IntPtr lCustData;
            public WndProc lpfnHook;
            public string lpTemplateName;
            public IntPtr pvReserved;
            public int dwReserved;
            public int FlagsEx;
        }

        /// <summary>
        /// A character buffer passed to the dialog as native memory; strings are read and written
        /// one after another, each ended by a null character.
        /// </summary>
        public class CharBuffer
        {
            private readonly char[] buffer;
            /// <summary>
            /// offset is one cursor shared by reads and writes.
            /// </summary>
            private int offset;

            private CharBuffer(int size)
            {
                buffer = new char[size];
            }

            public static CharBuffer CreateBuffer(int size)
            {
                return new CharBuffer(size);
            }

            public IntPtr AllocCoTaskMem()
            {
                // Each char takes two bytes, so 260 chars allocate 520 bytes.
                IntPtr result = Marshal.AllocCoTaskMem(buffer.Length * 2);
                Marshal.Copy(buffer, 0, result, buffer.Length);
                return result;
            }

            public void PutCoTaskMem(IntPtr ptr)
            {
                // The native block must hold at least buffer.Length chars. Resetting offset makes
                // the next GetString read from the start.
                Marshal.Copy(ptr, buffer, 0, buffer.Length);
                offset = 0;
            }

            /// <summary>
            /// For "dir\0a\0b\0\0", successive calls give "dir", "a", "b", then "". With no null
            /// left, the call returns the rest and later calls return "".
            /// </summary>
            public string GetString()
            {
                int end = offset;
                while (end < buffer.Length && buffer[end] != '\0')
                    end++;
                string result = new string(buffer, offset, end - offset);
                offset = Math.Min(end + 1, buffer.Length);
                return result;
            }

            public void PutString(string value)
            {
                // A string longer than the space left is cut, and the terminator is written only
                // if room remains. For example, size 5 with "abcdef" stores "abcde" with no null.
                int count = Math.Min(value.Length, buffer.Length - offset);
                value.CopyTo(0, buffer, offset, count);
                offset += count;
                if (offset < buffer.Length)
                    buffer[offset++] = '\0';
            }
        }

        /// <summary>
        /// A false return also means the user cancelled. SetLastError lets
        /// Marshal.GetLastWin32Error be read afterwards.
        /// </summary>
        [DllImport("comdlg32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetOpenFileName([In, Out] OPENFILENAME_I ofn);

        [DllImport("comdlg32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetSaveFileName([In, Out] OPENFILENAME_I ofn);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetModuleHandle(string moduleName);

        /// <summary>
        /// The StringBuilder overload suits messages that write text into lParam. Its capacity must
        /// be large enough for that text.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, StringBuilder lParam);

        /// <summary>
        /// HandleRef keeps the window's owner alive until the call returns.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr GetDlgItem(IntPtr hDlg, int controlId);

        [DllImport("user32.dll")]
        public static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        public static extern bool IsWindowEnabled(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool EnableWindow(IntPtr hWnd, bool enable);

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SetWindowPosFlags flags);

        [DllImport("user32.dll")]
        public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);

        /// <summary>
        /// The client rectangle starts at 0,0, so its Width and Height give the client size.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetClientRect(IntPtr hWnd, ref RECT rect);

        /// <summary>
        /// The point is converted in place from screen to client coordinates.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ScreenToClient(IntPtr hWnd, ref POINT point);

        [DllImport("user32.dll")]
        public static extern IntPtr SetFocus(IntPtr hWnd);
    }
}
