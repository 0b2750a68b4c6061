using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>The native functions this assembly calls: the host's editor functions and its own helpers.</summary>
internal unsafe partial class Module1
{
    private static readonly Dictionary<int, object> featureIds = new Dictionary<int, object>();

    internal static int acedSSSetFirst(int pset, int unhighlight)
    {
        return AcEdFunctions.acedSSSetFirst(pset, unhighlight);
    }

    internal static void acedUpdateDisplay()
    {
        AcEdFunctions.acedUpdateDisplay();
    }

    /// <summary>Copies the feature id held under one handle to another.</summary>
    internal static void CopyFeatureId(int destination, int source)
    {
        object id;
        if (featureIds.TryGetValue(source, out id))
            featureIds[destination] = id;
        else
            featureIds.Remove(destination);
    }

    /// <summary>
    /// Orders two values: null first, then numbers by value, dates by time, anything else by its
    /// invariant text (ordinal).
    /// </summary>
    internal static int CompareDataValues(FdoDataValue* left, FdoDataValue* right)
    {
        object x = left != null ? left->Value : null;
        object y = right != null ? right->Value : null;
        if (x == null || y == null)
            return (x == null ? 0 : 1) - (y == null ? 0 : 1);
        if (IsNumber(x) && IsNumber(y))
            return Convert.ToDouble(x, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(y, CultureInfo.InvariantCulture));
        if (x is DateTime && y is DateTime)
            return ((DateTime)x).CompareTo((DateTime)y);
        return string.CompareOrdinal(Convert.ToString(x, CultureInfo.InvariantCulture), Convert.ToString(y, CultureInfo.InvariantCulture));
    }

    private static bool IsNumber(object value)
    {
        return value is byte || value is short || value is int || value is long || value is float || value is double || value is decimal;
    }
}
