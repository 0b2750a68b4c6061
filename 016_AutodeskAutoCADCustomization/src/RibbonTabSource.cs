/*
 * Models a ribbon tab: a named, aliasable list of panel references with a key tip and a contextual
 * display type. It also holds two partial-file settings, DefaultDisplay and WorkspaceBehavior,
 * written as XML attributes. Find resolves a reference by PanelId, and FillPropertyBag exposes the
 * editable settings. CopyFrom clones another tab's references; when a referenced panel exists only
 * in the source's ribbon root, it copies that panel into this root so the new references resolve.
 * PostProcess runs the base step and then post-processes the references with this tab as parent.
 */
namespace Autodesk.AutoCAD.Customization
{
   using System.Xml.Serialization;

   public class RibbonTabSource: RibbonItem, ICustomizationContainer
   {
      private XlateString msName;
      private AliasCollection mAlias;
      private RibbonPanelSourceReferenceCollection mItems;
      private string msKeyTip;
      /// <summary>
      /// Left at the enum's default value until assigned.
      /// </summary>
      private ContextualTabDisplayType mDisplayType;

      /// <summary>
      /// AddToWorkspace and MergeOrAddTab apply to any tab whose source never sets these values.
      /// </summary>
      private DefaultDisplay mDefaultDisplay = DefaultDisplay.AddToWorkspace;
      private TabWorkspaceBehavior mWorkspaceBehavior = TabWorkspaceBehavior.MergeOrAddTab;

      /// <summary>
      /// The internal constructor leaves the reference collection without an owner; the public one
      /// passes this tab.
      /// </summary>
      internal RibbonTabSource() : base(null)
      {
         mItems = new RibbonPanelSourceReferenceCollection();
      }
      
      public RibbonTabSource(RibbonRoot ribbonRoot): base(ribbonRoot)
      {
         mItems = new RibbonPanelSourceReferenceCollection(this);
      }

      /// <summary>
      /// Returns the first reference whose PanelId equals id exactly (ordinal, case-sensitive). A
      /// null or empty id, or no match, gives null.
      /// </summary>
      public RibbonPanelSourceReference Find(string id)
      {
         if(string.IsNullOrEmpty(id))
         {
            return null;
         }

         foreach (RibbonPanelSourceReference xRibbonPanelSourceReference in Items)
         {
            if (string.CompareOrdinal(xRibbonPanelSourceReference.PanelId, id) == 0)
            {
               return xRibbonPanelSourceReference;
            }
         }
               
         return null;
      }

      /// <summary>
      /// Raw access to the stored XlateString name, with no change check and no revision update;
      /// Name itself is XmlIgnore.
      /// </summary>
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

      public RibbonPanelSourceReferenceCollection Items
      {
         get { return mItems; }
      }

      public CustomizationCollection ContainerCollection
      {
         get { return Items; }
      }

      public string KeyTip
      {
         get { return msKeyTip; }
         set 
         { 
            if(KeyTip != value)
            {
               // Key tips over three characters are ignored silently, and the previous value is
               // kept.
               if (value != null && value.Length>3)
               {
                  return;
               } 

               msKeyTip = value;
               UpdateRevision();
            }
         }
      }

      /// <summary>
      /// Serialized as an XML attribute; the setter updates the revision only on change.
      /// </summary>
      [XmlAttribute()]
      public DefaultDisplay DefaultDisplay
      {
         get { return mDefaultDisplay; }
         set 
         {
            if(mDefaultDisplay != value)
            {
               mDefaultDisplay = value;
               UpdateRevision();
            }
         }
      }

      [XmlAttribute()]
      public TabWorkspaceBehavior WorkspaceBehavior
      {
         get { return mWorkspaceBehavior; }
         set {
            if(mWorkspaceBehavior != value)
            {
               mWorkspaceBehavior = value;
               UpdateRevision();
            }
         }
      }

      public ContextualTabDisplayType DisplayType
      {
         get 
         { 
            return mDisplayType; 
         }
         set 
         {
            if(DisplayType != value)
            {
               mDisplayType = value;
               UpdateRevision();
            }
         }
      }

