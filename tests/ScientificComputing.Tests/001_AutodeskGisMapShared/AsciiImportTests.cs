/*
 * Exercises the ASCII point import: a tokenizer that splits one line on delimiters, a parser that
 * converts each line's fields to a list of column types, and a preview reader and point class that
 * map columns onto point name, description and coordinates. Each test writes its input to one
 * temporary file, which Dispose deletes afterwards.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Gis.Map.Shared.AsciiImport;
using Xunit;

namespace ScientificComputing.Tests.Shared
{
    public class AsciiImportTests : IDisposable
    {
        private readonly string file = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(file);
        }

        /// <summary>
        /// The tokenizer takes an array of delimiters, so the single delimiter is passed as a
        /// one-element array.
        /// </summary>
        private static string[] Tokenize(string line, char delimiter = ',')
        {
            return new AsciiTokenizer(line).Tokenize(new[] { delimiter });
        }

        [Fact]
        public void TokenizerSplitsFieldsKeepsQuotedDelimitersAndStopsAtComment()
        {
            // Unquoted fields are trimmed, so " b c " gives "b c"; two delimiters in a row give an
            // empty field; an apostrophe inside an unquoted field stays literal, while single or
            // double quotes around a whole field are stripped and protect the delimiters inside.
            Assert.Equal(new[] { "a", "b c", "", "d" }, Tokenize("a, b c ,,d"));
            Assert.Equal(new[] { "x,y", "it's", "z" }, Tokenize("\"x,y\",it's,'z'"));
            Assert.Equal(new[] { "1", "2" }, Tokenize("1,2 # note"));
            Assert.Empty(Tokenize("# only a comment"));
        }

        [Fact]
        public void TokenizerRejectsMissingEndQuote()
        {
            // Field numbers start at 1: the unclosed quote opens the second field, so Field is 2.
            AsciiParseException e = Assert.Throws<AsciiParseException>(() => Tokenize("1,\"open"));
            Assert.Equal(2, e.Field);
            Assert.Contains("\"", e.Message);
        }

        [Fact]
        public void ParserReadsTypedRowsWithDefaultsAndSkipsCommentLines()
        {
            // The blank line is skipped like the comment line; the first data row has three fields
            // for four columns, so the missing double comes back as 0.0, and "3" in a double
            // column becomes 3.0.
            File.WriteAllLines(file, new[] { "# header", "p1,1.5,2", "", "p2,3,4,5.25" });
            AsciiParser parser = new AsciiParser(',', new[] { typeof(string), typeof(double), typeof(double), typeof(double) });
            parser.FileName = file;

            Assert.True(parser.ReadNext());
            Assert.Equal(new object[] { "p1", 1.5, 2.0, 0.0 }, parser.GetRow());
            Assert.True(parser.ReadNext());
            Assert.Equal(new object[] { "p2", 3.0, 4.0, 5.25 }, parser.GetRow());
            Assert.False(parser.ReadNext());
        }

        [Fact]
        public void ParserThrowsOrAccumulatesErrorsWithFileLineAndField()
        {
            File.WriteAllLines(file, new[] { "1,x", "2,3", "4,\"5" });
            AsciiParser parser = new AsciiParser(',', new[] { typeof(int), typeof(int) });
            parser.FileName = file;
            AsciiParseException e = Assert.Throws<AsciiParseException>(() => parser.ReadNext());
            Assert.Equal(new object[] { file, 1, 2 }, new object[] { e.FileName, e.Line, e.Field });
            Assert.StartsWith(file + ", line 1, field 2", e.Message);

            parser.FileName = file;
            parser.AccumulateExceptions = true;
            Assert.True(parser.ReadNext());
            Assert.Equal(new object[] { 2, 3 }, parser.GetRow());
            Assert.False(parser.ReadNext());
            Assert.Equal(new[] { 1, 3 }, parser.Exceptions.Cast<AsciiParseException>().Select(x => x.Line));
        }

        [Fact]
        public void EmptyFieldOfTypeWithoutDefaultIsAnError()
        {
            AsciiParser parser = new AsciiParser(',', new[] { typeof(int) });
            // The leading field is empty; unlike a double, which defaulted to 0.0 above, an int
            // has no default, and the message names the CLR type.
            AsciiParseException e = Assert.Throws<AsciiParseException>(() => parser.Parse(","));
            Assert.Contains("Int32", e.Message);
        }

        [Fact]
        public void PreviewReaderMapsColumnsToPointFields()
        {
            // X in column 6 of 7 (index 5), name and description first.
            File.WriteAllLines(file, new[] { "p1,tree,a,b,c,10.5,20.25", "p2,rock,a,b,c,1,2" });
            Type[] types = { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(double), typeof(double) };
            // Indices in order X, Y, Z, name, description: X is column 5, Y column 6, -1 means no
            // Z column, so only four property names are offered and ZSpecified is false.
            int[] indexProps = { 5, 6, -1, 0, 1 };
            ParserConfig config = new ParserConfig(',', types, indexProps);

            Assert.Equal(new[] { "Point Name", "Description", "X", "Y" }, config.PropertyNames.Select(c => c.Name));

            PreviewDataReader reader = new PreviewDataReader(config, file);
            // Asking for values before the first ReadNext throws.
            Assert.Throws<Exception>(() => reader.GetRowValues());
            Assert.True(reader.ReadNext());
            AsciiPoint point = new AsciiPoint(reader.GetRowValues(), indexProps);
            Assert.Equal(new object[] { "p1", "tree", 10.5, 20.25, false }, new object[] { point.Name, point.Description, point.X, point.Y, point.ZSpecified });
        }

        [Fact]
        public void PointWithoutNameColumnGetsGeneratedName()
        {
            // Only X and Y map to columns; with -1 for the name index the point reports
            // NameSpecified false and builds a name of GP followed by 16 digits.
            AsciiPoint point = new AsciiPoint(new object[] { 1.0, 2.0 }, new[] { 0, 1, -1, -1, -1 });
            Assert.False(point.NameSpecified);
            Assert.Matches("^GP[0-9]{16}$", point.Name);
            // Each name is generated when read, and names read in a quick loop still differ.
            Assert.Equal(100, Enumerable.Range(0, 100).Select(i => point.Name).Distinct().Count());
        }
    }
}
