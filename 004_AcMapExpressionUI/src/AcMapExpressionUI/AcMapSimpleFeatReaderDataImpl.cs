/*
 * Turns an FDO reader into a stream of distinct non-null values. Each ReadNext advances the base
 * reader past nulls and repeats and caches the next new value, which ReadValue then returns from
 * the cache.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace AcMapExpressionUI
{
    internal class AcMapSimpleFeatReaderDataImpl : AcMapSimpleReaderDataImpl
    {
        private Hashtable mCachedDistObjects;

        private ArrayList mCachedObjects;

        private int mIdx;

        /// <summary>
        /// mIdx starts at -1, so ReadValue returns null until the first successful ReadNext.
        /// </summary>
        public unsafe AcMapSimpleFeatReaderDataImpl(FdoIReader* reader, string propName)
            : base(reader, propName)
        {
            this.mCachedDistObjects = new Hashtable();
            this.mCachedObjects = new ArrayList();
            this.mIdx = -1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool ReadNext()
        {
            // Example: for base values A, null, A, B, the successive calls yield A, then B, then
            // false. The null and the second A are skipped without being returned.
            bool flag = base.ReadNext();
            if (flag)
            {
                while (true)
                {
                    object obj = base.ReadValue();
                    // ArrayList.Contains compares values with Equals. The check also keeps
                    // Hashtable.Add from throwing on a duplicate key, because both collections
                    // always hold the same values.
                    if (obj != null && !this.mCachedObjects.Contains(obj))
                    {
                        this.mCachedDistObjects.Add(obj, new object());
                        this.mCachedObjects.Add(obj);
                        this.mIdx = this.mIdx + 1;
                        break;
                    }
                    flag = base.ReadNext();
                    if (!flag)
                        break;
                }
            }
            return flag;
        }

        /// <summary>
        /// Returns the most recently accepted distinct value, looked up by mIdx in mCachedObjects,
        /// or null before the first accepted value.
        /// </summary>
        public override object ReadValue()
        {
            int mIdx = this.mIdx;
            object result;
            if (mIdx == -1)
            {
                result = null;
            }
            else
            {
                result = this.mCachedObjects[mIdx];
            }
            return result;
        }
    }
}
