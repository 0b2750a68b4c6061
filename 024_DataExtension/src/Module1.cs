using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Autodesk.Gis.Map.GeospatialManager;
using Autodesk.Gis.Map.Platform;
using static MdfModel;

/// <summary>
/// This assembly's native helpers over the drawing's feature-source extensions (the platform's MDF
/// model): the live extension of a source, its calculated properties and joins. Strings come back
/// as UTF-16 buffers (free releases one).
/// </summary>
internal static unsafe partial class Module1
{
    internal static XElement Element(void* native)
    {
        return MdfModel.FromNative(native);
    }

    /// <summary>The extension of that name on the feature source, or null.</summary>
    internal static Extension* FindExtension(string featureSource, string extension)
    {
        return (Extension*)MdfModel.ToNative(AcMapMap.GetCurrentMap().GetExtension(featureSource, extension));
    }

    /// <summary>Deletes the extension from the feature source.</summary>
    internal static bool DeleteExtension(string featureSource, string extension)
    {
        XElement element = AcMapMap.GetCurrentMap().GetExtension(featureSource, extension);
        if (element == null)
            return false;
        element.Remove();
        AcMapMap.GetCurrentMap().GetGws().RaiseChanged(new GwsEventArgs("ExtensionRemoved", featureSource, 0, (string)element.Element("FeatureClass"), extension));
        AcMapMap.GetCurrentMap().SchemaModified(featureSource);
        return true;
    }

    /// <summary>Deletes a join of the extension.</summary>
    internal static bool DeleteJoin(Extension* extension, string join)
    {
        XElement relate = Element(extension).Elements("AttributeRelate").FirstOrDefault(r => (string)r.Element("Name") == join);
        if (relate == null)
            return false;
        relate.Remove();
        return true;
    }

    /// <summary>Renames an extension; false when it does not exist or the new name is taken.</summary>
    internal static bool RenameExtension(string featureSource, string oldName, string newName)
    {
        XElement element = AcMapMap.GetCurrentMap().GetExtension(featureSource, oldName);
        if (element == null || AcMapMap.GetCurrentMap().GetExtension(featureSource, newName) != null)
            return false;
        element.SetElementValue("Name", newName);
        AcMapMap.GetCurrentMap().GetGws().RaiseChanged(new GwsEventArgs("ExtensionRenamed", featureSource, 0, oldName, newName));
        AcMapMap.GetCurrentMap().SchemaModified(featureSource);
        return true;
    }

    /// <summary>Tells the feature source's users that its calculations changed.</summary>
    internal static void NotifyCalculationsChanged(string featureSource)
    {
        AcMapMap.GetCurrentMap().SchemaModified(featureSource);
    }

    /// <summary>Removes a calculated property of the extension.</summary>
    internal static void RemoveCalculatedProperty(Extension* extension, string name)
    {
        MdfModel.AcMapExtensionClassDeleteProperty(extension, name);
    }

    internal static char* GetExtensionName(Extension* extension)
    {
        return Chars((string)Element(extension).Element("Name"));
    }

    internal static char* GetStringChars(char* text)
    {
        return text;
    }

    internal static CalculatedPropertyCollection* GetCalculatedProperties(Extension* extension)
    {
        return MdfModel.AcMapExtensionClassGetCalculatedProperties(extension);
    }

    internal static int GetCalculatedPropertyCount(CalculatedPropertyCollection* properties)
    {
        return MdfModel.AcMapCalculatedPropertiesGetCount(properties);
    }

    internal static CalculatedProperty* GetCalculatedProperty(CalculatedPropertyCollection* properties, int index)
    {
        return MdfModel.AcMapCalculatedPropertiesGetItem(properties, index);
    }

    /// <summary>The calculated property's name.</summary>
    internal static char* GetCalculatedPropertyName(CalculatedProperty* property)
    {
        return Chars((string)Element(property).Element("Name"));
    }

    /// <summary>The calculated property's expression.</summary>
    internal static char* GetCalculatedPropertyExpression(CalculatedProperty* property)
    {
        return Chars((string)Element(property).Element("Expression"));
    }

    internal static AttributeRelateCollection* GetJoins(Extension* extension)
    {
        return (AttributeRelateCollection*)extension;
    }

    internal static int GetJoinCount(AttributeRelateCollection* joins)
    {
        return Element(joins).Elements("AttributeRelate").Count();
    }

    internal static char* Chars(string text)
    {
        return (char*)Marshal.StringToHGlobalUni(text ?? "");
    }

    internal static void free(char* text)
    {
        Marshal.FreeHGlobal((IntPtr)text);
    }
}
