/*
 * Models a ribbon button bound to a menu macro by MacroID. The macro is resolved on demand through
 * the menu group's customization section rather than held by the button. Besides style, key tip,
 * group name and tooltip title, the button raises ImageUpdated when its style changes, so
 * listeners can swap between the small and large macro image. The two CopyFrom overloads either
 * clone another command button or build one from a Macro, cloning the menu macro into this section
 * when it comes from a different one. PostProcess registers the button as a macro reference once
 * its MacroID is found in the section's UID table, and GetMenuMacros feeds the resolved macro to
 * container walks.
 */
namespace Autodesk.AutoCAD.Customization
{
   using System.Xml.Serialization;

   public class RibbonCommandButton: RibbonItem, IImageContainer, IReference 
   {
      /// <summary>
      /// Backing delegate for ImageUpdated; the synchronized add and remove accessors lock on this
      /// instance while combining handlers.
      /// </summary>
      private ImageUpdatedEventHandler ad;	

      private string msMacroId;
      private string msKeyTip;
      private XlateString msGroupName;
      private XlateString msTooltipTitle;

      public event ImageUpdatedEventHandler ImageUpdated
      {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
         add { ad += value; }
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
         remove { ad -= value; }
      }

      private RibbonButtonStyle mButtonStyle = RibbonButtonStyle.SmallWithoutText; 

      internal RibbonCommandButton(): base(null)
      {
         Id = "AcRibbonCommandButton";
      }

      public RibbonCommandButton(CustomizationElement parent) : base(parent)
      {
         Id = "AcRibbonCommandButton";
      }

      public RibbonButtonStyle ButtonStyle
      {
         get 
         { 
            return mButtonStyle; 
         }

         set 
         { 
            if(ButtonStyle != value)
            {
               // Captured before the overwrite because ImageForStyle needs both the old and the
               // new style after the field has changed.
               RibbonButtonStyle oldStyle = mButtonStyle;
               mButtonStyle = value;
               UpdateRevision();
               // With a resolved macro, switching style raises ImageUpdated with the images for
               // the old and the new size, so listeners redraw.
               if(MenuMacroReference != null)
               {
                  FireImageUpdated(ImageForStyle(oldStyle), ImageForStyle(value));
               }
            }
         }
      }

      /// <summary>
      /// Picks the image for a style: either Large style maps to the macro's LargeImage, and every
      /// other style maps to SmallImage. Going from SmallWithoutText to LargeWithVerticalText
      /// therefore reports SmallImage, then LargeImage. It dereferences MenuMacroReference without
      /// a check, so call it only after confirming that the macro resolves.
      /// </summary>
      private string ImageForStyle(RibbonButtonStyle style)
      {
         if (style == RibbonButtonStyle.LargeWithVerticalText ||
            style == RibbonButtonStyle.LargeWithHorizontalText)
         {
            return MenuMacroReference.macro.LargeImage;
         }
         return MenuMacroReference.macro.SmallImage;
      }

      private void FireImageUpdated(string oldImage, string newImage)
      {
         if(ad != null)
         {
            ad(this, new ImageUpdatedEventArgs(oldImage, newImage, MenuMacroReference.macro));
         }
      }

      /// <summary>
      /// Recomputed on each read by looking up MacroID in the menu group's customization section.
      /// It is null when the button has no MenuGroup, and the cast yields null if the lookup
      /// returns something that isn't a MenuMacro.
      /// </summary>
      public MenuMacro MenuMacroReference
      {
         get 
         {
            if( this.MenuGroup != null )
            {
               return this.MenuGroup.CustomizationSection.getMenuMacro(MacroID) as MenuMacro;
            }

            return null;
         }
      }

      public string MacroID
      {
         get { return msMacroId; }
         set 
         { 
            if(MacroID != value)
            {
               msMacroId = value; 
               UpdateRevision();
            }
         }
      }

      public string KeyTip
      {
         get { return msKeyTip; }
         set 
         { 
            if(KeyTip != value)
            {
               // Same three-character limit as the other ribbon key tips: longer values are
               // ignored silently.
               if (value != null && value.Length>3)
               {
                  return;
               } 

               msKeyTip = value;
               UpdateRevision();
            }
         }
      }

      public string GroupName
      {
         get 
         { 
            string retGroupName = XlateString.ToString(msGroupName);
            return string.IsNullOrEmpty(retGroupName)? "": retGroupName;
         }
         set 
         { 
            if( GroupName != value )
            {
               msGroupName = XlateString.Assign(this, msGroupName, value);
               UpdateRevision();
            }
         }
      }

      /// <summary>
      /// Raw access to the stored XlateString, bypassing the change check and UpdateRevision.
      /// </summary>
      internal XlateString SerializedGroupName
      {
         get { return msGroupName; }
         set { msGroupName = value; }
      }

      public string TooltipTitle
      {
         get 
         { 
            string retTooltip = XlateString.ToString(msTooltipTitle);
            return string.IsNullOrEmpty(retTooltip)? "": retTooltip;
         }
         set 
         { 
            if( TooltipTitle != value )
            {
               msTooltipTitle = XlateString.Assign(this, msTooltipTitle, value);
               UpdateRevision();
            }
         }
      }

      /// <summary>
      /// Same raw access for the tooltip title, with no revision update.
      /// </summary>
      internal XlateString SerializedTooltipTitle
      {
         get { return msTooltipTitle; }
         set { msTooltipTitle = value; }
      }

