namespace Autodesk.AutoCAD.Customization
{
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;

   /// <summary>
   /// One customization file in memory: its menu group, its macros by unique ID and its
   /// modified flags.
   /// </summary>
   public class CustomizationSection
   {
      public CustomizationSection()
      {
         MenuGroup = new MenuGroup(this);
      }

      /// <summary>
      /// The section of a customization file; of the file, only its workspaces are read
      /// (&lt;CustomizationSection&gt;&lt;Workspace Name="..."/&gt;…); a missing file has none.
      /// </summary>
      public CustomizationSection(string fileName) : this()
      {
         if (System.IO.File.Exists(fileName))
         {
            foreach (System.Xml.Linq.XElement workspace in System.Xml.Linq.XDocument.Load(fileName).Root.Elements("Workspace"))
            {
               Workspaces.Add(new Workspace((string)workspace.Attribute("Name")));
            }
         }
      }

      public Collection<Workspace> Workspaces { get; } = new Collection<Workspace>();

      public MenuGroup MenuGroup { get; }

      public bool ReadOnly { get; set; }

      public bool HeaderSectionIsModified { get; set; }

      public bool WorkspacesAreModified { get; set; }

      public bool MNRRebuildRequired { get; set; }

      /// <summary>
      /// The macros of the section by ElementID.
      /// </summary>
      public Hashtable UIDTable { get; } = new Hashtable();

      public object getMenuMacro(string elementId)
      {
         return elementId != null ? UIDTable[elementId] : null;
      }

      /// <summary>
      /// Copies a macro into this section. The copy keeps the ElementID unless this section
      /// already uses it; then a numbered ID is taken.
      /// </summary>
      public MenuMacro CloneMenuMacro(MenuMacro menuMacro, bool bAddToSection)
      {
         string elementId = menuMacro.ElementID;
         for (int i = 1; elementId != null && UIDTable.Contains(elementId); i++)
         {
            elementId = menuMacro.ElementID + "_" + i;
         }
         MenuMacro clone = new MenuMacro(MenuGroup, elementId, menuMacro.macro.Name, bAddToSection);
         clone.macro.SmallImage = menuMacro.macro.SmallImage;
         clone.macro.LargeImage = menuMacro.macro.LargeImage;
         return clone;
      }
   }

   /// <summary>
   /// The menu group of a section: its ribbon and which of its item collections were modified.
   /// </summary>
   public class MenuGroup
   {
      private readonly HashSet<ItemsCollection> modified = new HashSet<ItemsCollection>();

      internal MenuGroup(CustomizationSection section)
      {
         CustomizationSection = section;
         RibbonRoot = new RibbonRoot(this);
      }

      public enum ItemsCollection
      {
         Accelerator,
         WndPanelSet,
         WndPanelInfo,
         Digitizer,
         DoubleClick,
         ImageMenu,
         Macro,
         Mouse,
         QPMode,
         Rollover,
         Pop,
         Ribbon,
         Screen,
         Tablet,
         Aliases,
         Toolbar,
         Workspace,
         LispFiles,
      }

      public CustomizationSection CustomizationSection { get; }

      public RibbonRoot RibbonRoot { get; }

      public bool IsModified(ItemsCollection collection)
      {
         return modified.Contains(collection);
      }

      internal void MarkModified(ItemsCollection collection)
      {
         modified.Add(collection);
      }
   }

   /// <summary>
   /// The ribbon of a menu group: the panel definitions that tabs refer to.
   /// </summary>
   public class RibbonRoot : CustomizationElement
   {
      private readonly MenuGroup mMenuGroup;

      internal RibbonRoot(MenuGroup menuGroup) : base(null)
      {
         mMenuGroup = menuGroup;
         RibbonPanelSources = new RibbonItemCollection(this);
      }

      public override MenuGroup MenuGroup
      {
         get { return mMenuGroup; }
      }

      public RibbonItemCollection RibbonPanelSources { get; }

      public RibbonPanelSource FindPanel(string elementId)
      {
         foreach (RibbonPanelSource panel in RibbonPanelSources)
         {
            if (panel.ElementID == elementId)
            {
               return panel;
            }
         }
         return null;
      }
   }

