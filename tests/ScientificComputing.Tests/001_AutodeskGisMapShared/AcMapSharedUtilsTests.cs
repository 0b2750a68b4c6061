/*
 * Checks the shared form and profile helpers: the text form of window bounds and its parsing,
 * where restored bounds put a form relative to the primary screen, and setup keys kept in the host
 * profile with or without a section.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.Map.Shared;
using Xunit;

namespace ScientificComputing.Tests.Shared
{
    public class AcMapSharedUtilsTests
    {
        [Fact]
        public void FormBoundsRoundTripThroughText()
        {
            // The negative Y checks that a sign survives the round trip; an empty rectangle
            // becomes an empty string rather than four zeros in braces.
            Rectangle bounds = new Rectangle(10, -5, 300, 200);
            string text = AcMapSharedUtils.FormBoundsToText(bounds);
            Assert.Equal("{10,-5,300,200}", text);
            Assert.Equal(bounds, AcMapSharedUtils.FormBoundsFromText(text));
            Assert.Equal("", AcMapSharedUtils.FormBoundsToText(Rectangle.Empty));
        }

        [Fact]
        public void RestoredBoundsLargerThanTheScreenKeepTheTopLeftCornerOnIt()
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            using (Form form = new Form())
            {
                // The bounds are 200 wider and 100 taller than the screen and anchored at its
                // corner, yet the form must still land on the screen's top-left location.
                AcMapSharedUtils.RestoreBounds(form, new Rectangle(screen.X, screen.Y, screen.Width + 200, screen.Height + 100));
                Assert.Equal(screen.Location, form.Location);
            }
        }

        /// <summary>
        /// Null, empty, zero width, a missing number and text without braces all fall back to
        /// Rectangle.Empty instead of throwing.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("{1,2,0,5}")]
        [InlineData("{1,2,,5}")]
        [InlineData("garbage")]
        public void InvalidBoundsTextGivesEmptyRectangle(string text)
        {
            Assert.Equal(Rectangle.Empty, AcMapSharedUtils.FormBoundsFromText(text));
        }

        [Fact]
        public void SetupKeysAreKeptInTheHostProfile()
        {
            AcMapSharedUtils.SetSetupKey("TestSection", "Key", "value");
            // The two-argument overload stores a key outside any section; a key that was never set
            // reads back as an empty string, not null.
            AcMapSharedUtils.SetSetupKey("TopKey", "top");
            Assert.Equal("value", AcMapSharedUtils.GetSetupKey("TestSection", "Key"));
            Assert.Equal("top", AcMapSharedUtils.GetSetupKey("TopKey"));
            Assert.Equal("", AcMapSharedUtils.GetSetupKey("TestSection", "Missing"));
        }
    }
}
