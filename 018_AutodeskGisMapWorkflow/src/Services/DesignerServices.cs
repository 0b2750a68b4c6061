/*
 * Supplies two designer services for the map workflow designer. ExtendedUIService implements
 * IExtendedUIService with every member throwing an Exception carrying a localized message.
 * MapTypeDescriptorFilterService wraps the designer's existing ITypeDescriptorFilterService:
 * events and properties pass straight through, while attribute filtering first lets the wrapped
 * service run and then replaces the DesignerAttribute of standard IfElse, IfElseBranch, While,
 * Parallel, Sequence and Replicator activities with the matching map designers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Workflow.ComponentModel;
using System.Drawing.Design;
using Autodesk.Gis.Map.Workflow.Resource;
using editor = System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Workflow.ComponentModel.Serialization;
using System.CodeDom;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Workflow.ComponentModel.Design;
using Autodesk.Gis.Map.Workflow.Services;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using wf = System.Windows.Forms;
using System.Windows.Interop;
using a = System.Workflow.Activities;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Security;
using Autodesk.Gis.Map.Workflow.Services.Runtime;

namespace Autodesk.Gis.Map.Workflow.Services
{
    /// <summary>
    /// Implements a dummy extended UI service.
    /// </summary>
    internal class ExtendedUIService : IExtendedUIService
    {
        #region IExtendedUIService Members

        /// <summary>
        /// Every member of this class throws a plain Exception, so any designer feature that calls
        /// through this service fails at that point instead of doing nothing.
        /// </summary>
        public void AddAssemblyReference(AssemblyName assemblyName)
        {
            throw new Exception(LocalizedStrings.GetString("MethodNotImplement"));
        }

        public void AddDesignerActions(DesignerAction[] actions)
        {
            throw new Exception(LocalizedStrings.GetString("MethodNotImplement"));
        }

        public DialogResult AddWebReference(out Uri url, out Type proxyClass)
        {
            throw new Exception(LocalizedStrings.GetString("MethodNotImplement"));
        }

        public Type GetProxyClassForUrl(Uri url)
        {
            throw new Exception(LocalizedStrings.GetString("MethodNotImplement"));
        }

        public ITypeDescriptorContext GetSelectedPropertyContext()
        {
            throw new Exception(LocalizedStrings.GetString("MethodNotImplement"));
        }

        public Uri GetUrlForProxyClass(Type proxyClass)
        {
            throw new Exception(LocalizedStrings.GetString("MethodNotImplement"));
        }

        public Dictionary<string, Type> GetXsdProjectItemsInfo()
        {
            throw new Exception(LocalizedStrings.GetString("MethodNotImplement"));
        }

        public bool NavigateToProperty(string propName)
        {
            throw new Exception(LocalizedStrings.GetString("MethodNotImplement"));
        }

        public void RemoveDesignerActions()
        {
            throw new Exception(LocalizedStrings.GetString("MethodNotImplement"));
        }

        public void ShowToolsOptions()
        {
            throw new Exception(LocalizedStrings.GetString("MethodNotImplement"));
        }

        #endregion
    }

    /// <summary>
    /// Type descriptor service for the map workflow activities in the designer.
    /// </summary>
    /// <remarks>
    /// The map activity designers behave differently based on the type of the 
    /// activity. The filter service will return a designer 
    /// tailored for the activity type. 
    /// </remarks>
    public class MapTypeDescriptorFilterService : ITypeDescriptorFilterService
    {
        /// <summary>
        /// The wrapped filter service, which receives every call before or instead of the
        /// map-specific handling.
        /// </summary>
        ITypeDescriptorFilterService oldService;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="service">
        /// type descriptor filter service from the base designer.
        /// </param>
        public MapTypeDescriptorFilterService(ITypeDescriptorFilterService service)
        {
            oldService = service;
        }

        #region ITypeDescriptorFilterService Members
        /// <summary>
        /// The wrapped service runs first, so the designer attributes set below overwrite whatever
        /// it chose. Each is stored under DesignerAttribute.TypeId, which replaces the existing
        /// designer entry instead of adding a second one.
        /// </summary>
        bool ITypeDescriptorFilterService.FilterAttributes(System.ComponentModel.IComponent component, IDictionary attributes)
        {
            oldService.FilterAttributes(component, attributes);

            // These are independent ifs, not else-ifs. A component matching several tests ends
            // with the designer from the last match, which is why the SequenceActivity test
            // excludes types that have their own handling.
            if (component is System.Workflow.Activities.IfElseActivity)
            {
                DesignerAttribute attr = new DesignerAttribute(typeof(MapIfElseActivityDesigner));
                attributes[attr.TypeId] = attr;
            }
            if (component is System.Workflow.Activities.IfElseBranchActivity)
            {
                DesignerAttribute attr = new DesignerAttribute(typeof(MapIfElseBranchActivityDesigner));
                attributes[attr.TypeId] = attr;
            }
            if (component is System.Workflow.Activities.WhileActivity)
            {
                DesignerAttribute attr = new DesignerAttribute(typeof(MapWhileActivityDesigner));
                attributes[attr.TypeId] = attr;
            }
            if (component is System.Workflow.Activities.ParallelActivity)
            {
                DesignerAttribute attr = new DesignerAttribute(typeof(MapParallelActivityDesigner));
                attributes[attr.TypeId] = attr;
            }
            // MapSequence and IfElseBranchActivity derive from SequenceActivity, so they are
            // excluded here. This keeps their own designer attributes.
            if (!(component is MapSequence) && !(component is System.Workflow.Activities.IfElseBranchActivity) && component is System.Workflow.Activities.SequenceActivity)
            {
                DesignerAttribute attr = new DesignerAttribute(typeof(MapSequenceActivityDesigner));
                attributes[attr.TypeId] = attr;
            }
            if (component is System.Workflow.Activities.ReplicatorActivity)
            {
                //use this same designer for mapping custom replicator and standard replicator activities
                DesignerAttribute attr = new DesignerAttribute(typeof(MapReplicatorActivityDesigner));
                attributes[attr.TypeId] = attr;
            }
            // Returns true whatever the wrapped service returned, which tells the type descriptor
            // that the filtered attributes may be cached.
            return true;
        }

        /// <summary>
        /// Events and properties are left exactly as the wrapped service filters them, including
        /// its cache flag.
        /// </summary>
        bool ITypeDescriptorFilterService.FilterEvents(System.ComponentModel.IComponent component, IDictionary events)
        {
            return oldService.FilterEvents(component, events);
        }

        bool ITypeDescriptorFilterService.FilterProperties(System.ComponentModel.IComponent component, IDictionary properties)
        {
            return oldService.FilterProperties(component, properties);
        }

        #endregion
    }    
}
