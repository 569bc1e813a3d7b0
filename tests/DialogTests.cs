using System.Linq;
using System.Xml;
using Xunit;

namespace AutomaticPartsID.Tests
{
    public class DialogTests
    {
        const string SampleModel = "sample.xv3d";

        static string[] MarkupTexts(TestHost host)
        {
            return host.Markups.Select(markup =>
            {
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(markup.GetXML());
                return xml.DocumentElement["sf:TEXT"].InnerText;
            }).ToArray();
        }

        [Fact]
        public void AllPartsLabelsEveryFullyVisiblePartByName()
        {
            TestHost host = new TestHost(SampleModel);
            host.RunMenuItem(form => TestHost.Click(form, "btnAccept"), TestHost.RunEnded, TestHost.Close);
            Assert.Equal(new[] { "Base plate", "Shaft", "Gear", "Handle" }, MarkupTexts(host));
        }
    }
}
