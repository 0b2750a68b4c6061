/*
 * Holds one UTF-16 string either as a managed string or as an unmanaged HGlobal buffer, and
 * converts lazily between the two forms. ToUnmanagedString and GetBuffer produce native buffers
 * that this object owns. ToManagedString reads a buffer back once and caches the result. Dispose
 * frees whatever buffer is held.
 */
using System;
using System.Runtime.InteropServices;

namespace AcMapExpressionUI
{
    internal class StringHolder : IDisposable
    {
        private string mManagedString;

        private unsafe char *mUnManagedString;

        /// <summary>
        /// Copies the native text up to its terminating null. The source pointer is not kept, so
        /// this holder never frees it.
        /// </summary>
        public unsafe StringHolder(char *strVal)
        {
            this.mUnManagedString = null;
            IntPtr intPtr = new IntPtr(strVal);
            this.mManagedString = Marshal.PtrToStringUni(intPtr);
        }

        public unsafe StringHolder(string strVal)
        {
            this.mManagedString = strVal;
            this.mUnManagedString = null;
        }

        private unsafe void ClearUnmanagedString()
        {
            char* mUnManagedString = this.mUnManagedString;
            if (mUnManagedString != null)
            {
                IntPtr ptr = new IntPtr(mUnManagedString);
                Marshal.FreeHGlobal(ptr);
            }
            this.mUnManagedString = null;
        }

        /// <summary>
        /// Discards any earlier buffer and allocates 512 bytes, which is room for 256 UTF-16
        /// characters including the terminator. Clearing the managed string makes the next
        /// ToManagedString read whatever native code writes into the buffer.
        /// </summary>
        public unsafe char* GetBuffer()
        {
            char* mUnManagedString = this.mUnManagedString;
            if (mUnManagedString != null)
            {
                IntPtr ptr = new IntPtr(mUnManagedString);
                Marshal.FreeHGlobal(ptr);
            }
            IntPtr hglobal = Marshal.AllocHGlobal(512);
            this.mUnManagedString = (char*) hglobal.ToPointer();
            this.mManagedString = null;
            return this.mUnManagedString;
        }

        /// <summary>
        /// Allocates the native copy only once. Later calls return the same pointer until GetBuffer
        /// or Dispose replaces or frees it. Callers must not free it themselves.
        /// </summary>
        public unsafe char* ToUnmanagedString()
        {
            if (this.mUnManagedString == null && this.mManagedString != null)
            {
                IntPtr hglobalUni = Marshal.StringToHGlobalUni(this.mManagedString);
                this.mUnManagedString = (char*) hglobalUni.ToPointer();
            }
            return this.mUnManagedString;
        }

        /// <summary>
        /// Converts the buffer only while no managed string is cached. After the first read, later
        /// writes into the buffer are not picked up until GetBuffer is called again.
        /// </summary>
        public unsafe string ToManagedString()
        {
            if (this.mManagedString == null)
            {
                char* mUnManagedString = this.mUnManagedString;
                if (mUnManagedString != null)
                {
                    IntPtr ptr = new IntPtr(mUnManagedString);
                    this.mManagedString = Marshal.PtrToStringUni(ptr);
                }
            }
            return this.mManagedString;
        }

        /// <summary>
        /// Follows the same lazy conversion and caching as ToManagedString and returns the same
        /// instance.
        /// </summary>
        public unsafe string NewManagedString
        {
            get
            {
                if (this.mManagedString == null)
                {
                    char* mUnManagedString = this.mUnManagedString;
                    if (mUnManagedString != null)
                    {
                        IntPtr ptr = new IntPtr(mUnManagedString);
                        this.mManagedString = Marshal.PtrToStringUni(ptr);
                    }
                }
                return this.mManagedString;
            }
        }

        /// <summary>
        /// Both branches free the buffer and reset the pointer to null, so a second Dispose does
        /// nothing.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool p)
        {
            if (p)
            {
                char* mUnManagedString = this.mUnManagedString;
                if (mUnManagedString != null)
                {
                    IntPtr ptr = new IntPtr(mUnManagedString);
                    Marshal.FreeHGlobal(ptr);
                }
                this.mUnManagedString = null;
            }
            else
            {
                this.ClearUnmanagedString();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
