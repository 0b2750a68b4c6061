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
    FdoDataType_Boolean = BOOLEAN,
    FdoDataType_Byte = BYTE,
    FdoDataType_DateTime = DATETIME,
    FdoDataType_Decimal = DECIMAL,
    FdoDataType_Double = DOUBLE,
    FdoDataType_Int16 = INT16,
    FdoDataType_Int32 = INT32,
    FdoDataType_Int64 = INT64,
    FdoDataType_Single = SINGLE,
    FdoDataType_String = STRING,
    FdoDataType_BLOB = BLOB,
    FdoDataType_CLOB = CLOB,
}

/// <summary>An FDO feature reader (handle to the managed reader and the class it reads), with typed getters.</summary>
public unsafe struct FdoIReader
{
    private IntPtr handle;

    public static FdoIReader* Create(OSGeo.FDO.Commands.Feature.IFeatureReader reader, OSGeo.FDO.Schema.ClassDefinition definition)
    {
        FdoIReader* native = (FdoIReader*)Marshal.AllocHGlobal(sizeof(FdoIReader));
        native->handle = GCHandle.ToIntPtr(GCHandle.Alloc(Tuple.Create(reader, definition)));
        return native;
    }

    private Tuple<OSGeo.FDO.Commands.Feature.IFeatureReader, OSGeo.FDO.Schema.ClassDefinition> Target
    {
        get { return (Tuple<OSGeo.FDO.Commands.Feature.IFeatureReader, OSGeo.FDO.Schema.ClassDefinition>)GCHandle.FromIntPtr(handle).Target; }
    }

    private string Text(string name)
    {
        return Target.Item1.GetString(name);
    }

    public bool ReadNext() { return Target.Item1.ReadNext(); }
    public bool IsNull(string name) { return Target.Item1.IsNull(name); }
    public void Close() { Target.Item1.Close(); }

    /// <summary>The data type of a data property of the class (String for any other).</summary>
    public FdoDataType GetDataType(string name)
    {
        foreach (OSGeo.FDO.Schema.PropertyDefinition property in Target.Item2.Properties)
        {
            OSGeo.FDO.Schema.DataPropertyDefinition data = property as OSGeo.FDO.Schema.DataPropertyDefinition;
            if (data != null && data.Name == name)
                return (FdoDataType)Enum.Parse(typeof(FdoDataType), data.DataType.ToString().Substring("DataType_".Length), true);
        }
        return FdoDataType.STRING;
    }

    /// <summary>
    /// Each typed getter parses the text that the managed reader's GetString returns for the
    /// property, using the invariant culture for numbers and dates, so text that does not parse
    /// throws a format exception; FDO's reader returns the typed value it holds.
    /// </summary>
    public bool GetBoolean(string name) { return bool.Parse(Text(name)); }
    public byte GetByte(string name) { return byte.Parse(Text(name), System.Globalization.CultureInfo.InvariantCulture); }
    public short GetInt16(string name) { return short.Parse(Text(name), System.Globalization.CultureInfo.InvariantCulture); }
    public int GetInt32(string name) { return int.Parse(Text(name), System.Globalization.CultureInfo.InvariantCulture); }
    public long GetInt64(string name) { return long.Parse(Text(name), System.Globalization.CultureInfo.InvariantCulture); }
    public float GetSingle(string name) { return float.Parse(Text(name), System.Globalization.CultureInfo.InvariantCulture); }
    public double GetDouble(string name) { return double.Parse(Text(name), System.Globalization.CultureInfo.InvariantCulture); }
    public DateTime GetDateTime(string name) { return DateTime.Parse(Text(name), System.Globalization.CultureInfo.InvariantCulture); }
    public string GetString(string name) { return Text(name); }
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

/// <summary>
/// Empty here: FDO's filter holds a parsed expression, and this stub holds none.
/// </summary>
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
        // The names are fixed to File, Username and Password for every connection and provider,
        // and are built once; an FDO provider's dictionary lists that provider's own properties.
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
