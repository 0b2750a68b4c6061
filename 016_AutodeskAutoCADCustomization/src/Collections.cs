namespace Autodesk.AutoCAD.Customization
{
   using System.Collections;
   using System.Collections.ObjectModel;

   /// <summary>
   /// Base of the element collections of the customization model.
   /// </summary>
   public abstract class CustomizationCollection : IEnumerable
   {
      protected readonly ArrayList items = new ArrayList();

      public int Count
      {
         get { return items.Count; }
      }

      public void Clear()
      {
         items.Clear();
      }

      public IEnumerator GetEnumerator()
      {
         return items.GetEnumerator();
      }
   }

   /// <summary>
   /// A collection of ribbon items of an element; adding does not re-parent an item,
   /// PostProcessCollection does.
   /// </summary>
   public abstract class RibbonItemsCollectionBase : CustomizationCollection
   {
      internal void PostProcessCollection(ElementBase parent)
      {
         foreach (RibbonItem item in items)
         {
            item.PostProcess(parent);
         }
      }
   }

   public class RibbonItemCollection : RibbonItemsCollectionBase
   {
      public RibbonItemCollection() : this(null)
      {
      }

      public RibbonItemCollection(CustomizationElement owner)
      {
      }

      public RibbonItem this[int index]
      {
         get { return (RibbonItem)items[index]; }
      }

      public int Add(RibbonItem item)
      {
         return items.Add(item);
      }
   }

   /// <summary>
   /// The items of a row.
   /// </summary>
   public class RibbonRowPanelItemCollection : RibbonItemCollection
   {
      public RibbonRowPanelItemCollection(CustomizationElement owner)
      {
      }
   }

   public class RibbonPanelSourceReferenceCollection : RibbonItemsCollectionBase
   {
      public RibbonPanelSourceReferenceCollection() : this(null)
      {
      }

      public RibbonPanelSourceReferenceCollection(CustomizationElement owner)
      {
      }

      public int Add(RibbonPanelSourceReference item)
      {
         return items.Add(item);
      }
   }

   /// <summary>
   /// The command aliases of an element.
   /// </summary>
   public class AliasCollection : Collection<string>
   {
      public AliasCollection(CustomizationElement owner)
      {
      }
   }

   /// <summary>
   /// A string of a customization file that can be translated.
   /// </summary>
   public class XlateString
   {
      private string msText;

      private XlateString(string text)
      {
         msText = text;
      }

      public static string ToString(XlateString xlateString)
      {
         return xlateString != null ? xlateString.msText : null;
      }

      /// <summary>
      /// Gives the translatable string holding value, reusing old when there is one.
      /// </summary>
      public static XlateString Assign(CustomizationElement owner, XlateString old, string value)
      {
         if (old == null)
         {
            return new XlateString(value);
         }
         old.msText = value;
         return old;
      }

      public override string ToString()
      {
         return msText;
      }
   }
}
