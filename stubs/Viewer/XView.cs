// Stand-in for the host viewer's 3D interop assembly: the scene of a model read from a small
// XML file, its camera, and the note markups inserted in it. Nothing is rendered.
//
// The model file:
//   <model eye="x y z" target="x y z">
//     <group name="...">                                   (nested as deep as needed)
//       <shape name="..." visible="false">x y z x y z x y z ...</shape>  (triangle vertices)
//       <link name="..." />                                (a link proxy)
//     </group>
//   </model>
// visible is optional and true by default; a group's visibility comes from its children.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Actify.XView3D
{
    public enum SF_NodeType
    {
        sf_NodeGroup,
        sf_NodeShape,
        sf_NodeLinkProxy,
        SF_NT_Node = sf_NodeGroup,
        SF_NT_Part = sf_NodeShape
    }

    public enum SF_VisibilityStatus
    {
        sf_Invisible,
        sf_FullyVisible,
        sf_MixedVisibility,
        SF_VS_All = sf_FullyVisible
    }

    public class SF_Point
    {
        public double x;
        public double y;
        public double z;

        public void set(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class SF_PointClass : SF_Point
    {
    }

    public class sf_node
    {
        private bool visible;
        private double[] vertices = new double[0];
        private List<sf_node> children = new List<sf_node>();
        private int childCursor;

        internal sf_node(XmlElement element)
        {
            Name = element.GetAttribute("name");
            visible = element.GetAttribute("visible") != "false";
            switch (element.Name)
            {
                case "shape":
                    NodeType = SF_NodeType.sf_NodeShape;
                    vertices = ReadNumbers(element.InnerText);
                    break;
                case "link":
                    NodeType = SF_NodeType.sf_NodeLinkProxy;
                    break;
                default:
                    NodeType = SF_NodeType.sf_NodeGroup;
                    foreach (XmlElement child in element.SelectNodes("*"))
                        children.Add(new sf_node(child));
                    break;
            }
        }

        public string Name { get; private set; }

        public SF_NodeType NodeType { get; private set; }

        public SF_Point MinPoint
        {
            get { return BoundingPoint(Math.Min); }
        }

        public SF_Point MaxPoint
        {
            get { return BoundingPoint(Math.Max); }
        }

        public SF_VisibilityStatus GetVisibilityStatus()
        {
            if (NodeType != SF_NodeType.sf_NodeGroup)
                return visible ? SF_VisibilityStatus.sf_FullyVisible : SF_VisibilityStatus.sf_Invisible;

            bool anyVisible = false, allVisible = true;
            foreach (sf_node child in children)
            {
                SF_VisibilityStatus status = child.GetVisibilityStatus();
                anyVisible |= status != SF_VisibilityStatus.sf_Invisible;
                allVisible &= status == SF_VisibilityStatus.sf_FullyVisible;
            }
            if (allVisible)
                return SF_VisibilityStatus.sf_FullyVisible;
            return anyVisible ? SF_VisibilityStatus.sf_MixedVisibility : SF_VisibilityStatus.sf_Invisible;
        }

        // The cursor lives on the parent: GetFirstChild rewinds it, GetNextChild moves it on.
        public object GetFirstChild()
        {
            childCursor = 0;
            return children.Count > 0 ? children[0] : null;
        }

        public object GetNextChild()
        {
            childCursor++;
            return childCursor < children.Count ? children[childCursor] : null;
        }

        public void GetTriangles(out double[] vertex, out uint[] faceIndices, out double[] deviation,
            out uint[] normalIndices, out uint[] deviationIndices, out uint normalCount)
        {
            vertex = vertices;
            faceIndices = new uint[vertices.Length / 3];
            for (uint index = 0; index < faceIndices.Length; index++)
                faceIndices[index] = index;
            deviation = new double[0];
            normalIndices = new uint[0];
            deviationIndices = new uint[0];
            normalCount = 0;
        }

        internal static double[] ReadNumbers(string text)
        {
            return Array.ConvertAll(text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries),
                number => double.Parse(number, CultureInfo.InvariantCulture));
        }

        private void CollectVertices(List<double> allVertices)
        {
            allVertices.AddRange(vertices);
            foreach (sf_node child in children)
                child.CollectVertices(allVertices);
        }

        // A corner of the bounding box of this node's vertices and its children's; (0, 0, 0)
        // where there are none.
        private SF_Point BoundingPoint(Func<double, double, double> pick)
        {
            List<double> allVertices = new List<double>();
            CollectVertices(allVertices);
            double[] corner = new double[3];
            for (int index = 0; index < allVertices.Count; index++)
                corner[index % 3] = index < 3 ? allVertices[index] : pick(corner[index % 3], allVertices[index]);
            SF_Point point = new SF_PointClass();
            point.set(corner[0], corner[1], corner[2]);
            return point;
        }
    }

    public class XView
    {
        private sf_node rootNode;
        private SF_Point eyePoint;
        private SF_Point targetPoint;

        /// <summary>
        /// The markups inserted in the scene, in the order of insertion.
        /// </summary>
        public List<Actify.mg.SF_MarkupNote> Markups = new List<Actify.mg.SF_MarkupNote>();

        public XView(string modelFileName)
        {
            XmlDocument model = new XmlDocument();
            model.Load(modelFileName);
            rootNode = new sf_node(model.DocumentElement);
            eyePoint = ReadPoint(model.DocumentElement.GetAttribute("eye"));
            targetPoint = ReadPoint(model.DocumentElement.GetAttribute("target"));
        }

        private static SF_Point ReadPoint(string text)
        {
            double[] coordinates = sf_node.ReadNumbers(text);
            SF_Point point = new SF_PointClass();
            point.set(coordinates[0], coordinates[1], coordinates[2]);
            return point;
        }

        public sf_node SceneGetRootNode()
        {
            return rootNode;
        }

        public SF_Point ViewGetTargetPoint(int viewIndex)
        {
            return targetPoint;
        }

        public SF_Point ViewGetEyePoint(int viewIndex)
        {
            return eyePoint;
        }

        public object SceneCreateMarkup(string markupType)
        {
            return new Actify.mg.SF_MarkupNote();
        }

        public void SceneInsertMarkup(object markup)
        {
            Markups.Add((Actify.mg.SF_MarkupNote)markup);
        }

        public void Refresh()
        {
        }
    }
}
