/*
 * Base class for simple data readers over a native FDO reader. It keeps the reader pointer and the
 * property name to read, and stores a result type that starts as BLOB and can be changed by
 * subclasses through FdoTypeResult. Dispose leads to Close in both of its paths.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Gis.UI.ExpressionEditor;

namespace AcMapExpressionUI
{
    internal partial class AcMapSimpleReaderDataImpl : ISimpleDataReader, IDisposable
    {
        private unsafe FdoIReader *mReader;

        private FdoDataType mFdoTypeResult;

        private StringHolder mPropName;

        /// <summary>
        /// The constructor is protected, so only derived readers such as the feature reader can
        /// create one. The reader pointer is stored as given.
        /// </summary>
        protected unsafe AcMapSimpleReaderDataImpl(FdoIReader *reader, string propName)
        {
            this.mPropName = new StringHolder(propName);
            this.mReader = reader;
            this.mFdoTypeResult = FdoDataType.FdoDataType_BLOB;
        }

        protected FdoDataType FdoTypeResult
        {
            get
            {
                return this.mFdoTypeResult;
            }
            set
            {
                this.mFdoTypeResult = value;
            }
        }

        private void CloseReader()
        {
            this.Close();
        }

        /// <summary>
        /// Both branches end in Close, either directly or through CloseReader.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool p)
        {
            if (p)
            {
                this.Close();
            }
            else
            {
                this.CloseReader();
            }
        }

        /// <summary>
        /// Suppressing finalisation after Dispose(true) means the cleanup runs only once through
        /// this path.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
