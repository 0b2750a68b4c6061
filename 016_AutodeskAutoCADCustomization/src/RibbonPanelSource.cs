/*
 * Models a ribbon panel definition: a named, aliasable container of ribbon items, plus a dialog
 * box launcher and a key tip. Replace and CopyFrom rebuild a panel from another one by cloning
 * each child through the child's own CopyFrom, so nested rows and buttons are deep-copied.
 * PostProcess, GetMenuMacros and FindItem walk the item tree. They reach children either through
 * the children's own overrides or through the ICustomizationContainer collection.
 */
namespace Autodesk.AutoCAD.Customization
{
   using System;
   using System.Xml.Serialization;

   public class RibbonPanelSource: RibbonItem, ICustomizationContainer 
   {
      private XlateString msName;
      private AliasCollection mAlias;
      private RibbonItemCollection mItems;
      private RibbonDialogBoxLauncher mDialogBoxLauncher;
      private string msKeyTip;

      /// <summary>
      /// The internal constructor creates ownerless collections, while the public one passes this
      /// panel as their owner.
      /// </summary>
      internal RibbonPanelSource(): base(null)
      {
         mItems = new RibbonItemCollection();
         mDialogBoxLauncher = new RibbonDialogBoxLauncher();
      }

      public RibbonPanelSource(RibbonRoot ribbonRoot): base(ribbonRoot)
      {
         mItems = new RibbonItemCollection(this);
         mDialogBoxLauncher = new RibbonDialogBoxLauncher(this);
      }

      /// <summary>
      /// Throws InvalidCastException for anything but a RibbonPanelSource. Items are cleared first
      /// because CopyFrom appends copies rather than replacing them. The ElementID is adopted only
      /// when it differs ignoring case, so a difference in case alone keeps the current id.
      /// </summary>
      public override void Replace(CustomizationElement element)
      {
         RibbonPanelSource newRibbonPanelSource = element as RibbonPanelSource;
         if(newRibbonPanelSource == null)
         {
            throw new System.InvalidCastException(Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("API_Invalid_Type"));
         }

         mItems.Clear();

         if(!Util.IsEqualNoCase(ElementID, newRibbonPanelSource.ElementID) ) //elementID or UID
         {
            ElementID = newRibbonPanelSource.ElementID;
         }

         CopyFrom(newRibbonPanelSource);
      }

      internal XlateString SerializedName
      {
         get { return msName; }
         set { msName = value; }
      }

      [XmlIgnore]
      public string Name
      {
         get 
         { 
            return XlateString.ToString(msName); 
         }

         set 
         { 
            if( Name != value )
            {
               msName = XlateString.Assign(this, msName, value);
               UpdateRevision();
            }
         }
      }

      /// <summary>
      /// Created on first read, so this never returns null.
      /// </summary>
      public AliasCollection Aliases
      {
         get
         {
            if(mAlias == null)
            {
               mAlias = new AliasCollection(this);
            }
            return mAlias;
         }
      }

      public RibbonItemCollection Items
      {
         get { return mItems; }
      }

      public CustomizationCollection ContainerCollection
      {
         get { return Items; }
      }

      public RibbonDialogBoxLauncher DialogBoxLauncher
      {
         get { return mDialogBoxLauncher; }
      }

      public string KeyTip
      {
         get { return msKeyTip; }
         set 
         { 
            if(KeyTip != value)
            {
               if (value != null && value.Length>3)
               {
                  return;
               } 

               msKeyTip = value;
               UpdateRevision();
            }
         }
      }

