/*
 * Drives the metadata catalog extension through the host: each test writes a one-layer drawing to
 * a temporary file, makes it the working database, captures host output, and loads and initializes
 * the extension before running its commands by name. Scripted text in HostStart.Input answers the
 * command prompts line by line, and viewer rows are read back from the open Metadata form. Dispose
 * hides the palette, puts back the host's input and output streams and resets the working
 * database.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Map.Catalog;
using Autodesk.Map.Metadata;
using Host;
using Xunit;

namespace ScientificComputing.Tests.Catalog
{
    /// <summary>The metadata palette and commands of 002, loaded by the host over a drawing.</summary>
    public class MetadataCatalogTests : IDisposable
    {
        private readonly string drawing = Path.GetTempFileName();
        private readonly StringWriter output = new StringWriter();
        /// <summary>
        /// Both host streams are static and replaced by the tests, so the old ones are kept here
        /// for Dispose to restore.
        /// </summary>
        private readonly TextWriter oldOutput = HostStart.Output;
        private readonly TextReader oldInput = HostStart.Input;

        public MetadataCatalogTests()
        {
            File.WriteAllText(drawing, "<Drawing><FeatureSource Name='Parcels' Provider='OSGeo.SDF' Connection='File=/data/parcels.sdf'/>"
                + "<Layer Name='ParcelLayer' FeatureSource='Parcels' FeatureClass='Default:Parcels'/></Drawing>");
            HostApplicationServices.WorkingDatabase = Database.Read(drawing);
            HostStart.Output = output;
            // The extension's assembly is loaded into the host first, then Initialize creates the
            // palette set that the tests inspect.
            HostStart.LoadAssembly(typeof(MetadataCatalogExtApp).Assembly);
            new MetadataCatalogExtApp().Initialize();
        }

        public void Dispose()
        {
            // One test calls Terminate, which leaves PaletteSet null, hence the check.
            if (MetadataCatalogExtApp.PaletteSet != null)
                MetadataCatalogExtApp.PaletteSet.Visible = false;
            HostStart.Output = oldOutput;
            HostStart.Input = oldInput;
            HostApplicationServices.WorkingDatabase = new Database(null);
            File.Delete(drawing);
        }

        private static string[] Rows()
        {
            Form window = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Metadata");
            // The viewer sits three controls deep inside the form; this path breaks if the
            // palette's layout changes.
            MetadataViewer viewer = (MetadataViewer)window.Controls[0].Controls[0].Controls[0];
            return viewer.Rows;
        }

        [Fact]
        public void PaletteStartsHiddenAndTheViewerCommandShowsIt()
        {
            Assert.False(MetadataCatalogExtApp.PaletteSet.Visible);
            Assert.Equal(new System.Drawing.Size(830, 450), MetadataCatalogExtApp.PaletteSet.Size);
            HostStart.RunCommand("MAPMETADATAVIEWER");
            Assert.True(MetadataCatalogExtApp.PaletteSet.Visible);
        }

        [Fact]
        public void NamedDataIsListedAndACancelEndsThePrompting()
        {
            // One answer per prompt, in the order feature source, schema, class, layer; the viewer
            // lists one row per named item.
            HostStart.Input = new StringReader("Parcels\nDefault\nParcels\nParcelLayer\n");
            HostStart.RunCommand("+MAPMETADATAVIEWER");
            Assert.Equal(new[] { "Feature source Parcels: provider OSGeo.SDF, connection File=/data/parcels.sdf", "Table Default:Parcels: layers ParcelLayer",
                "Layer ParcelLayer: feature source Parcels, class Default:Parcels" }, Rows());

            output.GetStringBuilder().Clear();
            // The unknown source is still listed as not found; *Cancel* at the schema prompt ends
            // the prompting, so the trailing "Parcels" is never read and only two prompts reach
            // the output.
            HostStart.Input = new StringReader("Nowhere\n*Cancel*\nParcels\n");
            HostStart.RunCommand("+MAPMETADATAVIEWER");
            Assert.Equal("Enter feature source name: Enter schema name: ", output.ToString());
            Assert.Equal(new[] { "Feature source Nowhere: not found" }, Rows());
        }

        [Fact]
        public void OptionsCommandOpensTheOptionsDialog()
        {
            string shown = null;
            // RunCommand does not return while the modal dialog is open, so a WinForms timer polls
            // the open forms from the message loop, records the title and closes the dialog to let
            // the command finish.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Metadata Options" && f.Visible);
                if (dialog != null)
                {
                    timer.Stop();
                    shown = dialog.Text;
                    dialog.Close();
                }
            };
            timer.Start();
            HostStart.RunCommand("MAPMETADATAOPTIONS");
            timer.Dispose();
            Assert.Equal("Metadata Options", shown);
        }

        [Fact]
        public void AfterTerminateTheViewerCommandsReportTheCreationFailure()
        {
            new MetadataCatalogExtApp().Terminate();
            Assert.Null(MetadataCatalogExtApp.PaletteSet);
            HostStart.RunCommand("MAPMETADATAVIEWER");
            HostStart.RunCommand("+MAPMETADATAVIEWER");
            // Both command forms print the same line; carriage returns are stripped so the check
            // holds whatever line ending the host writes.
            Assert.Equal("The metadata viewer could not be created.\nThe metadata viewer could not be created.\n", output.ToString().Replace("\r", ""));
        }
    }
}
