/*
 * Carries where a parse failed (file name, line, field) and its text, and builds the message from
 * localized format strings, so Message and ToString return the same text.
 */
using System;
using System.Text;

namespace Autodesk.Gis.Map.Shared.AsciiImport
{
	public class AsciiParseException : Exception
	{
		//Fields
		private string mFileName;
		private int mLine;
		private int mField;
		private string mMsg;

		//Constructor
		public AsciiParseException(string fileName, int line, int field, string msg)
		{
			mFileName = fileName;
			mLine = line;
			mField = field;
			mMsg = msg;
		}

		//Properties
		public string FileName
		{
			get { return mFileName; }
		}

		public int Line
		{
			get { return mLine; }
		}

		public int Field
		{
			get { return mField; }
		}

		public string Description
		{
			get { return mMsg; }
		}

		//toString
		public override string ToString()
		{
			string file;

			// With no file name, only the field and the text go into the message, as when the
			// tokenizer reports an error on a single string with line zero.
			if (mFileName != null)
			{
				file = String.Format(LocalizedStrings.GetString("ParseExceptionWFile"), mFileName, mLine, mField, mMsg);
			}
			else
			{
				file = String.Format(LocalizedStrings.GetString("ParseExceptionWoFile"), mField, mMsg);
			}

			return file;
		}

		//Message -- to override
		public override string Message
		{
			get { return ToString(); }
		}
	}
}
