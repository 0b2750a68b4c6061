namespace Autodesk.AutoCAD.Customization
{
   using System;
   using System.Collections.ObjectModel;

   /// <summary>
   /// Root of every element of a customization file.
   /// </summary>
   public abstract class ElementBase
   {
      /// <summary>
      /// Links the element into its tree after loading or copying.
      /// </summary>
      internal virtual void PostProcess(ElementBase parent)
      {
      }
   }

   /// <summary>
   /// An element with a parent and a unique ID; the menu group and section are found through the
   /// parent chain.
   /// </summary>
   public abstract class CustomizationElement : ElementBase
   {
      protected CustomizationElement(CustomizationElement parent)
      {
         Parent = parent;
      }

      public CustomizationElement Parent { get; set; }

      public string ElementID { get; set; }

      public virtual MenuGroup MenuGroup
      {
         get { return Parent != null ? Parent.MenuGroup : null; }
      }

      public CustomizationSection CustomizationSection
      {
         get { return MenuGroup != null ? MenuGroup.CustomizationSection : null; }
      }

      internal override void PostProcess(ElementBase parent)
      {
         CustomizationElement parentElement = parent as CustomizationElement;
         if (parentElement != null)
         {
            Parent = parentElement;
         }
      }
   }

   public interface ICustomizationContainer
   {
      CustomizationCollection ContainerCollection { get; }
   }

   /// <summary>
   /// An element whose image can change; listeners redraw on ImageUpdated.
   /// </summary>
   public interface IImageContainer
   {
      event ImageUpdatedEventHandler ImageUpdated;
   }

   /// <summary>
   /// An element that refers to a menu macro.
   /// </summary>
   public interface IReference
   {
      MenuMacro GetMenuMacro();
   }

   /// <summary>
   /// Base of every ribbon element: type id, display text, change tracking, copying, the property
   /// bag description and the macros it uses.
   /// </summary>
   public abstract class RibbonItem : CustomizationElement
   {
      private string msText;

      protected RibbonItem(CustomizationElement parent) : base(parent)
      {
      }

      public string Id { get; set; }

      public string Text
      {
         get { return msText; }
         set
         {
            if (msText != value)
            {
               msText = value;
               UpdateRevision();
            }
         }
      }

      /// <summary>
      /// Records a change: the menu group's ribbon is marked modified.
      /// </summary>
      protected void UpdateRevision()
      {
         if (MenuGroup != null)
         {
            MenuGroup.MarkModified(MenuGroup.ItemsCollection.Ribbon);
         }
      }

      /// <summary>
      /// Copies the display text; the ElementID is kept.
      /// </summary>
      public virtual void CopyFrom(RibbonItem source)
      {
         Text = source.Text;
      }

      public virtual void Replace(CustomizationElement element)
      {
         RibbonItem item = element as RibbonItem;
         if (item == null)
         {
            throw new InvalidCastException(LocalAPIResources.GetString("API_Invalid_Type"));
         }
         CopyFrom(item);
      }

      public virtual void FillPropertyBag(IPropertyBag bag)
      {
      }

      internal virtual void GetMenuMacros(Collection<MenuMacro> menuMacros)
      {
      }

      public virtual MenuMacro GetMenuMacro()
      {
         return null;
      }

      /// <summary>
      /// Clones the source's macro into this element's section when the source lives in another
      /// section that defines it and this section has no macro of that ID; otherwise null.
      /// </summary>
      protected MenuMacro CloneMenuMacro(string macroId, RibbonItem source)
      {
         CustomizationSection target = CustomizationSection;
         CustomizationSection from = source.CustomizationSection;
         if (target == null || from == null || target == from || macroId == null || target.UIDTable.Contains(macroId))
         {
            return null;
         }
         MenuMacro macro = from.getMenuMacro(macroId) as MenuMacro;
         return macro != null ? target.CloneMenuMacro(macro, true) : null;
      }
   }

   /// <summary>
   /// The launcher button at the bottom of a ribbon panel.
   /// </summary>
   public class RibbonDialogBoxLauncher : RibbonItem
   {
      public RibbonDialogBoxLauncher() : base(null)
      {
      }

      public RibbonDialogBoxLauncher(CustomizationElement owner) : base(owner)
      {
      }

      /// <summary>The id of the macro the launcher runs.</summary>
      public string CommandID { get; set; }

      public string KeyTip { get; set; }
   }
}
