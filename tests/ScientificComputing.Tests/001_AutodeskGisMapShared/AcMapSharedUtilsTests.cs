using System.Drawing;
using Autodesk.Gis.Map.Shared;
using Xunit;

namespace ScientificComputing.Tests.Shared
{
    public class AcMapSharedUtilsTests
    {
        [Fact]
        public void FormBoundsRoundTripThroughText()
        {
            Rectangle bounds = new Rectangle(10, -5, 300, 200);
            string text = AcMapSharedUtils.FormBoundsToText(bounds);
            Assert.Equal("{10,-5,300,200}", text);
            Assert.Equal(bounds, AcMapSharedUtils.FormBoundsFromText(text));
            Assert.Equal("", AcMapSharedUtils.FormBoundsToText(Rectangle.Empty));
        }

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
            AcMapSharedUtils.SetSetupKey("TopKey", "top");
            Assert.Equal("value", AcMapSharedUtils.GetSetupKey("TestSection", "Key"));
            Assert.Equal("top", AcMapSharedUtils.GetSetupKey("TopKey"));
            Assert.Equal("", AcMapSharedUtils.GetSetupKey("TestSection", "Missing"));
        }
    }
}
