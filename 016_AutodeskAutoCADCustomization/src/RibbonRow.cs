/*
 * Models a ribbon row: a container whose Items collection is a RibbonRowPanelItemCollection, plus
 * an internal slideout flag that defaults to false. CopyFrom deep-copies the children. PostProcess
 * handles nested row panels before the general collection pass.
 */
namespace Autodesk.AutoCAD.Customization
{
   using System;

   public class RibbonRow: RibbonItem, ICustomizationContainer
   {
      private RibbonItemCollection mItems;
      private bool mbIsInSlideoutPanel;

      public RibbonRow() : base(null)
      {
         mItems = new RibbonRowPanelItemCollection(this);
         mbIsInSlideoutPanel = false;
      }

      public RibbonRow(RibbonItem ribbonItem) : base(ribbonItem)
      {
         mItems = new RibbonRowPanelItemCollection(this);
         mbIsInSlideoutPanel = false;
      }

      public RibbonItemCollection Items
      {
         get { return mItems; }
      }

      public CustomizationCollection ContainerCollection
      {
         get { return Items; }
      }
      
      /// <summary>
      /// Plain flag with no revision update; CopyFrom carries it over from the source row.
      /// </summary>
      internal bool IsInSlideoutPanel
      {
         get { return mbIsInSlideoutPanel; }
         set { mbIsInSlideoutPanel = value; }
      }

      public override void CopyFrom(RibbonItem source)
      {
         base.CopyFrom(source);

         RibbonRow rr = source as RibbonRow;
         if(rr == null)
         {
            return;
         }

         IsInSlideoutPanel = rr.IsInSlideoutPanel;

         foreach (RibbonItem oRibbonItem in rr.Items)
         {
            // Each child is rebuilt from its runtime type through CreateInstance with nonPublic
            // allowed, then copies itself and is appended to the existing items.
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

         // Row panels are gathered into a separate list first. Each then gets PostProcess with
         // this row as parent before Items.PostProcessCollection runs.
         System.Collections.ArrayList rowPanels = new System.Collections.ArrayList();
         foreach (RibbonItem item in Items)
         {
            if (item is RibbonRowPanel)
            {
               rowPanels.Add(item);
            }
         }

         foreach (RibbonItem item in rowPanels)
         {
            item.PostProcess(this);
         }

         Items.PostProcessCollection(this);
      }

      internal override void GetMenuMacros(System.Collections.ObjectModel.Collection<MenuMacro> menuMacros)
      {
         if(menuMacros == null)
         {
            return;
         }

         // Delegates to every child, so the macros of nested buttons are collected.
         foreach(RibbonItem oRibbonItem in Items)
         {
            oRibbonItem.GetMenuMacros(menuMacros);
         }
      }
   }
}
