/*
 * Wraps one parsed row with a descriptor that maps each property index to the row column holding
 * it, where -1 marks a property with no column. Presence checks guard the typed getters, and a
 * name missing from the row is generated from the clock.
 */
using System;

namespace Autodesk.Gis.Map.Shared.AsciiImport
{
	public class AsciiPoint
	{
		private object[] row;
		private int[] descriptor;
		private static long lastNameTicks;
		private static readonly object nameLock = new object();

		public AsciiPoint(object[] row, int[] descriptor)
		{
			this.row = row;
			this.descriptor = descriptor;
		}

		private bool GetDataSpecified(int idx)
		{
			// True only if the property has a column, that column exists in this row, and its
			// value is not null, so a short row counts as unspecified.
			return (descriptor[idx] != -1) && descriptor[idx] < row.Length && row[descriptor[idx]] != null;
		}

		public bool IsDataColumnSpecified(PropertyIdType idCol)
		{
			return idCol != PropertyIdType.None && GetDataSpecified((int)idCol);
		}

		public object GetDataColumn(PropertyIdType idCol)
		{
			// Check IsDataColumnSpecified first: a descriptor entry of -1 or past the row's end is
			// used as an index here without checks.
			if (idCol != PropertyIdType.None)
				return row[descriptor[(int)idCol]];
			return null;
		}

		public bool DescriptionSpecified
		{
			get { return IsDataColumnSpecified(PropertyIdType.PDESC); }
		}

		public string Description
		{
			get { return row[descriptor[4]].ToString(); }
		}

		public bool NameSpecified
		{
			get { return GetDataSpecified(3) ;}
		}

		public string Name
		{
			get 
			{
				if (IsDataColumnSpecified(PropertyIdType.PNAME))
				{
					return row[descriptor[3]].ToString();
				}
				//Autogenerate a unique name: a name asked for within the same ten-thousandth of a second
				//as the one before takes the next ten-thousandth, so the name keeps its format
				lock (nameLock)
				{
					long ticks = DateTime.Now.Ticks;
					lastNameTicks = Math.Max(ticks - ticks % 1000, lastNameTicks + 1000);
					return "GP" + new DateTime(lastNameTicks).ToString("yyMMddHHmmssffff");
				}
			}
		}

		public bool XSpecified
		{
			get { return IsDataColumnSpecified(PropertyIdType.X); }
		}
		public double X
		{
			// The unboxing cast needs the stored value to be a double, and any other boxed type
			// throws InvalidCastException.
			get { return (double)row[descriptor[0]]; }
		}

		public bool YSpecified
		{
			get { return IsDataColumnSpecified(PropertyIdType.Y); }
		}

		public double Y
		{
			get { return (double)row[descriptor[1]]; }
		}

		public bool ZSpecified
		{
			get { return IsDataColumnSpecified(PropertyIdType.ELEV); }
		}
		public double Z
		{
			get { return (double)row[descriptor[2]]; }
		}


	}
}
