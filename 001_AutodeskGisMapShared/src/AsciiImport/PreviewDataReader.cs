/*
 * Serves preview rows from a parser set up with the config's separator, comment character and
 * types, with exceptions not accumulated, and exposes the config's column descriptors.
 */
using System;

namespace Autodesk.Gis.Map.Shared.AsciiImport
{
	//Wrapper around AsciiParser

	public class PreviewDataReader : IPreviewDataReader
	{
		private ParserConfig parserConfig;
		private AsciiParser parser;
		private bool readNextValue = false;

		public PreviewDataReader(ParserConfig parserConfig, string fileName)
		{
			this.parserConfig = parserConfig;
			this.parser = new AsciiParser(parserConfig.SeparatorChar, parserConfig.CommentChar, parserConfig.ExpectedTypes);

			parser.FileName = fileName;
			parser.AccumulateExceptions = false;
		}

		public ColumnDescriptor[] PropertyNames
		{
			get { return parserConfig.PropertyNames; }
		}

		public bool ReadNext()
		{
			readNextValue = parser.ReadNext();
			return readNextValue;
		}

		public object[] GetRowValues()
		{
			// Rows may be fetched only after a ReadNext that returned true; otherwise the
			// exception's message is the key text itself, not a localized string.
			if (!readNextValue)
			{
				throw new Exception("ExcInvalidReaderState");
			}

			return parser.GetRow();
		}
	}
}
