// Stand-in for FDO's native types that decompiled product code handles through pointers: the data
// type enumeration, data values (a handle to the boxed value; null is the null value) and filters.
using System;
using System.Runtime.InteropServices;

public enum FdoDataType
{
    BOOLEAN,
    BYTE,
    DATETIME,
    DECIMAL,
    DOUBLE,
    INT16,
    INT32,
    INT64,
    SINGLE,
    STRING,
    BLOB,
    CLOB,
}

public unsafe struct FdoDataValue
{
    private IntPtr handle;

    public static FdoDataValue* Create(object value)
    {
        FdoDataValue* native = (FdoDataValue*)Marshal.AllocHGlobal(sizeof(FdoDataValue));
        native->handle = GCHandle.ToIntPtr(GCHandle.Alloc(value));
        return native;
    }

    public static void Release(FdoDataValue* value)
    {
        if (value == null)
            return;
        GCHandle.FromIntPtr(value->handle).Free();
        Marshal.FreeHGlobal((IntPtr)value);
    }

    /// <summary>The value, null for a null value.</summary>
    public object Value
    {
        get { return GCHandle.FromIntPtr(handle).Target; }
    }
}

public struct FdoFilter
{
}
