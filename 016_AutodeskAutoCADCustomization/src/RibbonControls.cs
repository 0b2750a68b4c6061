namespace Autodesk.AutoCAD.Customization
{
   using System;
   using System.Collections.ObjectModel;

   public enum GalleryDisplayMode
   {
      Window,
      ComboBox,
      StandardButton,
      LargeButton,
   }

   public enum RibbonSplitButtonListStyle
   {
      List,
      Icon,
      Descriptive,
   }

   public enum RibbonSeparatorStyle
   {
      Line,
      Spacer,
      Invisible,
   }

   /// <summary>What clicking a split button does: show and run the item last used, run its own command, or only drop down.</summary>
   public enum RibbonSplitButtonBehavior
   {
      ChangeImage,
      ExecuteAction,
      DoNothing,
   }

   /// <summary>The command a ribbon item runs, by its macro's id.</summary>
   public class RibbonCommandReference
   {
      public string CommandID { get; set; }
   }

   /// <summary>A control the host's ribbon provides, named by its id.</summary>
   public class RibbonControlBase : RibbonItem
   {
      public RibbonControlBase(CustomizationElement parent) : base(parent)
      {
      }
   }

   /// <summary>A sized control; NaN widths are unset.</summary>
   public class RibbonControl : RibbonItem
   {
      public RibbonControl(CustomizationElement parent) : base(parent)
      {
      }

      public double MinWidth { get; set; } = double.NaN;
      public double MaxWidth { get; set; } = double.NaN;
      public string KeyTip { get; set; }
   }

   public class RibbonGalleryControl : RibbonControl
   {
      public RibbonGalleryControl(CustomizationElement parent) : base(parent)
      {
      }

      public GalleryDisplayMode DisplayMode { get; set; }
   }

   /// <summary>A button with a drop-down list of items.</summary>
   public class RibbonSplitButton : RibbonItem
   {
      public RibbonSplitButton(CustomizationElement parent) : base(parent)
      {
      }

      public RibbonSplitButtonBehavior Behavior { get; set; }
      public RibbonButtonStyle ButtonStyle { get; set; }
      public string KeyTip { get; set; }
      public bool Grouping { get; set; }
      /// <summary>Image files.</summary>
      public string SmallImage { get; set; }
      public string LargeImage { get; set; }
      public Collection<RibbonItem> Items { get; } = new Collection<RibbonItem>();
      public RibbonCommandReference Command { get; set; }
      public string TooltipTitle { get; set; }
      public string Description { get; set; }
      public RibbonSplitButtonListStyle ListStyle { get; set; }
   }

   /// <summary>A drop-down of a data-bound list.</summary>
   public class RibbonDataBoundDropDown : RibbonItem
   {
      public RibbonDataBoundDropDown(CustomizationElement parent) : base(parent)
      {
      }

      public RibbonButtonStyle ButtonStyle { get; set; }
      public string KeyTip { get; set; }
      public string SmallImage { get; set; }
      public string LargeImage { get; set; }
      public RibbonSplitButtonListStyle ListStyle { get; set; }
   }

   public class RibbonSeparator : RibbonItem
   {
      public RibbonSeparator(CustomizationElement parent) : base(parent)
      {
      }

      public RibbonSeparatorStyle SeparatorStyle { get; set; }
   }

   /// <summary>Separates a panel's always-shown part from its slide-out part.</summary>
   public class RibbonPanelBreak : RibbonItem
   {
      public RibbonPanelBreak(CustomizationElement parent) : base(parent)
      {
      }
   }
}
