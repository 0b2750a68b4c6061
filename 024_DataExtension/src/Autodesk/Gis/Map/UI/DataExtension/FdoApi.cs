using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Gis.GeoSpatialPlatform.UI;
using Autodesk.Gis.Map.Platform;
using OSGeo.FDO.Schema;
using OSGeo.MapGuide;
using static MdfModel;

namespace Autodesk.Gis.Map.UI.DataExtension
{
    /// <summary>
    /// The join dialog's access to extensions and feature sources. Extensions are edited as copies
    /// (AllocAndGetFdoExtension, which a dialog calls as it opens, so that the copies of an earlier,
    /// cancelled dialog are dropped); a commit writes a copy into its feature source.
    /// </summary>
    public static unsafe class FdoApi
    {
        private static readonly Dictionary<string, List<XElement>> copies = new Dictionary<string, List<XElement>>();

        internal static Extension* Copy(string featureSource, XElement extension)
        {
            List<XElement> list;
            if (!copies.TryGetValue(featureSource, out list))
            {
                copies[featureSource] = list = new List<XElement>();
            }
            list.Add(extension);
            return (Extension*)MdfModel.ToNative(extension);
        }

        /// <summary>A working copy of the extension, or null when there is none.</summary>
        public static Extension* AllocAndGetFdoExtension(string featureSource, string extension)
        {
            XElement live = string.IsNullOrEmpty(extension) ? null : AcMapMap.GetCurrentMap().GetExtension(featureSource, extension);
            copies.Remove(featureSource);
            return live == null ? null : Copy(featureSource, new XElement(live));
        }

        private static DataTableDataName TableName(string featureSource, string featureClass)
        {
            int colon = featureClass.IndexOf(':');
            return new DataTableDataName { FeatureSource = featureSource, Schema = colon < 0 ? "" : featureClass.Substring(0, colon), DataTable = featureClass.Substring(colon + 1) };
        }

        private static XElement Relate(Extension* extension, string join)
        {
            return MdfModel.FromNative(extension).Elements("AttributeRelate").FirstOrDefault(r => (string)r.Element("Name") == join);
        }

        /// <summary>The class the extension extends.</summary>
        public static DataTableDataName GetPrimaryJoinTable(string featureSource, Extension* extension)
        {
            return extension == null ? null : TableName(featureSource, (string)MdfModel.FromNative(extension).Element("FeatureClass"));
        }

        /// <summary>The secondary table of a join, or null.</summary>
        public static DataTableDataName GetDataTableName(Extension* extension, string join)
        {
            XElement relate = Relate(extension, join);
            return relate == null ? null : TableName(new MgResourceIdentifier((string)relate.Element("ResourceId")).Name, (string)relate.Element("AttributeClass"));
        }

        /// <summary>The join's key pairs (string[] { primary, secondary }), or null.</summary>
        public static ArrayList GetSelectedJoinAttributePairs(Extension* extension, string join)
        {
            XElement relate = Relate(extension, join);
            return relate == null ? null : new ArrayList(relate.Elements("RelateProperty")
                .Select(p => new[] { (string)p.Element("FeatureClassProperty"), (string)p.Element("AttributeClassProperty") }).ToArray());
        }

        /// <summary>The classes a join may key on: the primary class under "", every other join's secondary class under its name.</summary>
        public static ClassDefinitionDictionary GetPrimaryTable(string featureSource, Extension* extension, string joinName)
        {
            ClassDefinitionDictionary classes = new ClassDefinitionDictionary();
            DataTableDataName primary = GetPrimaryJoinTable(featureSource, extension);
            ClassDefinition primaryClass = GetFdoClass(featureSource, primary.Schema, primary.DataTable);
            if (primaryClass != null)
            {
                classes.Add(string.Empty, primaryClass);
            }
            foreach (XElement relate in MdfModel.FromNative(extension).Elements("AttributeRelate"))
            {
                string name = (string)relate.Element("Name");
                DataTableDataName secondary = GetDataTableName(extension, name);
                ClassDefinition secondaryClass = name == joinName ? null : GetFdoClass(secondary.FeatureSource, secondary.Schema, secondary.DataTable);
                if (secondaryClass != null)
                {
                    classes.Add(name, secondaryClass);
                }
            }
            return classes;
        }

        /// <summary>The class definition, or null when the source does not open or has no such class.</summary>
        public static ClassDefinition GetFdoClass(string featureSource, string schema, string table)
        {
            Autodesk.Gis.Map.GeospatialManager.IGWSFeatureSource source = AcMapMap.GetCurrentMap().GetGws().FeatureSourceCollection.Find(featureSource);
            try
            {
                return source == null ? null : source.StartSession().GetClass(schema + ":" + table);
            }
            catch (OSGeo.FDO.Common.Exception)
            {
                return null;
            }
        }

        public static AttributeRelate* GetAttributeRelate(Extension* extension, string join)
        {
            return (AttributeRelate*)MdfModel.ToNative(Relate(extension, join));
        }