      public override void FillPropertyBag(IPropertyBag bag)
      {
         base.FillPropertyBag(bag);

         // Name property
         bag.AddProperty(this, 
            "Name",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_Name"),
            typeof(System.String),
            Util.PROP_CAT_General,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_RibbonPanelSource_Name"),
            Name);

         // Text property
         bag.AddProperty(this,
            "Text",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_DisplayText"),
            typeof(System.String),
            Util.PROP_CAT_General,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_DisplayText"),
            Text);
         string NAME_Ribbon = Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("NAME_Ribbon");
         string sDescription = string.Format(Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_Aliases"), NAME_Ribbon);
         
         // A read-only section exposes aliases as a single string; an editable one exposes a
         // string array edited by the alias editor. This line needs CustomizationSection to be
         // non-null.
         bag.AddProperty(this,
            "Aliases",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_Aliases"),
            this.CustomizationSection.ReadOnly? typeof(System.String): typeof(System.String[]),
            Util.PROP_CAT_Advanced,
            sDescription,
            Aliases,
            "Autodesk.AutoCAD.Customization.AliasEditor",
            PropertyConverters.StringCollectionConverter);

         // KeyTip property
         bag.AddProperty(this,
            "KeyTip",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_KeyTip"),
            typeof(System.String),
            Util.PROP_CAT_Access,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_KeyTip"),
            KeyTip);
        
         sDescription = string.Format(Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_UID"), NAME_Ribbon);

         bag.AddProperty(this,
            "ElementID",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_UID"),
            typeof(System.String),
            Util.PROP_CAT_Advanced,
            sDescription,
            ElementID,
            true);
      }

      public override void CopyFrom(RibbonItem source)
      {
         base.CopyFrom(source);

         RibbonPanelSource sourceAsRibbonPanelSource = source as RibbonPanelSource;
         if(sourceAsRibbonPanelSource == null)
         {
            return;
         }

         // Aliases are cleared so the target ends with exactly the source's list; an empty source
         // Name leaves the current name in place.
         Aliases.Clear();
         if(!string.IsNullOrEmpty(sourceAsRibbonPanelSource.Name))
         {
            Name = sourceAsRibbonPanelSource.Name.ToString();
         }

         if(sourceAsRibbonPanelSource.Aliases != null)
         {
            foreach(string alias in sourceAsRibbonPanelSource.Aliases)
            {
               Aliases.Add(alias);
            }
         }
         
         foreach (RibbonItem oRibbonItem in sourceAsRibbonPanelSource.Items)
         {
            // CreateInstance with nonPublic true reaches each item type's internal parameterless
            // constructor, and the clone's own CopyFrom copies its subtree. The clone is parented
            // to this panel only when this panel already has a Parent.
            RibbonItem newItem = (System.Activator.CreateInstance(oRibbonItem.GetType(), true)) as RibbonItem;
            if (Parent != null)
            {
               newItem.Parent = this;
            }
            newItem.CopyFrom(oRibbonItem);
            // Appended after any existing items; nothing is removed here.
            Items.Add(newItem);
         }

         DialogBoxLauncher.CopyFrom(sourceAsRibbonPanelSource.DialogBoxLauncher);
         KeyTip = sourceAsRibbonPanelSource.KeyTip;
      }

      /// <summary>
      /// Runs in this order: base state, then the items with this panel as parent, then the dialog
      /// box launcher.
      /// </summary>
      internal override void PostProcess(ElementBase parent)
      {
         // call common class's Post Process

         base.PostProcess(parent);

         Items.PostProcessCollection(this);

         DialogBoxLauncher.PostProcess(this);
      }

      internal override void GetMenuMacros(System.Collections.ObjectModel.Collection<MenuMacro> menuMacros)
      {
         if(menuMacros == null)
         {
            return;
         }

         // Each child adds its own macros, so containers recurse and command buttons add their
         // resolved macro.
         foreach(RibbonItem oRibbonItem in Items)
         {
            oRibbonItem.GetMenuMacros(menuMacros);
         }
      }

      /// <summary>
      /// Searches depth-first starting from this panel itself, so an id matching the panel returns
      /// the panel.
      /// </summary>
      public RibbonItem FindItem(string id)
      {
         return FindItem(id, this);
      }

      private RibbonItem FindItem(string id, RibbonItem item)
      {
         if(item == null)
         {
            return null;
         }

         // Uses string.Compare, which is culture-sensitive and case-sensitive. Items with a null
         // or empty ElementID never match, and a null id matches nothing.
         if( !string.IsNullOrEmpty(item.ElementID) && string.Compare(id, item.ElementID) == 0)
         {
            return item;
         }

         ICustomizationContainer oCC = item as ICustomizationContainer;
         if(oCC != null)
         {
            // Only containers whose collection is a RibbonItemsCollectionBase are descended; the
            // first hit in item order wins.
            RibbonItemsCollectionBase itemsCollection = oCC.ContainerCollection as RibbonItemsCollectionBase;
            if(itemsCollection != null)
            {
               foreach(object o in itemsCollection)
               {
                  RibbonItem oRI = o as RibbonItem;
                  if(oRI != null)
                  {
                     RibbonItem foundItem = FindItem(id, oRI);
                     if(foundItem != null)
                     {
                        return foundItem;  
                     }
                  }
               }
            }
         }

         return null;
      }

      /// <summary>
      /// Builds a fresh collection and fills it through the recursive overload; duplicates are
      /// kept.
      /// </summary>
      public System.Collections.ObjectModel.Collection<MenuMacro> GetMenuMacros()
      {
         System.Collections.ObjectModel.Collection<MenuMacro> collection = new System.Collections.ObjectModel.Collection<MenuMacro>();
         GetMenuMacros(collection);
         return collection;
      }
   }
}
