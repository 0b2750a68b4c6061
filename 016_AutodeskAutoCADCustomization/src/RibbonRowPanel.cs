/*
 * Models a row panel: a ribbon item container whose items are deep-copied by CopyFrom,
 * post-processed with this panel as parent and walked for menu macros.
 */
namespace Autodesk.AutoCAD.Customization
{
   using System;

   public class RibbonRowPanel: RibbonItem, ICustomizationContainer
   {
      private RibbonItemCollection mItems;

      /// <summary>
      /// Both constructors give the collection this panel as its owner.
      /// </summary>
      internal RibbonRowPanel() : base(null)
      {
         mItems = new RibbonItemCollection(this);
      }

      public RibbonRowPanel(RibbonItem ribbonItem): base(ribbonItem)
      {
         mItems = new RibbonItemCollection(this);
      }

      public RibbonItemCollection Items
      {
         get { return mItems; }
      }

      public CustomizationCollection ContainerCollection
      {
         get { return Items; }
      }

      public override void CopyFrom(RibbonItem source)
      {
         base.CopyFrom(source);

         RibbonRowPanel rrp = source as RibbonRowPanel;
         if(rrp == null)
         {
            return;
         }

         foreach (RibbonItem oRibbonItem in rrp.Items)
         {
            // Clones are rebuilt from each child's runtime type and copy themselves. They get this
            // panel as Parent only when it already has one, and are appended to the existing
            // items.
            RibbonItem newItem = (System.Activator.CreateInstance(oRibbonItem.GetType(), true)) as RibbonItem;
            if (Parent != null)
            {
               newItem.Parent = this;
            }
            newItem.CopyFrom(oRibbonItem);
            Items.Add(newItem);
         }
      }

      internal override void PostProcess(ElementBase parent)
      {
         // call common class's Post Process
         base.PostProcess(parent);

         Items.PostProcessCollection(this);
      }

      internal override void GetMenuMacros(System.Collections.ObjectModel.Collection<MenuMacro> menuMacros)
      {
         if(menuMacros == null)
         {
            return;
         }

         // A null target collection is ignored above; otherwise each child contributes its own
         // macros.
         foreach(RibbonItem oRibbonItem in Items)
         {
            oRibbonItem.GetMenuMacros(menuMacros);
         }
      }
   }
}
