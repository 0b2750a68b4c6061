/*
 * Static helpers for the workflow activities. GetFeatures drains a feature reader into a batch
 * property collection using the property names of a class definition. IsFileReadOnly probes a file
 * by trying to open it for reading and writing.
 */
using Autodesk.Gis.Map.Platform;
using Autodesk.Gis.Map.Platform.Utils;
using Autodesk.Gis.Map.Workflow.Resource;
using OSGeo.FDO.Common;
using OSGeo.FDO.Connections;
using OSGeo.MapGuide;
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Forms;
using Exception = System.Exception;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    internal class Utility
    {
        /// <summary>
        /// The property name list comes from the class definition, so every feature is read against
        /// the same set of names; the reader is consumed to the end and closed, so it can't be
        /// reused by the caller.
        /// </summary>
        public static MgBatchPropertyCollection GetFeatures(MgClassDefinition classDef, MgFeatureReader reader)
        {
            StringCollection classProps = new StringCollection();
            MgPropertyDefinitionCollection propDefs = classDef.GetProperties();
            foreach (MgPropertyDefinition propdef in propDefs)
            {
                classProps.Add(propdef.Name);
            }

            MgBatchPropertyCollection propsCollection = new MgBatchPropertyCollection();
            while (reader.ReadNext())
            {
                propsCollection.Add(Util.ReadFeature(reader, classProps));
            }
            reader.Close();
            return propsCollection;
        }

        /// <summary>
        /// Returns true only when opening for read and write fails with
        /// UnauthorizedAccessException; a missing file, a locked file or any other failure yields
        /// false.
        /// </summary>
        public static bool IsFileReadOnly(string fileName)
        {
            bool result = false;
            try
            {
                System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite);
                stream.Close();
            }
            catch (UnauthorizedAccessException)
            {
                result = true;
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
