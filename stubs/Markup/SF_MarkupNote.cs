// Stand-in for the host viewer's markup interop assembly: a note markup that keeps its text,
// anchor point, label position, label colour and font in its XML, which GetXML gives out and
// loadXML takes back. Nothing is drawn.
using System.Globalization;
using System.Xml;

namespace Actify.mg
{
    public class SF_MarkupNote
    {
        private XmlDocument xml = new XmlDocument();

        public SF_MarkupNote()
        {
            xml.LoadXml("<sf:MARKUP xmlns:sf=\"urn:markup\" type=\"Note\"><sf:TEXT /><sf:POINT /><sf:POSITION />"
                + "<sf:COLOR LABEL=\"1 1 1\" /><sf:FONT face=\"Arial\" size=\"12\" RGBcolor=\"0 0 0\" /></sf:MARKUP>");
        }

        public void SetText(string text)
        {
            xml.DocumentElement["sf:TEXT"].InnerText = text;
        }

        public void SetPoint(double x, double y, double z)
        {
            xml.DocumentElement["sf:POINT"].InnerText = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", x, y, z);
        }

        public void SetPosition(double x, double y, double z)
        {
            xml.DocumentElement["sf:POSITION"].InnerText = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", x, y, z);
        }

        public string GetXML()
        {
            return xml.OuterXml;
        }

        public void loadXML(string xmlText)
        {
            xml.LoadXml(xmlText);
        }
    }
}
