/*
 * Points a ribbon tab at a panel by PanelId and carries the resize style for that placement;
 * RibbonTabSource.Find looks references up by PanelId with an ordinal comparison.
 */
namespace Autodesk.AutoCAD.Customization
{
   public class RibbonPanelSourceReference : RibbonItem 
   {
      private string msPanelId;
      private RibbonPanelResizeStyle mResizeStyle;

      internal RibbonPanelSourceReference() : base(null)
      {
      }

      public RibbonPanelSourceReference(RibbonTabSource tabSource): base(tabSource)
      {
      }

      /// <summary>
      /// Stored as given, with no change check and no UpdateRevision call.
      /// </summary>
      public string PanelId
      {                                   
         get { return msPanelId; }      
         set { msPanelId =  value; } 
      }

      public RibbonPanelResizeStyle ResizeStyle
      {
         get { return mResizeStyle; }
         set 
         { 
            if(value != ResizeStyle)
            {
               mResizeStyle = value;
               UpdateRevision();
            }
         }
      }

      /// <summary>
      /// Publishes only ResizeStyle; no base entries are added.
      /// </summary>
      public override void FillPropertyBag(IPropertyBag bag)
      {        
         // Panel ResizeStyle Behavior property
         bag.AddProperty(this,
            "ResizeStyle",
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Name_ResizeStyle"),
            typeof(Autodesk.AutoCAD.Customization.RibbonPanelResizeStyle),
            Util.PROP_CAT_Appearance,
            Autodesk.AutoCAD.Customization.LocalAPIResources.GetString("PROP_Description_ResizeStyle"),    
            this.ResizeStyle,
            "",
            PropertyConverters.RibbonPanelResizeStyleConverter);
      }


      public override void CopyFrom(RibbonItem source)
      {
         // After the base copy, only another reference supplies PanelId and ResizeStyle.
         // ResizeStyle goes through its setter, so the revision moves only on change.
         base.CopyFrom(source);
         RibbonPanelSourceReference sourceAsPanelSourceReference = source as RibbonPanelSourceReference;
         if(sourceAsPanelSourceReference == null)
         {
            return;
         }
         PanelId = sourceAsPanelSourceReference.PanelId;
         ResizeStyle = sourceAsPanelSourceReference.ResizeStyle;
      }
      
   }
}
