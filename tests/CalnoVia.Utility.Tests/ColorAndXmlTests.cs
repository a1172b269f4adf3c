/*
 * Tests CSS colour parsing and formatting, HSB conversion and its axis aliases, and XML helpers
 * that fill or drop a placeholder element or read a value from an attribute, a text node or a <v>
 * child.
 */
using System.Drawing;
using System.Xml;
using CalnoVia.Colors;
using CalnoVia.Xml;
using Xunit;

namespace CalnoVia.Utility.Tests
{
    public class ColorAndXmlTests
    {
        [Theory]
        [InlineData("#0f990f", 0x0F, 0x99, 0x0F)]
        [InlineData("666", 0x66, 0x66, 0x66)]
        [InlineData("#FF8C00", 0xFF, 0x8C, 0x00)]
        [InlineData("DeepSkyBlue", 0x00, 0xBF, 0xFF)]
        [InlineData("darkgrey", 0xA9, 0xA9, 0xA9)]
        public void CssColorReadsHexAndNames(string css, int r, int g, int b)
        {
            // Accepted forms include six hex digits with or without "#", three digits (each
            // doubled, so "666" gives 66 66 66), and CSS names in any case.
            Color color = css.GetColor();

            Assert.Equal(Color.FromArgb(r, g, b), color);
            // ToHex writes no "#"; ColorValue adds one.
            Assert.Equal(color, CssColor.HexToColor(color.ToHex()));
            Assert.Equal("#" + color.ToHex(), CssColor.ColorValue(css));
        }

        [Fact]
        public void TextThatIsNoColourGivesEmpty()
        {
            // the colour editor decodes the hex box while the user types
            Assert.True(CssColor.HexToColor("12g").IsEmpty);
            // Four digits are neither the 3-digit nor the 6-digit form, so the result is empty.
            Assert.True(CssColor.HexToColor("1234").IsEmpty);
            Assert.True(CssColor.GetColor("nocolour").IsEmpty);
            // "transparent" is passed through as is.
            Assert.Equal("transparent", CssColor.ColorValue("transparent"));
        }

        [Fact]
        public void HsbConvertsBothWays()
        {
            // Hue is a fraction of the circle: 0.5 gives cyan, and 1 wraps round to red, the same
            // as 0.
            Assert.Equal(Color.FromArgb(0, 255, 255), (Color)new ColorHsb(0.5, 1, 1));
            Assert.Equal(Color.FromArgb(255, 0, 0), (Color)new ColorHsb(1, 1, 1));
            // A step of 0x010307 (66311) changes all three channels, sampling 254 colours from 0
            // to 0xFFFFFF; each must come back exactly.
            for (int rgb = 0; rgb < 0x1000000; rgb += 0x010307)
            {
                Color color = Color.FromArgb(rgb >> 16, (rgb >> 8) & 0xFF, rgb & 0xFF);
                ColorHsb hsb = color;
                Assert.Equal(color, (Color)hsb);
            }
            // the editor hands one control's axis to the others
            Assert.Equal(ColorAxis.H, ColorAxis.Hue);
            Assert.Equal(ColorAxis.EditableB, ColorAxis.B3);
        }

        [Fact]
        public void ReplaceOrRemoveFillsOrDropsThePlaceholder()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<package><title><sub/></title><meta><sub/></meta></package>");

            doc.SelectSingleElement("//title/sub").ReplaceOrRemove("My Book");
            // With empty text the placeholder's parent goes too: <meta> is missing from the
            // output.
            doc.SelectSingleElement("//meta/sub").ReplaceOrRemove(string.Empty);

            Assert.Equal("<package><title>My Book</title></package>", doc.OuterXml);
        }

        [Fact]
        public void ValuesAreReadFromAttributeOrText()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<p><p k='a' v='1'/><p k='b'>two</p><p k='c'><v>three</v></p></p>");
            XmlElement root = doc.DocumentElement;

            // The attribute is read first, then the element's text. GetAttributeOrElementText also
            // reads a <v> child, and "-" is returned when neither exists.
            Assert.Equal("1", root.SelectSingleElement("p[@k='a']").GetAttributeOrText("v", "-"));
            Assert.Equal("two", root.SelectSingleElement("p[@k='b']").GetAttributeOrText("v", "-"));
            Assert.Equal("three", root.SelectSingleElement("p[@k='c']").GetAttributeOrElementText("v", "-"));
            Assert.Equal("-", root.SelectSingleElement("p[@k='a']").GetAttributeOrElementText("x", "-"));
            // SelectSingleElement returns null when nothing matches.
            Assert.Null(root.SelectSingleElement("p[@k='z']"));
        }
    }
}
