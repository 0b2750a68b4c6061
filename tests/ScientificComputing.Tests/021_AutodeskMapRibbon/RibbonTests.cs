/*
 * Tests the ribbon's workspace combo box against the host's MENUNAME and WSCURRENT system
 * variables, and tests how ResolveContent builds command tooltips. The constructor writes a
 * customization file listing three workspaces and sends host output to a StringWriter. Fields
 * capture the previous variable values and host streams, and Dispose restores them, so the test's
 * settings do not outlive it.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.Map.Ribbon;
using Autodesk.Windows;
using Host;
using Xunit;

namespace ScientificComputing.Tests.Ribbon
{
    /// <summary>The ribbon's workspace list (021) over the host's system variables, and the ribbon tooltips of 008.</summary>
    public class RibbonTests : IDisposable
    {
        private readonly string file = Path.GetTempFileName();
        /// <summary>
        /// These are captured in field initializers, which run before the constructor body, so
        /// Dispose restores the values that were in place before the test.
        /// </summary>
        private readonly object oldMenu = Application.GetSystemVariable("MENUNAME");
        private readonly object oldWorkspace = Application.GetSystemVariable("WSCURRENT");
        private readonly TextWriter oldOutput = HostStart.Output;
        private readonly TextReader oldInput = HostStart.Input;

        public RibbonTests()
        {
            File.WriteAllText(file, "<CustomizationSection><Workspace Name='Planning'/><Workspace Name='Classic'/><Workspace Name='Mine'/></CustomizationSection>");
            HostStart.Output = new StringWriter();
        }

        public void Dispose()
        {
            Application.SetSystemVariable("MENUNAME", oldMenu);
            Application.SetSystemVariable("WSCURRENT", oldWorkspace);
            HostStart.Output = oldOutput;
            HostStart.Input = oldInput;
            File.Delete(file);
        }

        /// <summary>
        /// Gives the test a way to raise the combo's initialization handler. The test does this
        /// before reading Current.
        /// </summary>
        private sealed class Combo : AcMapRibbonLayoutComboBox
        {
            internal void Initialized()
            {
                OnInitialized(this, EventArgs.Empty);
            }
        }

        [Fact]
        public void WorkspaceListFollowsTheHostsCurrentWorkspaceBothWays()
        {
            Application.SetSystemVariable("MENUNAME", file);
            Application.SetSystemVariable("WSCURRENT", "Classic");
            Combo combo = new Combo();
            // The items follow the file's order, and two of them show labels different from their
            // names. They are present before initialization; only Current depends on it.
            Assert.Equal(new[] { "Planning and Analysis", "Classic Workspace", "Mine" }, combo.Items.Cast<RibbonItem>().Select(i => i.Text));
            combo.Initialized();
            Assert.Equal("Classic", ((RibbonItem)combo.Current).Name);

            // Selecting an item writes its name into WSCURRENT.
            combo.Current = combo.Items[2];
            Assert.Equal("Mine", Application.GetSystemVariable("WSCURRENT"));
            Assert.Same(combo.Items[2], combo.Current);

            // The WSCURRENT command reads the new name from host input. The combo must follow the
            // change, selecting the first item.
            HostStart.Input = new StringReader("Planning\n");
            Assert.True(HostStart.RunCommand("WSCURRENT"));
            Assert.Equal("Planning", Application.GetSystemVariable("WSCURRENT"));
            Assert.Same(combo.Items[0], combo.Current);
        }

        [Fact]
        public void ToolTipTakesItsTitleFromTheItemWhenTheDataHasNone()
        {
            // The data has no title, so the tooltip takes the item's Name. The plain-string
            // ToolTip is replaced by a RibbonToolTip.
            RibbonCommandItem named = new RibbonCommandItem { Name = "Buffer", Text = "Make\rBuffer", ToolTip = "plain text" };
            ResolveContent.SetToolTipData(new CommandToolTipData { BasicContent = "Buffers the features." }, named);
            RibbonToolTip tip = (RibbonToolTip)named.ToolTip;
            Assert.Equal(new object[] { "Buffer", "Buffers the features." }, new[] { tip.Title, tip.Content });

            // Without a Name, a title given in the data is kept.
            RibbonCommandItem unnamed = new RibbonCommandItem { Text = "Make\rBuffer" };
            ResolveContent.SetToolTipData(new CommandToolTipData { Title = "Given" }, unnamed);
            Assert.Equal("Given", ((RibbonToolTip)unnamed.ToolTip).Title);
            CommandToolTipData untitled = new CommandToolTipData();
            // When neither the data nor the item has a title, the item's Text is used with "\r"
            // turned into a space, and it is written back into the data object itself.
            ResolveContent.SetToolTipData(untitled, unnamed);
            Assert.Equal("Make Buffer", untitled.Title);

            RibbonCommandItem existing = new RibbonCommandItem { ToolTip = new RibbonToolTip { Title = "Line\rTool", Content = "kept" } };
            // With null data, the existing tooltip is kept, and only the "\r" in its title is
            // replaced by a space.
            ResolveContent.SetToolTipData(null, existing);
            Assert.Equal(new object[] { "Line Tool", "kept" }, new[] { ((RibbonToolTip)existing.ToolTip).Title, ((RibbonToolTip)existing.ToolTip).Content });
        }
    }
}
