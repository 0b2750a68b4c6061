/*
 * Exercises the property-sheet wrappers for survey records: each "Exp" wrapper is handed a survey
 * object and exposes its fields as PropertyDescriptors through TypeDescriptor, and the tests read
 * and write through those descriptors and their converters to check that edits reach the wrapped
 * object. Other tests cover choice lists taken from a CollectionStringAttribute, field checks that
 * throw ArgumentException before the record is touched, nested sheets for a survey's sub-records
 * and their row order, field-note holders picked by count, and the "Io" record wrappers with a
 * read-only flag. A small ITypeDescriptorContext stub lets the converter's standard-value lookup
 * see which property it is serving.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.Gis.Map.Survey;
using Autodesk.Gis.Map.Survey.ImportExport;
using Autodesk.Gis.Map.Survey.UI.Utils;
using Autodesk.Gis.Map.Survey.UI.Utils.Internals;
using Xunit;

namespace ScientificComputing.Tests.Survey
{
    public class SurveySheetTests
    {
        /// <summary>
        /// Looks a row up through the wrapper's TypeConverter rather than
        /// TypeDescriptor.GetProperties, because the field-note holders build that row list from
        /// their count (see the Note1 to Note3 check). Find with ignoreCase false needs the exact
        /// name and returns null when no row has it.
        /// </summary>
        private static PropertyDescriptor Row(object sheet, string name)
        {
            return TypeDescriptor.GetConverter(sheet).GetProperties(sheet).Find(name, false);
        }

        [Fact]
        public void SheetRowsReadAndWriteTheSurveyObject()
        {
            // Code is left unset, and the test expects it to read back as an empty string rather
            // than null.
            SurveyPoint point = new SurveyPoint { Name = "P1", Latitude = 48.5 };
            SurveyPointExp sheet = new SurveyPointExp(point);
            PropertyDescriptor latitude = TypeDescriptor.GetProperties(sheet)["Latitude"];
            // Values go through the descriptor's converter in invariant culture, so the text
            // "48.5" does not depend on the machine's decimal separator.
            Assert.Equal("48.5", latitude.Converter.ConvertToInvariantString(latitude.GetValue(sheet)));
            Assert.Equal("", TypeDescriptor.GetProperties(sheet)["Code"].GetValue(sheet).ToString());

            // Text is converted first and then written with SetValue; the test expects the wrapped
            // point itself to change to 12.25.
            latitude.SetValue(sheet, latitude.Converter.ConvertFromInvariantString("12.25"));
            Assert.Equal(12.25, point.Latitude);
            PropertyDescriptor zone = TypeDescriptor.GetProperties(sheet)["ZoneNumber"];
            // ZoneNumber is a short on the point, so the text "32" has to come out as (short)32.
            zone.SetValue(sheet, zone.Converter.ConvertFromInvariantString("32"));
            Assert.Equal((short)32, point.ZoneNumber);
            // Non-numeric text is expected to fail inside the converter, before any SetValue call
            // is made.
            Assert.ThrowsAny<Exception>(() => latitude.Converter.ConvertFromInvariantString("north"));

            // Empty text clears the field: the point then reports Latitude as null through IsNull
            // instead of holding some number.
            latitude.SetValue(sheet, latitude.Converter.ConvertFromInvariantString(""));
            Assert.True(point.IsNull("Latitude"));
            // Description and Category are read from the descriptor, so they reflect the
            // attributes the sheet puts on its Latitude row.
            Assert.Equal("The latitude of the survey point.", latitude.Description);
            Assert.Equal("Point", latitude.Category);
        }

        [Fact]
        public void ChoiceListsComeFromTheCollectionString()
        {
            // The point has no values set; the choice list comes from the property's collection
            // string, not from data on the point.
            SurveyPointExp sheet = new SurveyPointExp(new SurveyPoint());
            PropertyDescriptor state = TypeDescriptor.GetProperties(sheet)["State"];
            // The Context carries the State descriptor so the converter can tell which property's
            // collection string to use; the four states come back in this order.
            Assert.Equal(new[] { "abandoned", "destroyed", "existing", "proposed" },
                state.Converter.GetStandardValues(new Context(state)).Cast<SurveyProperty>().Select(v => v.ToString()));
            // True means a grid offers only these values and no free text; a null context is
            // accepted for this call.
            Assert.True(state.Converter.GetStandardValuesExclusive(null));
            // Worked parse: the text "a b",  c ,d splits at commas, spaces around each item are
            // trimmed, and the quotes keep the inner space, giving "a b", "c" and "d".
            Assert.Equal(new[] { "a b", "c", "d" }, new CollectionStringAttribute("\"a b\",  c ,d").GetValues());
        }

        [Fact]
        public void KeyFieldsRefuseEmptyValuesAndTypedFieldsRefuseWrongText()
        {
            // Fully qualified because Survey is also the name of the enclosing namespace.
            Autodesk.Gis.Map.Survey.Survey survey = new Autodesk.Gis.Map.Survey.Survey { Name = "S1" };
            SurveyExp sheet = new SurveyExp(survey);
            // A name made only of whitespace is refused with ArgumentException, and the next line
            // checks the survey still holds "S1", so the check runs before the write.
            Assert.Throws<ArgumentException>(() => sheet.Name = new SurveyProperty(" "));
            Assert.Equal("S1", survey.Name);
            sheet.Name = new SurveyProperty("S2");
            Assert.Equal("S2", survey.Name);

            SurveyProject project = new SurveyProject();
            SurveyProjectExp projectSheet = new SurveyProjectExp(project);
            // CRC accepts only digits: "12ab" is refused, while "1234" is stored on the project as
            // text.
            Assert.Throws<ArgumentException>(() => projectSheet.CRC = new SurveyProperty("12ab"));
            projectSheet.CRC = new SurveyProperty("1234");
            Assert.Equal("1234", project.CRC);
        }

        [Fact]
        public void NestedSheetsWrapTheSurveysMembersAndAreOrdered()
        {
            // Units and both kinds of equipment are set, but no coordinate system, so the sheet
            // for it is expected to be null.
            Autodesk.Gis.Map.Survey.Survey survey = new Autodesk.Gis.Map.Survey.Survey
            {
                Units = new SurveyUnits { LinearUnit = "meter" },
                GPSReceiverDetails = new SurveyGPSReceiverDetails { Model = "R10" },
                InstrumentDetails = new SurveyInstrumentDetails { Model = "TS16" },
            };
            SurveyExp sheet = new SurveyExp(survey);
            Assert.Equal("meter", sheet.Units.LinearUnit.ToString());
            Assert.Null(sheet.CoordinateSystem);
            // With both GPS receiver and instrument details present, Equipment is expected to
            // expose the GPS receiver sheet.
            Assert.Equal("R10", ((SurveyGPSReceiverDetailsExp)sheet.Equipment).Model.ToString());

            // Row order as the converter gives it: Name comes first and the four nested sheets
            // come last, sorted by name.
            string[] rows = TypeDescriptor.GetConverter(sheet).GetProperties(sheet).Cast<PropertyDescriptor>().Select(p => p.Name).ToArray();
            Assert.Equal("Name", rows[0]);
            Assert.Equal(new[] { "CoordinateSystem", "Equipment", "FieldNotes", "Units" }, rows.Skip(rows.Length - 4));
            string[] units = TypeDescriptor.GetConverter(sheet.Units).GetProperties(sheet.Units).Cast<PropertyDescriptor>().Select(p => p.Name).ToArray();
            // Unit rows are not alphabetical: elevation, linear and angular units lead the list in
            // that order.
            Assert.Equal(new[] { "ElevationUnit", "LinearUnit", "AngularUnit" }, units.Take(3));
        }

        [Fact]
        public void FieldNotesGetAHolderSizedByTheirCount()
        {
            Autodesk.Gis.Map.Survey.Survey survey = new Autodesk.Gis.Map.Survey.Survey();
            // A survey with no field notes gives no holder at all rather than an empty one.
            Assert.Null(new SurveyExp(survey).FieldNotes);
            survey.FieldNotes = Enumerable.Range(1, 3).Select(i => new SurveyFieldNote { Note = "note " + i }).ToArray();
            SurveyFieldNoteExpBase notes = new SurveyExp(survey).FieldNotes;
            // The holder class is chosen by count: three notes give SurveyFieldNoteExpBase3, whose
            // rows are named Note1 to Note3 counting from one, so Note2 holds "note 2".
            Assert.IsType<SurveyFieldNoteExpBase3>(notes);
            Assert.Equal(new[] { "Note1", "Note2", "Note3" }, TypeDescriptor.GetConverter(notes).GetProperties(notes).Cast<PropertyDescriptor>().Select(p => p.Name));
            Assert.Equal("note 2", ((SurveyFieldNoteExp)Row(notes, "Note2").GetValue(notes)).Note.ToString());
            // Indexing the three-note holder at 3 is expected to give null rather than throw.
            Assert.Null(notes[3]);

            // Sixty notes give the largest holder, SurveyFieldNoteExpBase50: Values keeps all 60,
            // but only 50 rows are shown.
            survey.FieldNotes = Enumerable.Range(1, 60).Select(i => new SurveyFieldNote()).ToArray();
            SurveyFieldNoteExpBase many = new SurveyExp(survey).FieldNotes;
            Assert.IsType<SurveyFieldNoteExpBase50>(many);
            Assert.Equal(60, many.Values.Length);
            Assert.Equal(50, TypeDescriptor.GetConverter(many).GetProperties(many).Count);
        }

        [Fact]
        public void RecordWrappersGuardReadOnlyAndRefuseOtherObjects()
        {
            SurveyInstrumentDetails record = new SurveyInstrumentDetails { Model = "TS16", StadiaFactor = 100 };
            // The second argument true makes the wrapper read-only: reads pass through, while
            // setters and SetNull throw InvalidOperationException and leave the record at "TS16".
            SurveyInstrumentDetailsIo readOnly = new SurveyInstrumentDetailsIo(record, true);
            Assert.Equal(100, readOnly.StadiaFactor);
            Assert.Throws<InvalidOperationException>(() => readOnly.Model = "X");
            Assert.Throws<InvalidOperationException>(() => readOnly.SetNull("Model"));
            Assert.Equal("TS16", record.Model);

            // The one-argument constructor gives a writable wrapper over the same record, so
            // SetNull and the Model write reach it.
            SurveyInstrumentDetailsIo writable = new SurveyInstrumentDetailsIo(record);
            writable.SetNull("StadiaFactor");
            Assert.True(writable.IsNull("StadiaFactor"));
            writable.Model = "X";
            Assert.Equal("X", record.Model);

            // An Io wrapper checks the kind of record it gets: instrument details handed to the
            // field-note wrapper throw a plain Exception with this message, and a null record is
            // refused as well.
            Exception wrong = Assert.Throws<Exception>(() => new SurveyFieldNoteIo(record));
            Assert.Equal("The object is not a survey record of the expected kind.", wrong.Message);
            Assert.Throws<Exception>(() => new SurveyGPSAntennaDetailsIo(null, false));
        }

        /// <summary>
        /// Minimal context: only PropertyDescriptor carries information; container, instance and
        /// services are null, change notices do nothing, and OnComponentChanging returns true to
        /// allow changes.
        /// </summary>
        private class Context : ITypeDescriptorContext
        {
            public Context(PropertyDescriptor property)
            {
                PropertyDescriptor = property;
            }

            public PropertyDescriptor PropertyDescriptor { get; }
            public IContainer Container { get { return null; } }
            public object Instance { get { return null; } }
            public object GetService(Type serviceType) { return null; }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
        }
    }
}
