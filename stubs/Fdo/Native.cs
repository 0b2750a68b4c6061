// Stand-in for FDO's native types that decompiled product code handles through pointers: the data
// type enumeration, data values (a handle to the boxed value; null is the null value), identifier
// collections and filters.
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

/// <summary>A list of identifiers (names).</summary>
public unsafe struct FdoIdentifierCollection
{
    private IntPtr handle;

    public static FdoIdentifierCollection* Create(System.Collections.Generic.IEnumerable<string> names)
    {
        FdoIdentifierCollection* native = (FdoIdentifierCollection*)Marshal.AllocHGlobal(sizeof(FdoIdentifierCollection));
        native->handle = GCHandle.ToIntPtr(GCHandle.Alloc(new System.Collections.Generic.List<string>(names)));
        return native;
    }

    public System.Collections.Generic.List<string> Names
    {
        get { return (System.Collections.Generic.List<string>)GCHandle.FromIntPtr(handle).Target; }
    }
}

public struct FdoFilter
{
}