      public override void FillPropertyBag(IPropertyBag bag)
      {   
         // Properties of a resolved macro are added to the bag first, ahead of the button's own
         // entries; an unresolved MacroID contributes none.
         MenuMacro macro = this.MenuMacroReference;   
         if (macro != null)
         {
            macro.macro.addProperties(bag, true, true);
         }
         
         // Text property
         bag.AddProperty(this,
            "Text",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_Name"),
            typeof(System.String),
            Util.PROP_CAT_Display_Name,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_RibbonItem_Name"),
            Text);

         string sDescription;

         // The UID description built here is passed to both the MacroID and the ElementID entries.
         sDescription = string.Format(Autodesk.AutoCAD.Customization.LocalAPIResources.GetString
            ("PROP_Description_UID"), 
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("NAME_MenuItem"));

         // MacroId property
         bag.AddProperty(this,
            "MacroID",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_UID"),
            typeof(System.String),
            Util.PROP_CAT_Advanced,
            sDescription,
            MacroID,
            true);
                  
         // ElementID property
         string NAME_Ribbon = Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("NAME_Ribbon");

         bag.AddProperty(this,
            "ElementID",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_UID"),
            typeof(System.String),
            Util.PROP_CAT_Advanced,
            sDescription,
            ElementID,
            true);
         
         // ButtonStyle property
         bag.AddProperty(this,
            "ButtonStyle",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_ButtonStyle"),
            typeof(Autodesk.AutoCAD.Customization.RibbonButtonStyle),
            Util.PROP_CAT_Appearance,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_DESC_ButtonStyle"),
            ButtonStyle, 
            "",
            PropertyConverters.RibbonButtonStyleConverter);
         
         // KeyTip property
         bag.AddProperty(this,
            "KeyTip",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_KeyTip"),
            typeof(System.String),
            Util.PROP_CAT_Access,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_KeyTip"),
            KeyTip);
         
         // GroupName property
         bag.AddProperty(this,
            "GroupName",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_GroupName"),
            typeof(System.String),
            Util.PROP_CAT_Appearance,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_DESC_GroupName"),
            GroupName);

         // TooltipTitle property
         bag.AddProperty(this,
            "TooltipTitle",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_TooltipTitle"),
            typeof(System.String),
            Util.PROP_CAT_Access,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_DESC_TooltipTitle"),
            TooltipTitle);
      }

      public override void CopyFrom(RibbonItem source)
      {
         base.CopyFrom(source);
         RibbonCommandButton sourceAsRibbonCommandButton = source as RibbonCommandButton;
         if(sourceAsRibbonCommandButton == null)
         {
            return;
         }

         // ButtonStyle is assigned while MacroID still holds this button's previous value, so any
         // ImageUpdated raised here uses the macro that the previous id resolves to.
         ButtonStyle = sourceAsRibbonCommandButton.ButtonStyle;
         MacroID = sourceAsRibbonCommandButton.MacroID;
         KeyTip = sourceAsRibbonCommandButton.KeyTip;
         GroupName = sourceAsRibbonCommandButton.GroupName;
         TooltipTitle = sourceAsRibbonCommandButton.TooltipTitle;

         // CloneMenuMacro may return a clone for the copied id. When it does, the button is
         // repointed at the clone's ElementID; otherwise the copied MacroID stands.
         MenuMacro menuMacro = CloneMenuMacro(MacroID, sourceAsRibbonCommandButton);
         if(menuMacro != null)
         {
            MacroID = menuMacro.ElementID;
         }
      }

      /// <summary>
      /// Resets style, key tip and group name to defaults and takes the tooltip title from the
      /// macro's name; a null macro leaves the button untouched.
      /// </summary>
      public void CopyFrom(Macro macro)
      {
         if(macro == null)
         {
            return;
         }

         ButtonStyle = RibbonButtonStyle.SmallWithoutText;
         KeyTip = "";
         GroupName = "";
         TooltipTitle = macro.Name;

         // The macro's parent is cloned into this section only when both sections are known and
         // differ, so the id refers to a macro owned here; if the clone comes back null, MacroID
         // keeps its old value. In the same section, or when either section is null, the button
         // links straight to the macro's parent id.
         if(macro.CustomizationSection != null && 
            CustomizationSection != null && 
            macro.CustomizationSection != CustomizationSection)
         {
            MenuMacro menuMacro = CustomizationSection.CloneMenuMacro(macro.Parent, true);
            if(menuMacro != null)
            {
               MacroID = menuMacro.ElementID;
            }
         }
         else
         {
            MacroID = macro.Parent.ElementID;
         }
      }

      /// <summary>
      /// Overload that lets derived classes raise ImageUpdated with an explicit macro instead of
      /// the resolved reference.
      /// </summary>
      protected void FireImageUpdated(string oldImage, string newImage, Macro macro)
      {
         if(ad != null)
         {
            ad(this, new ImageUpdatedEventArgs(oldImage, newImage, macro));
         }
      }

      public override MenuMacro GetMenuMacro()
      {
         return MenuMacroReference;
      }

      /// <summary>
      /// Adds the resolved macro, if any, to the caller's collection. No duplicate check is made,
      /// so a macro shared by two buttons appears twice in a container walk.
      /// </summary>
      internal override void GetMenuMacros(System.Collections.ObjectModel.Collection<MenuMacro> menuMacros)
      {
         if(menuMacros == null)
         {
            return;
         }

         MenuMacro menuMacro = MenuMacroReference;
         if (menuMacro != null)
         {
            menuMacros.Add(menuMacro);
         }
      }
      
      internal override void PostProcess(ElementBase parent)
      {
         // call common class's Post Process
         base.PostProcess(parent);
         
         // Add customization reference to macro
         CustomizationSection cs = this.CustomizationSection;
   
         // Registration happens only when the section exists and MacroID is present in its UID
         // table; unknown or null ids are skipped quietly.
         if (cs != null && MacroID != null && cs.UIDTable.Contains(MacroID))
         {
            CustomizationReference.AddMacroRef(this);
         }
      }
   }
}