        public static AttributeRelate.RelateType GetJoinType(AttributeRelate* relate)
        {
            return (AttributeRelate.RelateType)Enum.Parse(typeof(AttributeRelate.RelateType), (string)MdfModel.FromNative(relate).Element("RelateType"));
        }

        public static bool GetCardinalityIsOneToOne(AttributeRelate* relate)
        {
            return (bool?)MdfModel.FromNative(relate).Element("ForceOneToOne") == true;
        }

        /// <summary>Whether the feature source's connection opens.</summary>
        public static bool IsRelationalTable(string featureSource)
        {
            return MdfModel.AcMapIsAnyFdoConnection(featureSource, null, "");
        }

        public static char* GetHelpFileName()
        {
            return MdfModel.AcMapGetAppHelpFilePath();
        }

        /// <summary>The name, numbered (name1, name2 ...) when the source already has an extension of that name.</summary>
        public static string GenerateNewExtensionName(string featureSource, string name)
        {
            return Numbered(name, n => AcMapMap.GetCurrentMap().GetExtension(featureSource, n) != null);
        }

        /// <summary>The table's name, numbered when the extension (if any) already has a join of that name.</summary>
        public static string GenerateNewJoinName(Extension* extension, string table)
        {
            XElement element = MdfModel.FromNative(extension);
            return Numbered(table, n => element != null && element.Elements("AttributeRelate").Any(r => (string)r.Element("Name") == n));
        }

        private static string Numbered(string name, Func<string, bool> taken)
        {
            string result = name;
            for (int i = 1; taken(result); i++)
            {
                result = name + i;
            }
            return result;
        }

        public static bool CommitNewExtension(string featureSource, Extension* extension)
        {
            return CommitExtension(featureSource, extension);
        }

        public static bool CommitExtension(string featureSource, Extension* extension)
        {
            if (extension == null)
            {
                return false;
            }
            AcMapMap.GetCurrentMap().CommitExtension(featureSource, MdfModel.FromNative(extension));
            return true;
        }

        /// <summary>Commits every copy made for the feature source.</summary>
        public static bool CommitExtensions(string featureSource)
        {
            List<XElement> list;
            if (copies.TryGetValue(featureSource, out list))
            {
                foreach (XElement extension in list)
                {
                    AcMapMap.GetCurrentMap().CommitExtension(featureSource, extension);
                }
                list.Clear();
            }
            return true;
        }

        public static string GetExtensionName(Extension* extension)
        {
            return (string)MdfModel.FromNative(extension).Element("Name");
        }

        public static char* GetStringChars(string text)
        {
            return Module1.Chars(text);
        }
    }

    /// <summary>Writes the joins the dialog defines into extensions.</summary>
    public static unsafe class UpdateUiApi
    {
        private static XElement Relate(string joinName, DataTableDataName secondary, ArrayList pairs, AttributeRelate.RelateType type, bool oneToOne)
        {
            return new XElement("AttributeRelate",
                new XElement("Name", joinName),
                new XElement("ResourceId", "Library://" + secondary.FeatureSource + ".FeatureSource"),
                new XElement("AttributeClass", secondary.Schema + ":" + secondary.DataTable),
                new XElement("RelateType", type),
                new XElement("ForceOneToOne", oneToOne ? "true" : "false"),
                pairs.Cast<string[]>().Select(p => new XElement("RelateProperty", new XElement("FeatureClassProperty", p[0]), new XElement("AttributeClassProperty", p[1]))));
        }

        /// <summary>A new extension of the primary table holding the join (a copy, not yet committed).</summary>
        public static Extension* hAttachTableData(string extensionName, string joinName, DataTableDataName primary, DataTableDataName secondary, ArrayList pairs, AttributeRelate.RelateType type, bool oneToOne)
        {
            XElement extension = new XElement("Extension",
                new XElement("Name", extensionName),
                new XElement("FeatureClass", primary.Schema + ":" + primary.DataTable),
                Relate(joinName, secondary, pairs, type, oneToOne));
            return FdoApi.Copy(primary.FeatureSource, extension);
        }

        public static bool hAddDefinedJoin(Extension* extension, string joinName, DataTableDataName primary, DataTableDataName secondary, ArrayList pairs, AttributeRelate.RelateType type, bool oneToOne)
        {
            MdfModel.FromNative(extension).Add(Relate(joinName, secondary, pairs, type, oneToOne));
            return true;
        }

        public static bool hModifyDefinedJoin(Extension* extension, string joinName, DataTableDataName primary, DataTableDataName secondary, ArrayList pairs, AttributeRelate.RelateType type, bool oneToOne)
        {
            XElement old = MdfModel.FromNative(extension).Elements("AttributeRelate").FirstOrDefault(r => (string)r.Element("Name") == joinName);
            if (old == null)
            {
                return false;
            }
            old.ReplaceWith(Relate(joinName, secondary, pairs, type, oneToOne));
            return true;
        }
    }
}
