/*
 * Models a plain ribbon button as a RibbonItem that holds a button style, a key tip of at most
 * three characters and a translatable group name. Each public setter stores a value only when it
 * differs from the current one and then calls UpdateRevision, so assigning an unchanged value
 * leaves the revision alone. CopyFrom copies the base state and then the style and key tip from
 * another RibbonButton. FillPropertyBag publishes the editable properties into a property bag
 * after the base entries.
 */
namespace Autodesk.AutoCAD.Customization
{
   public class RibbonButton: RibbonItem 
   {
      private string msKeyTip;
      private XlateString msGroupName;
      private RibbonButtonStyle mButtonStyle = RibbonButtonStyle.SmallWithoutText; 

      /// <summary>
      /// Parameterless and internal, with a null parent; CreateInstance(type, true) in the
      /// container CopyFrom loops can reach it when cloning items.
      /// </summary>
      internal RibbonButton() : base(null)
      {
         Id = "AcRibbonButton";
      }

      public RibbonButton(CustomizationElement parent) : base(parent)
      {
         Id = "AcRibbonButton";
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
               // Key tips longer than three characters are dropped without error and the old value
               // stays: "ABCD" is ignored, while "AB" or null is stored.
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
            // A null or empty translation reads back as "", so callers never get null. Assigning
            // "" while the name is already empty is therefore a no-op, but null still differs from
            // "" and goes through Assign.
            return string.IsNullOrEmpty(retGroupName) ? "" : retGroupName;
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
      /// Raw access to the stored XlateString, with no change check and no revision update.
      /// </summary>
      internal XlateString SerializedGroupName
      {
         get { return msGroupName; }
         set { msGroupName = value; }
      }

      public override void CopyFrom(RibbonItem source)
      {
         base.CopyFrom(source);
         RibbonButton sourceAsRibbonRibbonButton = source as RibbonButton;
         // A source of another RibbonItem type gets only the base copy.
         if(sourceAsRibbonRibbonButton == null)
         {
            return;
         }

         // Assigned through the setters, so the key tip length rule applies and the revision
         // changes only when a value differs.
         ButtonStyle = sourceAsRibbonRibbonButton.ButtonStyle;
         KeyTip = sourceAsRibbonRibbonButton.KeyTip;
      }

      public override void FillPropertyBag(IPropertyBag bag)
      {
         base.FillPropertyBag(bag);

         // The ribbon name is formatted into the UID description used for the ElementID entry.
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

         // Text property
         bag.AddProperty(this,
            "Text",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_DisplayText"),
            typeof(System.String),
            Util.PROP_CAT_Display_Name,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_DisplayText"),
            Text);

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
         bag.AddProperty(this,
            "GroupName",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_GroupName"),
            typeof(System.String),
            Util.PROP_CAT_Appearance,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_DESC_GroupName"),
            GroupName);
      }
   }
}
