/*
 * Wraps native resource-management objects, reached through unsafe pointers, in classes whose
 * public properties a PropertyGrid can show and edit. MapResource holds the native pointer and a
 * resource-data object. Its write-only XML property is edited with HTMLEditor and passed to the
 * virtual SetResourceXML. The feature source and layer definition subclasses cast the shared
 * pointer to their concrete native type in every getter. They copy native strings into new managed
 * strings on each read, so displayed values follow the native object's current state.
 * MapResourceData and MapResourceDataItem hold the item list edited through ResourceDataEditor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Xsl;
using Autodesk.Map.MapDebugger.Common;
using System.Drawing.Design;
using System.Security.Permissions;
using ResourceManagement;

namespace Autodesk.Map.MapDebugger.RMDebugger
{
    /// <summary>
    /// One named data entry of a resource; a new item is named "NewResourceData", typed "String"
    /// and carries an empty byte array rather than null.
    /// </summary>
    public class MapResourceDataItem
    {
        public string   strDataName = "NewResourceData";
        public string   strDataType = "String";
        public Byte[]   pData;

        public MapResourceDataItem()
        {
            pData = new Byte[] {};
        }

        /// <summary>
        /// Returning the name makes lists and property grids label each item by its name.
        /// </summary>
        public override string ToString()
        {
            string str = strDataName;
            return str;
        }
    }

    /// <summary>
    /// Pairs a native resource pointer with its item list; m_list starts as null, so Items returns
    /// null until a list is assigned.
    /// </summary>
    public class MapResourceData
    {
        public unsafe ResourceManagement.MapResource*     m_res;
        public System.Collections.Generic.List<MapResourceDataItem> m_list = null;
        public override string ToString()
        {
            string str = "ResourceData";
            return str;
        }

        public System.Collections.Generic.List<MapResourceDataItem> Items
        {
            get
            {
                return m_list;
            }
            set
            {
                m_list = value;
            }
        }
    }

    public partial class MapResource
    {
        protected unsafe ResourceManagement.MapResource*     m_res;
        protected MapResourceData   m_resData;

        /// <summary>
        /// Read from the native object on every access; the short revision, for example 7, is shown
        /// as the string "7".
        /// </summary>
        [DescriptionAttribute("Revision Number of the resource")]
        public unsafe string RevisionNumber
        {
            get
            {
                short revNo = m_res->GetRevNumber();
                string str = revNo.ToString();
                return str;
            }
        }

        /// <summary>
        /// Write-only: the grid can open HTMLEditor to set new content, but there is no getter to
        /// read the current XML back.
        /// </summary>
        [Localizable(true)]
        [EditorAttribute(typeof(HTMLEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Data")]
        [DescriptionAttribute("Content of the resource")]
        public string XML
        {
            set
            {
                Exception ex = null;
                // A null value is ignored, so SetResourceXML never receives null from this setter.
                if (value != null)
                {
                    // Errors from SetResourceXML are caught and shown in a message box, so a
                    // failed edit does not escape into the property grid and the setter simply
                    // returns.
                    try
                    {
                        SetResourceXML(value);
                    }
                    catch (Exception e)
                    {
                        ex = e;
                        MessageBox.Show(ex.Message, "Error");
                    }
                }
            }
        }

        /// <summary>
        /// Get and set pass the same object reference, so edits made by ResourceDataEditor on the
        /// returned object change m_resData directly.
        /// </summary>
        [Localizable(true)]
        [EditorAttribute(typeof(ResourceDataEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Data")]
        public MapResourceData ResourceData
        {
            get
            {
                return m_resData;
            }
            set
            {
                m_resData = value;
            }
        }

        /// <summary>
        /// Empty here, and none of the three subclasses in this file override it, so assigning XML
        /// on them has no effect beyond the null check.
        /// </summary>
        public virtual void SetResourceXML(string strXML)
        {

        }
    }

    /// <summary>
    /// Holds a native extension pointer without copying the object. Each property reads through it
    /// again, so the native extension must stay alive as long as this wrapper is used.
    /// </summary>
    public class FSExtension
    {
        private unsafe MdfModel.Extension* m_extension;

        public unsafe FSExtension(MdfModel.Extension* extension)
        {
            m_extension = extension;
        }

        public unsafe string Name
        {
            get
            {
                // The native text is copied into a new managed string up to its terminating null
                // character.
                string str = new string(m_extension->GetName()->Data());
                return str;
            }
        }

        public unsafe string FeatureClass
        {
            get
            {
                string str = new string(m_extension->GetFeatureClass()->Data());
                return str;
            }
        }
    }

    public class MapFeatureSourceResource : MapResource
    {
        public unsafe MapFeatureSourceResource(ResourceManagement.IMapResource* res) : base(res)
        {
        }

        [DescriptionAttribute("FDO provider")]
        [Category("Feature Source")]
        public unsafe string Provider
        {
            get
            {
                // The cast is unchecked; this and the sibling getters are only meaningful when
                // m_res points at a FeatureSourceResource.
                FeatureSourceResource* pResource = (FeatureSourceResource*)(m_res);
                MdfModel.FeatureSource* fs = pResource->GetFeatureSource();
                string str = new string(fs->GetProvider()->Data());
                return str;
            }
        }

        [Category("Feature Source")]
        public unsafe string LongTranSaction
        {
            get
            {
                FeatureSourceResource* pResource = (FeatureSourceResource*)(m_res);
                MdfModel.FeatureSource* fs = pResource->GetFeatureSource();
                string str = new string(fs->GetLongTransactionName()->Data());
                return str;
            }
        }

        [DescriptionAttribute("Configration document")]
        [Category("Feature Source")]
        public unsafe string ConfigrationDocument
        {
            get
            {
                FeatureSourceResource* pResource = (FeatureSourceResource*)(m_res);
                MdfModel.FeatureSource* fs = pResource->GetFeatureSource();
                string str = new string(fs->GetConfigurationDocument()->Data());
                return str;
            }
        }

        /// <summary>
        /// Each entry is built as "name = value", e.g. a pair named File with value data.sdf
        /// becomes "File = data.sdf"; with no parameters the array is empty.
        /// </summary>
        [DescriptionAttribute("FDO Connection parameters")]
        [Category("Feature Source")]
        public unsafe string[] Parameters
        {
            get
            {
                FeatureSourceResource* pResource = (FeatureSourceResource*)(m_res);
                MdfModel.FeatureSource* fs = pResource->GetFeatureSource();
                MdfModel.NameStringPairCollection* vp = fs->GetParameters();
                int count = vp->GetCount();
                string[] paramList = new string[count];
                for (int i = 0; i < count; i++)
                {
                    MdfModel.NameStringPair* pair = vp->GetAt(i);
                    string name = new string(pair->GetName()->Data());
                    string val = new string(pair->GetValue()->Data());
                    paramList[i] = name + " = " + val;
                }
                return paramList;
            }
        }

        [Category("Feature Source")]
        public unsafe FSExtension[] Extension
        {
            // Every read creates new wrappers, but they point at the same native extensions owned
            // by the feature source.
            get
            {

                FeatureSourceResource* pResource = (FeatureSourceResource*)(m_res);
                MdfModel.FeatureSource* fs = pResource->GetFeatureSource();
                MdfModel.ExtensionCollection* vp = fs->GetExtensions();
                int count = vp->GetCount();
                FSExtension[] extensionList = new FSExtension[count];
                for (int i = 0; i < count; i++)
                {
                    MdfModel.Extension* pExt = vp->GetAt(i);
                    extensionList[i] = new FSExtension(pExt);
                }
                return extensionList;
            }
        }

        /// <summary>
        /// Each entry is built as "name: wkt", e.g. a context named SC_1 becomes "SC_1: " followed
        /// by its coordinate system text.
        /// </summary>
        [Category("Feature Source")]
        public unsafe string[] SpatialContextInfo
        {
            get
            {
                FeatureSourceResource* pResource = (FeatureSourceResource*)(m_res);
                MdfModel.FeatureSource* fs = pResource->GetFeatureSource();
                MdfModel.SupplementalSpatialContextInfoCollection* vp = fs->GetSpatialContextInfos();
                int count = vp->GetCount();
                string[] paramList = new string[count];
                for (int i = 0; i < count; i++)
                {
                    MdfModel.SupplementalSpatialContextInfo* pair = vp->GetAt(i);
                    string name = new string(pair->GetName()->Data());
                    string val = new string(pair->GetCoordinateSystemWkt()->Data());
                    paramList[i] = name + ": " + val;
                }
                return paramList;
            }
        }
    }

    public class MapLayerDefinitionResource : MapResource
    {
        public unsafe MapLayerDefinitionResource(ResourceManagement.IMapResource* res) : base(res)
        {
        }

        [DescriptionAttribute("The feature source it references")]
        [Category("Layer Definition")]
        public unsafe string ResourceID
        {
            get
            {
                LayerDefinitionResource* pResource = (LayerDefinitionResource*)(m_res);
                MdfModel.LayerDefinition* pLayerDefinition = pResource->GetLayerDefinition();
                string str = new string(pLayerDefinition->GetResourceID()->Data());
                return str;
            }
        }

        /// <summary>
        /// The double is boxed as ValueType. The setter unboxes with (double), so assigning a boxed
        /// int or float throws InvalidCastException instead of converting.
        /// </summary>
        [Category("Layer Definition")]
        public unsafe System.ValueType Opacity
        {
            get
            {
                LayerDefinitionResource* pResource = (LayerDefinitionResource*)(m_res);
                MdfModel.LayerDefinition* pLayerDefinition = pResource->GetLayerDefinition();
                double dOpacity = pLayerDefinition->GetOpacity();
                return (System.ValueType)dOpacity;
            }
            set
            {
                LayerDefinitionResource* pResource = (LayerDefinitionResource*)(m_res);
                MdfModel.LayerDefinition* pLayerDefinition = pResource->GetLayerDefinition();
                // Writes straight into the native layer definition; nothing is cached on the
                // managed side.
                pLayerDefinition->SetOpacity((double)value);
            }
        }
    }

    /// <summary>
    /// Adds no properties of its own, so the grid shows only what MapResource exposes.
    /// </summary>
    public class MapOpaqueStreamResource : MapResource
    {
        public unsafe MapOpaqueStreamResource(ResourceManagement.IMapResource* res) : base(res)
        {
        }
    }
}
