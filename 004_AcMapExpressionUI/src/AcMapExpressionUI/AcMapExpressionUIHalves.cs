/*
 * Low-level helpers behind the expression UI. cia frees the native name vector the evaluator
 * context owns, and DrawLineString draws a contour's points as consecutive segments. The reader
 * wrapper returns each value of one property boxed by its FDO data type, with ReadNext advancing
 * the row that ReadValue reads and Close ending the reader. GetFeatureSource takes ownership of a
 * native string and uses it to look up a feature source.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Gis.Map.Platform;

namespace AcMapExpressionUI
{
    public partial class AcMapEvaluatorContextImp
    {
        /// <summary>Frees the name vector the context owns.</summary>
        private unsafe void cia()
        {
            // Both checks guard the free, and the pointer is cleared and the flag reset
            // afterwards, so a second call does nothing.
            if (this.mNeedsDeleteVector && this.mCSnames != null)
            {
                // The GCHandle stored in the vector is freed before the vector is deleted, because
                // the handle is read from the vector.
                GCHandle.FromIntPtr(this.mCSnames->handle).Free();
                Module1.delete(this.mCSnames);
                this.mCSnames = null;
                this.mNeedsDeleteVector = false;
            }
        }

        /// <summary>Draws one contour element (a 32-bit pointer to its points, x y z each, and their count).</summary>
        private unsafe void DrawLineString(int element)
        {
            // The element holds a pointer to packed x y z triples followed by an int count. With a
            // count of 3, the segments 0→1 and 1→2 are drawn, and a count of 0 or 1 draws nothing.
            double* points = (double*)(nint)(*(int*)(nint)element);
            int count = *(int*)(nint)(element + 4);
            for (int i = 1; i < count; i++)
            {
                double* from = points + 3 * (i - 1);
                double* to = points + 3 * i;
                AcEdFunctions.acedGrDraw(new[] { from[0], from[1], from[2] }, new[] { to[0], to[1], to[2] }, 7, 0);
            }
        }
    }

    /// <summary>Reads one property's values: null for a null value, else the value of the property's type.</summary>
    internal partial class AcMapSimpleReaderDataImpl
    {
        public virtual unsafe bool ReadNext()
        {
            return this.mReader->ReadNext();
        }

        public virtual unsafe object ReadValue()
        {
            string name = this.mPropName.ToManagedString();
            if (this.mReader->IsNull(name))
            {
                return null;
            }
            // The type is kept in FdoTypeResult so callers can tell what kind of value was
            // returned.
            this.FdoTypeResult = this.mReader->GetDataType(name);
            switch (this.FdoTypeResult)
            {
                case FdoDataType.FdoDataType_Boolean: return this.mReader->GetBoolean(name);
                case FdoDataType.FdoDataType_Byte: return this.mReader->GetByte(name);
                case FdoDataType.FdoDataType_DateTime: return this.mReader->GetDateTime(name);
                // Decimal values are read through GetDouble and come back as double.
                case FdoDataType.FdoDataType_Decimal:
                case FdoDataType.FdoDataType_Double: return this.mReader->GetDouble(name);
                case FdoDataType.FdoDataType_Int16: return this.mReader->GetInt16(name);
                case FdoDataType.FdoDataType_Int32: return this.mReader->GetInt32(name);
                case FdoDataType.FdoDataType_Int64: return this.mReader->GetInt64(name);
                case FdoDataType.FdoDataType_Single: return this.mReader->GetSingle(name);
                // Every type not listed, strings included, is read with GetString.
                default: return this.mReader->GetString(name);
            }
        }

        public unsafe void Close()
        {
            this.mReader->Close();
        }
    }

    internal partial class AcMapExpressionUtils
    {
        /// <summary>The drawing's feature source of that name, or null.</summary>
        internal static unsafe IGWSFeatureSource* GetFeatureSource(char* name)
        {
            // The native buffer is copied into a managed string before it is freed, so the caller
            // must not free or reuse name after this call.
            string featureSource = new string(name);
            Marshal.FreeHGlobal((IntPtr)name);
            return (IGWSFeatureSource*)GwsHandles.ToNative(AcMapMap.GetCurrentMap().GetGws().FeatureSourceCollection.Find(featureSource));
        }
    }
}