   /// <summary>
   /// A macro of a menu group, found by its ElementID.
   /// </summary>
   public class MenuMacro : CustomizationElement
   {
      private readonly MenuGroup mMenuGroup;
      internal readonly List<RibbonCommandButton> References = new List<RibbonCommandButton>();

      public MenuMacro(MenuGroup menuGroup, string elementId, string name) : this(menuGroup, elementId, name, true)
      {
      }

      internal MenuMacro(MenuGroup menuGroup, string elementId, string name, bool addToSection) : base(null)
      {
         mMenuGroup = menuGroup;
         ElementID = elementId;
         macro = new Macro(this, name);
         if (addToSection)
         {
            menuGroup.CustomizationSection.UIDTable[elementId] = this;
            menuGroup.MarkModified(MenuGroup.ItemsCollection.Macro);
         }
      }

      public override MenuGroup MenuGroup
      {
         get { return mMenuGroup; }
      }

      public Macro macro { get; }
   }

   /// <summary>
   /// The content of a menu macro: its name and images.
   /// </summary>
   public class Macro
   {
      internal Macro(MenuMacro parent, string name)
      {
         Parent = parent;
         Name = name;
      }

      public MenuMacro Parent { get; }

      public string Name { get; set; }

      public string SmallImage { get; set; }

      public string LargeImage { get; set; }

      /// <summary>The macro's command string.</summary>
      public string Command { get; set; }

      /// <summary>The macro's images (their files; null without one).</summary>
      public System.Drawing.Bitmap SmallImageBitmap
      {
         get { return Bitmap(SmallImage); }
      }

      public System.Drawing.Bitmap LargeImageBitmap
      {
         get { return Bitmap(LargeImage); }
      }

      private static System.Drawing.Bitmap Bitmap(string file)
      {
         return !string.IsNullOrEmpty(file) && System.IO.File.Exists(file) ? new System.Drawing.Bitmap(file) : null;
      }

      public CustomizationSection CustomizationSection
      {
         get { return Parent.CustomizationSection; }
      }

      /// <summary>
      /// Describes the macro to the property grid: its name and, if asked, its images.
      /// </summary>
      public void addProperties(IPropertyBag bag, bool bShowName, bool bShowImages)
      {
         if (bShowName)
         {
            bag.AddProperty(this, "Name", LocalAPIResources.GetString("PROP_Name_Name"), typeof(string), Util.PROP_CAT_General,
               LocalAPIResources.GetString("PROP_Description_Macro_Name"), Name);
         }
         if (bShowImages)
         {
            bag.AddProperty(this, "SmallImage", LocalAPIResources.GetString("PROP_Name_SmallImage"), typeof(string), Util.PROP_CAT_Appearance,
               LocalAPIResources.GetString("PROP_Description_SmallImage"), SmallImage);
            bag.AddProperty(this, "LargeImage", LocalAPIResources.GetString("PROP_Name_LargeImage"), typeof(string), Util.PROP_CAT_Appearance,
               LocalAPIResources.GetString("PROP_Description_LargeImage"), LargeImage);
         }
      }
   }

   /// <summary>
   /// Back-references from macros to the elements that use them.
   /// </summary>
   public static class CustomizationReference
   {
      public static void AddMacroRef(RibbonCommandButton button)
      {
         MenuMacro macro = button.MenuMacroReference;
         if (macro != null && !macro.References.Contains(button))
         {
            macro.References.Add(button);
         }
      }
   }

   /// <summary>
   /// A section and a unique ID in it.
   /// </summary>
   public class UidPair
   {
      public UidPair(CustomizationSection resolver, string uid)
      {
         Resolver = resolver;
         Uid = uid;
      }

      public CustomizationSection Resolver { get; }

      public string Uid { get; }
   }

   /// <summary>
   /// A workspace: the toolbars, menus and ribbon tabs it shows, by name.
   /// </summary>
   public class Workspace
   {
      public Workspace(string name)
      {
         Name = name;
      }

      public string Name { get; set; }

      public Collection<string> Toolbars { get; } = new Collection<string>();

      public Collection<string> Menus { get; } = new Collection<string>();

      public Collection<string> RibbonTabs { get; } = new Collection<string>();
   }

   public class Toolbar
   {
   }

   public class ToolbarItemBase
   {
   }
}
