/*
 * Holds the separator, the comment character, each column's expected type and the
 * property-to-column map for a parse. It turns that map into column descriptors with localized
 * names.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using Autodesk.Gis.Map.Shared.AsciiImport;

namespace Autodesk.Gis.Map.Shared.AsciiImport
{
	public class ParserConfig
	{
		//Configuration for the parse
		private char separatorChar;
		private char commentChar;
		private Type[] expectedTypes;
		private int[] indexProps;	//PropertyIdType for each column

		//Initialization
		public ParserConfig(char separatorChar, Type[] expectedTypes, int[] indexProps)
			: this(separatorChar, '#', expectedTypes, indexProps)
		{
		}

		public ParserConfig(char separatorChar, char commentChar, Type[] expectedTypes, int[] indexProps)
		{
			this.separatorChar = separatorChar;
			this.commentChar = commentChar;
			this.expectedTypes = expectedTypes;
			this.indexProps = indexProps;
		}

		//Members
		public char SeparatorChar
		{
			get { return this.separatorChar; }
			set { this.separatorChar = value; }
		}

		public char CommentChar
		{
			get { return this.commentChar; }
			set { this.commentChar = value; }
		}

		public Type[] ExpectedTypes
		{
			get { return this.expectedTypes; }
			set { this.expectedTypes = value; }
		}

		public int[] IndexProps
		{
			get { return this.indexProps; }
			set { this.indexProps = value; }
		}

		public ColumnDescriptor[] PropertyNames
		{
			get
			{
				ArrayList list = new ArrayList();
				// Indexed by column number, so sized by the number of columns.
				ColumnDescriptor[] temp = new ColumnDescriptor[expectedTypes.Length];
				// Each index of indexProps is a property id and its value a column, so descriptors
				// land by column. For example, {2, 0, -1} puts id 0 at column 2 and id 1 at column
				// 0, and the result lists column 0, then column 2.
				for (int i = 0; i < indexProps.Length; i++)
				{
					// A column mapped twice keeps the later id. A column number not below the
					// count of expected types throws IndexOutOfRangeException.
					if (indexProps[i] != -1)
						temp[indexProps[i]] = new ColumnDescriptor(expectedTypes[indexProps[i]], (PropertyIdType)i);
				}
				foreach (ColumnDescriptor cd in temp)
				{
					if (cd != null && cd.Id != PropertyIdType.None)
						list.Add(cd);
				}
				return list.ToArray(typeof(ColumnDescriptor)) as ColumnDescriptor[];
			}
		}
	}

	public class ColumnDescriptor
	{
		private Type type;
		private PropertyIdType id = PropertyIdType.None;

		public ColumnDescriptor(Type type, PropertyIdType id)
		{
			this.type = type;
			this.id = id;
		}
		public string Name
		{
			get
			{
				// The key is the prefix plus the numeric id; for example, id 5 looks up
				// AscCustomProp5. A missing key gives an empty name.
				return LocalizedStrings.GetString("AscCustomProp" + ((int)id).ToString());
			}
		}

		public Type Type
		{
			get { return type; }
			set { type = value; }
		}

		public PropertyIdType Id
		{
			get { return id; }
			set { id = value; }
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
