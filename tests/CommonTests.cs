using System;
using System.Collections;
using System.Globalization;
using System.Threading;
using ALRITRA.Common.Net;
using ALRITRA.Common.Security;
using ALRITRA.Common.Serialization;
using ALRITRA.Common.Unit;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ZENRATOR.Tests
{
    public class CommonTests
    {
        [Serializable]
        public class Note : BinarySerialization
        {
            public string Text;
        }

        [Fact]
        public void GetInnerHtmlIsLazyOrGreedy()
        {
            string html = "<b>one</b> and <b>two</b>";
            Assert.Equal(new ArrayList { "one", "two" }, HtmlParser.GetInnerHtml(html, "<b>", "</b>"));
            Assert.Equal(new ArrayList { "one</b> and <b>two" }, HtmlParser.GetInnerHtml(html, "<b>", "</b>", true));
        }

        [Fact]
        public void GetInnerHtmlByRegexGivesEveryGroup()
        {
            ArrayList found = HtmlParser.GetInnerHtml("<a href='x'>X</a><A href='y'>Y</A>", "<a href='(.)'>(.)</a>", false);
            Assert.Equal(2, found.Count);
            Assert.Equal(new[] { "<A href='y'>Y</A>", "y", "Y" }, (string[])found[1]);
        }

        [Fact]
        public void StripHtmlDropsTags()
        {
            Assert.Equal("hello world", HtmlParser.StripHtml("<p class=\"a\">hello <i>world</i></p>"));
        }

        [Fact]
        public void ParseLinkDropsRepeatsAndSorts()
        {
            ArrayList links = HtmlParser.ParseLink("<a href=\"http://b.com/x\"></a><a href=\"http://a.com/\"></a><a href=\"http://b.com/x\"></a>");
            Assert.Equal(new ArrayList { "http://a.com/", "http://b.com/x" }, links);
        }

        [Fact]
        public void BinarySerializationRoundTrip()
        {
            Note note = new Note { Text = "知识" };
            Note back = (Note)BinarySerialization.DeserializeFrom(note.SerializeToBinary());
            Assert.Equal("知识", back.Text);
            Assert.Null(BinarySerialization.DeserializeFrom(null));
        }

        [Fact]
        public void Md5Encrypt32GivesHexDigest()
        {
            Assert.Equal("e10adc3949ba59abbe56e057f20f883e", Encrypt.Md5Encrypt32("123456"));
        }

        [Fact]
        public void PinYinOfChineseWithLatinLetter()
        {
            Assert.Equal("zhi shi ku A", ChineseToPinYin.ToPinYin("知识库A"));
            Assert.Equal("zskA", ChineseToPinYin.ToPinYinFirst("知识库A"));
            Assert.Equal("kuai jie hui fu", ChineseToPinYin.ToPinYin("快捷回复"));
        }

        [Fact]
        public void GetDecimalReadsVerUnderACommaDecimalCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.1m, JsonHelper.GetDecimal((JObject)JsonHelper.DeserializeObject("{\"Ver\":1.1}"), "Ver", 0));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