      public override void FillPropertyBag(IPropertyBag bag)
      {
         base.FillPropertyBag(bag);

         // Text property
         string description = Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_RibbonTab_Name");
         // The title description is the one passed for Text.
         description = Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_RibbonTab_Title");
         bag.AddProperty(this,
            "Text",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_DisplayText"),
            typeof(System.String),
            Util.PROP_CAT_General,
            description,
            Text);

         string NAME_RibbonTab = Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("NAME_RibbonTab");
         // DefaultDisplay and WorkspaceBehavior are grouped under the partial-file behavior
         // category and shown through the enum description converter.
         bag.AddProperty(this,
            "DefaultDisplay",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_DefaultDisplay"),
            typeof(Autodesk.AutoCAD.Customization.DefaultDisplay),
            Util.PROP_CAT_PartialFileBehavior,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_Tab_DefaultDisplay"),
            this.DefaultDisplay,
            "",
            PropertyConverters.EnumDescConverter);

         bag.AddProperty(this,
            "WorkspaceBehavior",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_WorkspaceBehavior"),
            typeof(Autodesk.AutoCAD.Customization.TabWorkspaceBehavior),
            Util.PROP_CAT_PartialFileBehavior,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_Tab_WorkspaceBehavior"),
            this.WorkspaceBehavior,
            "",
            PropertyConverters.EnumDescConverter);
         
         // KeyTip property
         bag.AddProperty(this,
            "KeyTip",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_KeyTip"),
            typeof(System.String),
            Util.PROP_CAT_Access,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_KeyTip"),
            KeyTip);

         description = string.Format(Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_Aliases"), NAME_RibbonTab);
         // Read-only sections present aliases as a single string, and editable ones as a string
         // array with the alias editor; CustomizationSection must be non-null here.
         bag.AddProperty(this,
            "Aliases",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_Aliases"),
            this.CustomizationSection.ReadOnly? typeof(System.String): typeof(System.String[]),
            Util.PROP_CAT_Advanced,
            description,
            Aliases,
            "Autodesk.AutoCAD.Customization.AliasEditor",
            PropertyConverters.StringCollectionConverter);

         description = string.Format(Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_UID"), NAME_RibbonTab);
         bag.AddProperty(this,
            "ElementID",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_UID"),
            typeof(System.String),
            Util.PROP_CAT_Advanced,
            description,
            ElementID,
            true);
         
         bag.AddProperty(this,
            "DisplayType",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_DisplayType"),
            typeof(Autodesk.AutoCAD.Customization.ContextualTabDisplayType),
            Util.PROP_CAT_General,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_DisplayType"),
            this.DisplayType,
            "",
            PropertyConverters.EnumDescConverter);
      }

      public override void CopyFrom(RibbonItem source)
      {
         base.CopyFrom(source);

         RibbonTabSource sourceAsRibbonTabSource = source as RibbonTabSource;
         if(sourceAsRibbonTabSource == null)
         {
            return;
         }

         // Scalar settings go through their setters, so the key tip length rule applies. An empty
         // source Name keeps the current name, while aliases are replaced by the source list.
         KeyTip = sourceAsRibbonTabSource.KeyTip;
         DefaultDisplay = sourceAsRibbonTabSource.DefaultDisplay;
         WorkspaceBehavior = sourceAsRibbonTabSource.WorkspaceBehavior;
         DisplayType = sourceAsRibbonTabSource.DisplayType;

         if(!string.IsNullOrEmpty(sourceAsRibbonTabSource.Name))
         {
            Name = sourceAsRibbonTabSource.Name.ToString();
         }

         Aliases.Clear();
         if(sourceAsRibbonTabSource.Aliases != null)
         {
            foreach(string alias in sourceAsRibbonTabSource.Aliases)
            {
               Aliases.Add(alias);
            }
         }

         // Each reference is recreated and appended after any existing ones; nothing is cleared
         // first.
         foreach(RibbonPanelSourceReference panel in sourceAsRibbonTabSource.Items)
         {
            RibbonPanelSourceReference newPanel = new RibbonPanelSourceReference();
            if (Parent != null)
            {
               newPanel.Parent = this;
            }
            newPanel.CopyFrom(panel);
            Items.Add(newPanel);

            // Panel copying needs both sections and both menu groups; without them, only the
            // references are copied.
            if(CustomizationSection != null 
               && CustomizationSection.MenuGroup != null 
               && sourceAsRibbonTabSource.CustomizationSection != null 
               && sourceAsRibbonTabSource.CustomizationSection.MenuGroup != null)
            {
               // A panel already in this root is left as it is, so an existing local definition
               // wins over the source's.
               RibbonPanelSource panelSource = CustomizationSection.MenuGroup.RibbonRoot.FindPanel(panel.PanelId);
               if(panelSource == null )
               { 
                  // If the panel is not defined in our customization section, check if it is in the source one and copy that one over
                  // if it is.
                  panelSource = sourceAsRibbonTabSource.CustomizationSection.MenuGroup.RibbonRoot.FindPanel(panel.PanelId);
                  if(panelSource != null)
                  {
                     // The new panel is created under this section's ribbon root and filled by
                     // RibbonPanelSource.CopyFrom, which deep-copies its items.
                     RibbonPanelSource newPanelSource = new RibbonPanelSource(this.CustomizationSection.MenuGroup.RibbonRoot);
                     newPanelSource.CopyFrom(panelSource);
                     // The copy's ElementID is set to PanelId so the new reference finds it by the
                     // same id. For example, copying a tab that references P1 into a section
                     // lacking P1 adds a copy of the source's P1 panel with ElementID P1.
                     newPanelSource.ElementID = panel.PanelId;
                     CustomizationSection.MenuGroup.RibbonRoot.RibbonPanelSources.Add(newPanelSource);
                  }
               }
            }
         }
      }

      /// <summary>
      /// References are post-processed after the base step, with this tab as parent.
      /// </summary>
      internal override void PostProcess(ElementBase parent)
      {
         base.PostProcess(parent);
         Items.PostProcessCollection(this);
      }
   }
}
