// Stand-in for the GIS platform's native map-definition model (MdfModel) of feature-source
// extensions: each native object is a handle onto an <Extension> element of a feature source in the
// drawing file (map server form: Name, FeatureClass, CalculatedProperty (Name, Expression),
// AttributeRelate (Name, ResourceId, AttributeClass, RelateType, ForceOneToOne, RelateProperty
// (FeatureClassProperty, AttributeClassProperty))) or onto a detached copy of one; and the
// platform's functions over them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Autodesk.Gis.Map.Platform;

public static unsafe partial class MdfModel
{
    public partial struct Extension { private IntPtr handle; }
    public struct CalculatedPropertyCollection { private IntPtr handle; }
    public struct CalculatedProperty { private IntPtr handle; }
    public struct AttributeRelateCollection { private IntPtr handle; }

    public struct AttributeRelate
    {
        private IntPtr handle;

        public enum RelateType
        {
            LeftOuter,
            Inner,
        }
    }

    /// <summary>The native object of an element (one per element); any of the structs above.</summary>
    public static void* ToNative(XElement element)
    {
        return GwsHandles.ToNative(element);
    }

    public static XElement FromNative(void* native)
    {
        return (XElement)GwsHandles.ToManaged(native);
    }

    private static char* Chars(string text)
    {
        return (char*)Marshal.StringToHGlobalUni(text ?? "");
    }

    public static char* AcMapGetAppHelpFilePath()
    {
        return Chars(Autodesk.Gis.Map.AcMapUtil.GetContextHelpFile());
    }

    /// <summary>The class the extension extends ("schema:class").</summary>
    public static char* AcMapExtensionClassGetFeatClass(Extension* extension)
    {
        return Chars((string)FromNative(extension).Element("FeatureClass"));
    }

    public static void AcMapExtensionClassDeleteProperty(Extension* extension, string name)
    {
        FromNative(extension).Elements("CalculatedProperty").Where(p => (string)p.Element("Name") == name).Remove();
    }

    /// <summary>Whether the feature source's connection opens.</summary>
    public static bool AcMapIsAnyFdoConnection(string featureSource, Extension* extension, string unused)
    {
        Autodesk.Gis.Map.GeospatialManager.IGWSFeatureSource source = AcMapMap.GetCurrentMap().GetGws().FeatureSourceCollection.Find(featureSource);
        try
        {
            return source != null && source.StartSession() != null;
        }
        catch (OSGeo.FDO.Common.Exception)
        {
            return false;
        }
    }

    public static CalculatedPropertyCollection* AcMapExtensionClassGetCalculatedProperties(Extension* extension)
    {
        return (CalculatedPropertyCollection*)extension;
    }

    public static int AcMapCalculatedPropertiesGetCount(CalculatedPropertyCollection* properties)
    {
        return FromNative(properties).Elements("CalculatedProperty").Count();
    }

    public static CalculatedProperty* AcMapCalculatedPropertiesGetItem(CalculatedPropertyCollection* properties, int index)
    {
        return (CalculatedProperty*)ToNative(FromNative(properties).Elements("CalculatedProperty").ElementAt(index));
    }

    /// <summary>The property's expression (the name it is calculated under is its display name).</summary>
    public static char* AcMapCalculatedPropertyGetName(CalculatedProperty* property)
    {
        return Chars((string)FromNative(property).Element("Expression"));
    }

    public static char* AcMapCalculatedPropertyGetDisplayName(CalculatedProperty* property)
    {
        return Chars((string)FromNative(property).Element("Name"));
    }
}
