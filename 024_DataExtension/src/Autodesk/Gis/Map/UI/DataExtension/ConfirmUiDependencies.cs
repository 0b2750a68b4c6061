using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using static MdfModel;

namespace Autodesk.Gis.Map.UI.DataExtension
{
    /// <summary>What depends on what an extension holds: layers on it, calculations on calculations, joins keyed on joins.</summary>
    public partial class ConfirmUi
    {
        /// <summary>The names of the layers showing the extension.</summary>
        public static string[] FindDependentLayers(string sFeatureSourceName, string sExtensionName)
        {
            return HostApplicationServices.WorkingDatabase.Layers.Where(l => l.FeatureSource == sFeatureSourceName && l.FeatureClass == sExtensionName).Select(l => l.Name).ToArray();
        }

        /// <summary>
        /// Works out what deleting the calculated properties in the list takes: names that are no
        /// calculation leave the list, and every calculation whose expression uses one in the list
        /// joins it (transitively). The dependents go into dependentCalculations, the properties
        /// they depend on into calculationsWithDependents.
        /// </summary>
        public static unsafe void DeleteCalculatedProperties(string sFeatureSourceName, Extension* pExtension, ArrayList toDelete, Hashtable dependentCalculations, Hashtable calculationsWithDependents)
        {
            XElement[] calculations = MdfModel.FromNative(pExtension).Elements("CalculatedProperty")
                .Where(p => !string.IsNullOrEmpty((string)p.Element("Expression")) && (string)p.Element("Expression") != (string)p.Element("Name")).ToArray();
            foreach (string name in toDelete.Cast<string>().ToArray())
            {
                if (!calculations.Any(p => (string)p.Element("Name") == name))
                {
                    toDelete.Remove(name);
                }
            }
            for (int i = 0; i < toDelete.Count; i++)
            {
                string name = (string)toDelete[i];
                foreach (XElement calculation in calculations)
                {
                    string dependent = (string)calculation.Element("Name");
                    if (!toDelete.Contains(dependent) && Regex.IsMatch((string)calculation.Element("Expression"), @"(?<![\w.])" + Regex.Escape(name) + @"(?![\w])"))
                    {
                        toDelete.Add(dependent);
                        dependentCalculations[dependent] = true;
                        calculationsWithDependents[name] = true;
                    }
                }
            }
        }

        /// <summary>
        /// The joins being deleted (presentation names), the other joins keyed on their classes
        /// (their primary keys start with a deleted join's name) and the layers showing the extension.
        /// </summary>
        public static unsafe void DeleteJoins(string sFeatureSourceName, Extension* pExtension, ArrayList joins, ArrayList beingDeleted, ArrayList dependentJoins, ArrayList dependedOnLayers)
        {
            XElement extension = MdfModel.FromNative(pExtension);
            foreach (string join in joins)
            {
                beingDeleted.Add(JoinPresentationName(pExtension, join));
            }
            foreach (XElement relate in extension.Elements("AttributeRelate"))
            {
                string name = (string)relate.Element("Name");
                if (!joins.Contains(name) && relate.Elements("RelateProperty").Any(p => joins.Cast<string>().Any(j => ((string)p.Element("FeatureClassProperty")).StartsWith(j + ".", StringComparison.Ordinal))))
                {
                    dependentJoins.Add(JoinPresentationName(pExtension, name));
                }
            }
            dependedOnLayers.AddRange(FindDependentLayers(sFeatureSourceName, (string)extension.Element("Name")));
        }

        /// <summary>The join's name, with its secondary table when that is named otherwise; the keys of its first pair.</summary>
        public static unsafe string JoinPresentationName(Extension* pExtension, string sInternalName, ref string sKey1, ref string sKey2)
        {
            DataTableDataName table = FdoApi.GetDataTableName(pExtension, sInternalName);
            ArrayList pairs = FdoApi.GetSelectedJoinAttributePairs(pExtension, sInternalName);
            if (pairs != null && pairs.Count > 0)
            {
                sKey1 = ((string[])pairs[0])[0];
                sKey2 = ((string[])pairs[0])[1];
            }
            return table == null || table.DataTable == sInternalName ? sInternalName : sInternalName + " (" + table.DataTable + ")";
        }
    }
}
