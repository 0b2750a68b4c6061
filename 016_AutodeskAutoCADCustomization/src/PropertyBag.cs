/*
 * Describes what a ribbon or macro element shows in the customization editor's property grid.
 * Elements pass their properties to an IPropertyBag, using LocalAPIResources for labels and
 * descriptions, Util for category names and PropertyConverters for converter types;
 * Macro.addProperties works this way. ImageUpdatedEventArgs carries image changes to
 * IImageContainer listeners, and the enums are the value types of the ribbon properties.
 */
namespace Autodesk.AutoCAD.Customization
{
   using System;
   using System.ComponentModel;
   using System.Resources;

   /// <summary>
   /// Receives the properties an element shows in the customization editor's property grid.
   /// </summary>
   public interface IPropertyBag
   {
      /// <summary>
      /// Macro.addProperties calls this form with a resource label and description, a Util category
      /// and the current value.
      /// </summary>
      void AddProperty(object owner, string name, string label, Type type, string category, string description, object value);

      /// <summary>
      /// readOnly tells the grid whether the value may be edited.
      /// </summary>
      void AddProperty(object owner, string name, string label, Type type, string category, string description, object value, bool readOnly);

      /// <summary>
      /// editorTypeName names a UI type editor ("" for none); converterType is a TypeConverter type.
      /// </summary>
      void AddProperty(object owner, string name, string label, Type type, string category, string description, object value, string editorTypeName, Type converterType);
   }

   /// <summary>
   /// The type converters of the ribbon properties.
   /// </summary>
   public static class PropertyConverters
   {
      /// <summary>
      /// All three enum converters are the same EnumConverter type, so the grid shows and parses
      /// ribbon enum values by member name.
      /// </summary>
      public static readonly Type RibbonPanelResizeStyleConverter = typeof(EnumConverter);
      public static readonly Type RibbonButtonStyleConverter = typeof(EnumConverter);
      public static readonly Type EnumDescConverter = typeof(EnumConverter);
      public static readonly Type StringCollectionConverter = typeof(CollectionConverter);
   }

   public static class Util
   {
      /// <summary>
      /// These are read once, when Util is first used. ResourceManager.GetString gives null for a
      /// name missing from the resources, so a missing entry leaves that category null.
      /// </summary>
      public static readonly string PROP_CAT_Appearance = LocalAPIResources.GetString("PROP_CAT_Appearance");
      public static readonly string PROP_CAT_Display_Name = LocalAPIResources.GetString("PROP_CAT_Display_Name");
      public static readonly string PROP_CAT_Advanced = LocalAPIResources.GetString("PROP_CAT_Advanced");
      public static readonly string PROP_CAT_Access = LocalAPIResources.GetString("PROP_CAT_Access");
      public static readonly string PROP_CAT_General = LocalAPIResources.GetString("PROP_CAT_General");
      public static readonly string PROP_CAT_PartialFileBehavior = LocalAPIResources.GetString("PROP_CAT_PartialFileBehavior");

      /// <summary>
      /// The comparison is ordinal and ignores case. Two nulls are equal, and null never equals a
      /// non-null string.
      /// </summary>
      public static bool IsEqualNoCase(string a, string b)
      {
         return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
      }

      /// <summary>
      /// Both null and "" count as empty.
      /// </summary>
      public static bool IsEmpty(string value)
      {
         return string.IsNullOrEmpty(value);
      }
   }

   /// <summary>
   /// The strings of the customization model.
   /// </summary>
   public static class LocalAPIResources
   {
      /// <summary>
      /// The base name must match the resource embedded in this assembly. Lookups use the current
      /// UI culture.
      /// </summary>
      private static readonly ResourceManager resources = new ResourceManager("Autodesk.AutoCAD.Customization.LocalAPIResources", typeof(LocalAPIResources).Assembly);

      public static string GetString(string name)
      {
         // Returns null when no string of that name exists.
         return resources.GetString(name);
      }
   }

   public delegate void ImageUpdatedEventHandler(object sender, ImageUpdatedEventArgs e);

   public class ImageUpdatedEventArgs : EventArgs
   {
      /// <summary>
      /// Holds the image file names before and after the change, and the macro that owns the image.
      /// </summary>
      public ImageUpdatedEventArgs(string oldImage, string newImage, Macro macro)
      {
         OldImage = oldImage;
         NewImage = newImage;
         Macro = macro;
      }

      public string OldImage { get; }

      public string NewImage { get; }

      public Macro Macro { get; }
   }

   public enum RibbonButtonStyle
   {
      SmallWithoutText,
      SmallWithText,
      LargeWithVerticalText,
      LargeWithHorizontalText,
   }

   public enum RibbonPanelResizeStyle
   {
      Default,
      NeverChangeImageSize,
      NeverCollapse,
   }

   public enum DefaultDisplay
   {
      AddToWorkspace,
      DoNotAddToWorkspace,
   }

   public enum TabWorkspaceBehavior
   {
      MergeOrAddTab,
      DoNotMerge,
   }

   public enum ContextualTabDisplayType
   {
      Full,
      Merged,
   }
}
