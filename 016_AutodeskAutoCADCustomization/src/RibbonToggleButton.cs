/*
 * Models a ribbon toggle button as a RibbonItem with a button style and a key tip of up to three
 * characters. Setters store a value and call UpdateRevision only when it changes. CopyFrom copies
 * the base state and then the two settings from another toggle button. FillPropertyBag adds the
 * display text, element id, style and key tip after the base entries.
 */
namespace Autodesk.AutoCAD.Customization
{
   public class RibbonToggleButton: RibbonItem 
   {
      private string msKeyTip;
      private RibbonButtonStyle mButtonStyle = RibbonButtonStyle.SmallWithoutText; 

      /// <summary>
      /// Internal parameterless constructor with a null parent, reachable by CreateInstance(type,
      /// true) when containers clone their items.
      /// </summary>
      internal RibbonToggleButton() : base(null)
      {
         Id = "AcRibbonToggleButton";
      }

      public RibbonToggleButton(CustomizationElement parent) : base(parent)
      {
         Id = "AcRibbonToggleButton";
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
               mButtonStyle = value;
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
               // Values longer than three characters are dropped without error: "ABCD" leaves the
               // old key tip, while "AB" or null replaces it.
               if (value != null && value.Length>3)
               {
                  return;
               } 

               msKeyTip = value;
               UpdateRevision();
            }
         }
      }      


      public override void CopyFrom(RibbonItem source)
      {
         base.CopyFrom(source);
         // A source that isn't a toggle button gets only the base copy.
         RibbonToggleButton sourceAsRibbonToggleButton = source as RibbonToggleButton;
         if(sourceAsRibbonToggleButton == null)
         {
            return;
         }

         // Assigned through the setters, so the key tip rule applies and unchanged values don't
         // bump the revision.
         ButtonStyle = sourceAsRibbonToggleButton.ButtonStyle;
         KeyTip = sourceAsRibbonToggleButton.KeyTip;
      }

      public override void FillPropertyBag(IPropertyBag bag)
      {
         base.FillPropertyBag(bag);
         
         // Text property
         bag.AddProperty(this,
            "Text",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_DisplayText"),
            typeof(System.String),
            Util.PROP_CAT_Display_Name,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_DisplayText"),
            Text);
         
         // The ribbon name fills the UID description shown for ElementID.
         string NAME_Ribbon = Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("NAME_Ribbon");
         string sDescription = string.Format(Autodesk.AutoCAD.Customization.LocalAPIResources.GetString
            ("PROP_Description_UID"), NAME_Ribbon);

         // ElementID property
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
      }
      
   }
}
