/*
 * Checks the BBCodeParsing extension by flattening its result to text and tags. Plain text, tagged
 * text, escaped brackets, unknown tags, line breaks and null input are each tested.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace NationalInstruments.VeriStand.CommonUI.Tests
{
    public class BBCodeParserTests
    {
        /// <summary>
        /// Writes each segment as its text followed by its tags in brackets, as key=value, joined
        /// by "|". A single string compare then checks the text, the tags and their order together.
        /// </summary>
        private static string Describe(List<BBCodeData> data)
        {
            return string.Join("|", data.Select(d => d.Text + "[" + string.Join(",", d.BBCodes.Select(c => c.Key + "=" + c.Value)) + "]"));
        }

        [Fact]
        public void ParsesTagsValuesAndClosingTags()
        {
            Assert.Equal("a[]|x[b=]|y[]", Describe("a<b>x</b>y".BBCodeParsing()));
            Assert.Equal("red[color=#FF0000]|both[color=#FF0000,i=]", Describe("<color:#FF0000>red<i>both</i></color>".BBCodeParsing()));
        }

        [Fact]
        public void TextBeforeTheFirstTagStaysWholeWhenItHoldsABracket()
        {
            Assert.Equal("x > 0[]", Describe("x > 0".BBCodeParsing()));
            Assert.Equal("a > b []|c[b=]", Describe("a > b <b>c</b>".BBCodeParsing()));
        }

        [Fact]
        public void EscapedBracketsUnknownTagsAndLineBreaks()
        {
            Assert.Equal("1 <b> 2[]", Describe(@"1 \<b\> 2".BBCodeParsing()));
            Assert.Equal("t[none=]", Describe("<blink>t".BBCodeParsing()));
            // Each <br> starts a new segment carrying a br tag. Two breaks in a row therefore give
            // one empty segment, and the text after them is tagged br as well.
            Assert.Equal("line[]|[br=]|next[br=]", Describe("line<br><br>next".BBCodeParsing()));
            Assert.Empty(((string)null).BBCodeParsing());
        }
    }
}
