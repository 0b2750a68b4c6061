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

/// <summary>An FDO connection (handle to the managed connection), with its info and schema capabilities.</summary>
public unsafe struct FdoIConnection
{
    private static readonly System.Collections.Generic.Dictionary<object, IntPtr> natives = new System.Collections.Generic.Dictionary<object, IntPtr>();
    private IntPtr handle;

    public static FdoIConnection* FromManaged(OSGeo.FDO.Connections.IConnection connection)
    {
        IntPtr native;
        lock (natives)
        {
            if (!natives.TryGetValue(connection, out native))
            {
                native = Marshal.AllocHGlobal(sizeof(FdoIConnection));
                ((FdoIConnection*)native)->handle = GCHandle.ToIntPtr(GCHandle.Alloc(connection));
                natives[connection] = native;
            }
        }
        return (FdoIConnection*)native;
    }

    public FdoIConnectionInfo* GetConnectionInfo()
    {
        fixed (FdoIConnection* self = &this)
            return (FdoIConnectionInfo*)self;
    }

    public FdoISchemaCapabilities* GetSchemaCapabilities()
    {
        fixed (FdoIConnection* self = &this)
            return (FdoISchemaCapabilities*)self;
    }
}

public unsafe struct FdoIConnectionInfo
{
    private IntPtr handle;

    public FdoIConnectionPropertyDictionary* GetConnectionProperties()
    {
        fixed (FdoIConnectionInfo* self = &this)
            return (FdoIConnectionPropertyDictionary*)self;
    }
}

public unsafe struct FdoIConnectionPropertyDictionary
{
    private static char** names;
    private IntPtr handle;

    /// <summary>The names of the connection properties (the file provider's File, Username and Password).</summary>
    public char** GetPropertyNames(int* count)
    {
        if (names == null)
        {
            string[] all = { "File", "Username", "Password" };
            names = (char**)Marshal.AllocHGlobal(IntPtr.Size * all.Length);
            for (int i = 0; i < all.Length; i++)
                names[i] = (char*)Marshal.StringToHGlobalUni(all[i]);
        }
        *count = 3;
        return names;
    }
}

public struct FdoISchemaCapabilities
{
    private IntPtr handle;
}

public struct FdoStringCollection
{
    private IntPtr handle;
}
