/*
 * Checks how MarkupCreator.FormingMarkup fills a note markup for one part of a small scene. Scene
 * writes the model to a temporary file, loads it into an XView and passes that view to
 * MarkupCreator.InitInstance. Setting then picks a child of the scene root and pairs it with a new
 * note, a content choice and fixed font and colours. Xml parses the note's XML so each test can
 * read its elements. Scene runs inside the arguments of each Setting call, so MarkupCreator has
 * the view before the part is picked and labelled.
 */
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using Actify.XView3D;
using Xunit;

namespace AutomaticPartsID.Tests
{
    /// <summary>
    /// The rules of labelling that MarkupCreator holds, on a stand-in scene. The camera looks from
    /// (0, 30, 40) at the origin, so the unit vector toward it is (0, 0.6, 0.8).
    /// </summary>
    public class MarkupCreatorTests
    {
        static XView Scene(string nodes)
        {
            string fileName = Path.GetTempFileName();
            File.WriteAllText(fileName, "<model eye=\"0 30 40\" target=\"0 0 0\">" + nodes + "</model>");
            XView xView = new XView(fileName);
            MarkupCreator.InitInstance(null, xView);
            return xView;
        }

        static MarkupSetting Setting(XView xView, int childIndex, SpecifyContent content)
        {
            sf_node node = (sf_node)xView.SceneGetRootNode().GetFirstChild();
            // Index 0 is the first child, and each further index adds one GetNextChild call, so
            // index 1 in the proxy test reaches the link.
            for (int index = 0; index < childIndex; index++)
                node = (sf_node)xView.SceneGetRootNode().GetNextChild();
            MarkupSetting setting = new MarkupSetting();
            setting.originalNode = node;
            setting.mgNote = (Actify.mg.SF_MarkupNote)xView.SceneCreateMarkup("Note");
            setting.specifyContent = content;
            setting.markupFont = new Font("Arial", 20);
            // The blue text and red background appear in the note's XML as 0 0 1 and 1 0 0, as the
            // first test checks.
            setting.markupFontColor = Color.FromArgb(0, 0, 255);
            setting.markupBKColor = Color.FromArgb(255, 0, 0);
            return setting;
        }

        static XmlElement Xml(MarkupSetting setting)
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(setting.mgNote.GetXML());
            return xml.DocumentElement;
        }

        [Fact]
        public void NoteShowsNameAtNearestVertexWithLabelTowardCameraInChosenFontAndColours()
        {
            // The diagonal of the scene is 50, so the label sits 1 + 12.5 units out.
            MarkupSetting setting = Setting(Scene("<shape name=\"Plate\">0 0 0  30 0 0  0 40 0</shape>"), 0, SpecifyContent.typeName);

            Assert.True(MarkupCreator.FormingMarkup(setting, 7));

            XmlElement note = Xml(setting);
            Assert.Equal("Plate", note["sf:TEXT"].InnerText);
            // Of the three vertices, (0, 40, 0) is about 41.2 from the camera, against 50 for the
            // origin and about 58.3 for (30, 0, 0).
            Assert.Equal("0 40 0", note["sf:POINT"].InnerText);
            string[] position = note["sf:POSITION"].InnerText.Split(' ');
            // The position is that vertex plus 13.5 times (0, 0.6, 0.8): 40 + 8.1 gives 48.1 and 0
            // + 10.8 gives 10.8.
            Assert.Equal(0, double.Parse(position[0], CultureInfo.InvariantCulture), 6);
            Assert.Equal(48.1, double.Parse(position[1], CultureInfo.InvariantCulture), 6);
            Assert.Equal(10.8, double.Parse(position[2], CultureInfo.InvariantCulture), 6);
            Assert.Equal("1.00000000 0.00000000 0.00000000", note["sf:COLOR"].GetAttribute("LABEL"));
            Assert.Equal(setting.markupFont.Name, note["sf:FONT"].GetAttribute("face"));
            Assert.Equal("20", note["sf:FONT"].GetAttribute("size"));
            Assert.Equal("0.00000000 0.00000000 1.00000000", note["sf:FONT"].GetAttribute("RGBcolor"));
        }

        [Fact]
        public void NumberContentShowsTheRunningNumber()
        {
            MarkupSetting setting = Setting(Scene("<shape name=\"Plate\">0 0 0  30 0 0  0 40 0</shape>"), 0, SpecifyContent.typeNumber);

            Assert.True(MarkupCreator.FormingMarkup(setting, 7));

            // The number passed to FormingMarkup, not the part's name, becomes the text.
            Assert.Equal("7", Xml(setting)["sf:TEXT"].InnerText);
        }

        [Fact]
        public void PartWithoutVerticesIsAnchoredAtTheViewsTarget()
        {
            MarkupSetting setting = Setting(Scene("<shape name=\"Plate\">0 0 0  30 0 0  0 40 0</shape><link name=\"Proxy\" />"), 1, SpecifyContent.typeName);

            Assert.True(MarkupCreator.FormingMarkup(setting, 1));

            // The link has no vertices, so the point is the model's target attribute.
            Assert.Equal("0 0 0", Xml(setting)["sf:POINT"].InnerText);
        }

        [Fact]
        public void SceneOfZeroSizeIsRefused()
        {
            MarkupSetting setting = Setting(Scene("<shape name=\"Dot\">5 5 5</shape>"), 0, SpecifyContent.typeName);

            // A single vertex gives a bounding diagonal of zero, so FormingMarkup returns false
            // and leaves the note's text empty.
            Assert.False(MarkupCreator.FormingMarkup(setting, 1));

            Assert.Equal("", Xml(setting)["sf:TEXT"].InnerText);
        }
    }
}
