/*
 * Places a leader note for one model part. InitInstance records, from view 0 of the viewer, the
 * target point, a unit vector from target to eye, and a quarter of the scene's bounding-box
 * diagonal, all in static fields. FormingMarkup then sets the note's text and anchors it on the
 * part vertex nearest a point far out along that vector. It moves the label further toward the eye
 * and rewrites colours and font in the note's XML. InitInstance must run first, since
 * FormingMarkup places nothing while sceneExtentDistance is zero.
 */
using System;
using System.Collections.Generic;
using Actify.XView3D;
using Microsoft.Win32;
using System.Collections;
using System.Xml;
using Actify.SpinFirePro;

namespace AutomaticPartsID
{
    /// <summary>
    /// Managed copy of one vertex, so the nearest-vertex scan works on plain doubles taken from the
    /// flat triangle array.
    /// </summary>
    public class xyzPoint
    {
        public double x;
        public double y;
        public double z;

        public xyzPoint()
        { }
    }

    static public class MarkupCreator
    {
        /// <summary>
        /// Share of the scene's bounding-box diagonal used as the label offset, in percent.
        /// </summary>
        public const double sceneExtentPercent = 25;

        /// <summary>
        /// Checked inside the vertex loops; once set, GetOnePartVertexArray returns early and
        /// GetClosestVertex returns null, so FormingMarkup reports false. InitInstance clears it
        /// again.
        /// </summary>
        static public bool isNeedBreak = false;

        /// <summary>
        /// View target point and unit camera vector, both recorded by InitInstance and read by
        /// every later placement.
        /// </summary>
        static private double startPointX;
        static private double startPointY;
        static private double startPointZ;
        static private double cameraVectorX;
        static private double cameraVectorY;
        static private double cameraVectorZ;
        /// <summary>
        /// Stays zero until InitInstance runs, and also after it when the root's min and max points
        /// coincide; FormingMarkup then places nothing.
        /// </summary>
        static public double sceneExtentDistance;





        [STAThread]
        static public void InitInstance(Actify.SpinFirePro.Application sfpApp, Actify.XView3D.XView xView)
        {
            isNeedBreak = false;
            Actify.XView3D.sf_node rootNode = xView.SceneGetRootNode();
            Actify.XView3D.SF_Point rootNodeMinPoint = (Actify.XView3D.SF_Point)rootNode.MinPoint;
            Actify.XView3D.SF_Point rootNodeMaxPoint = (Actify.XView3D.SF_Point)rootNode.MaxPoint;
            // Example: a root box from (0,0,0) to (3,4,0) has a diagonal of 5, giving 5 × 25 / 100
            // = 1.25.
            sceneExtentDistance = Math.Sqrt(Math.Pow(rootNodeMaxPoint.x - rootNodeMinPoint.x, 2) + Math.Pow(rootNodeMaxPoint.y - rootNodeMinPoint.y, 2) + Math.Pow(rootNodeMaxPoint.z - rootNodeMinPoint.z, 2)) * (sceneExtentPercent / 100);

            Actify.XView3D.SF_Point focusPoint = xView.ViewGetTargetPoint(0);
            startPointX = focusPoint.x;
            startPointY = focusPoint.y;
            startPointZ = focusPoint.z;

            // GetCameraVector normalizes eye minus target, so the vector points from the model
            // toward the viewer.
            Actify.XView3D.SF_Point cameraVector = GetCameraVector(xView.ViewGetTargetPoint(0), xView.ViewGetEyePoint(0));
            cameraVectorX = cameraVector.x;
            cameraVectorY = cameraVector.y;
            cameraVectorZ = cameraVector.z;
        }





        [STAThread]
        static public bool FormingMarkup(MarkupSetting setting, int number)
        {
            if (sceneExtentDistance == 0)
                return false;

            // Name mode shows the part's node name; any other mode shows the caller's running
            // number.
            if (setting.specifyContent == SpecifyContent.typeName)
            {
                setting.mgNote.SetText(setting.originalNode.Name);
            }
            else
            {
                setting.mgNote.SetText(number.ToString());
            }

            // The note points at the chosen vertex, and its label sits offset from that vertex
            // toward the eye. A null vertex means the scan was interrupted or no distance compared
            // below Double.MaxValue.
            Actify.XView3D.SF_Point closestPoint = GetClosestVertex(setting);
            if (closestPoint == null) return false;
            setting.mgNote.SetPoint(closestPoint.x, closestPoint.y, closestPoint.z);
            Actify.XView3D.SF_Point markupPoint = CalculateMarkupPoint(closestPoint);
            if (markupPoint == null) return false;
            setting.mgNote.SetPosition(markupPoint.x, markupPoint.y, markupPoint.z);

            XmlDocument xDoc = new XmlDocument();
            // With no resolver, loading the note's XML fetches no external DTDs or entities.
            xDoc.XmlResolver = null;
            string xmlCode = setting.mgNote.GetXML();

            xDoc.LoadXml(xmlCode);
            // Only top-level children are examined; each sf:MARKUP element has its direct children
            // rewritten in place, and the edited document is then loaded back into the note.
            IEnumerator listEnumerator = xDoc.ChildNodes.GetEnumerator();
            while (listEnumerator.MoveNext())
            {
                XmlNode currentChild = (XmlNode)listEnumerator.Current;

                switch (currentChild.Name)
                {
                    case "sf:MARKUP":
                        ParseMARKUPNode(ref currentChild, setting);
                        break;
                }
            }
            setting.mgNote.loadXML(xDoc.InnerXml);
            return true;
        }

        /// <summary>
        /// Colours are written as three channel fractions with eight decimals: a channel of 255
        /// becomes 1.00000000 and 128 becomes 0.50196078.
        /// </summary>
        static private void ParseMARKUPNode(ref XmlNode parentNode, MarkupSetting setting)
        {
            IEnumerator listEnumerator = parentNode.GetEnumerator();
            while (listEnumerator.MoveNext())
            {
                XmlNode next = (XmlNode)listEnumerator.Current;
                if (next.Name == "sf:COLOR")
                {
                    string element = String.Format("{0:F8} {1:F8} {2:F8}", (((float)setting.markupBKColor.R) / 255), ((float)setting.markupBKColor.G) / 255, ((float)setting.markupBKColor.B) / 255);
                    // String.Format uses the current culture, so a comma decimal separator is
                    // turned into a point before it goes into the note's XML.
                    next.Attributes["LABEL"].Value = element.Replace(',', '.');
                }
                else if (next.Name == "sf:FONT")
                {
                    next.Attributes["face"].Value = String.Format("{0}", setting.markupFont.Name);
                    next.Attributes["size"].Value = String.Format("{0}", setting.markupFont.Size);
                    string color = String.Format("{0:F8} {1:F8} {2:F8}", (((float)setting.markupFontColor.R) / 255), ((float)setting.markupFontColor.G) / 255, ((float)setting.markupFontColor.B) / 255);
                    next.Attributes["RGBcolor"].Value = color.Replace(',', '.');
                }
            }

        }

        /// <summary>
        /// Group nodes are searched depth first, and the search stops at the first descendant that
        /// adds any vertex, so only one part's vertices are collected even for an assembly. Other
        /// nodes append every vertex from GetTriangles, read as consecutive x, y, z triples; faces,
        /// normals and deviations are not used.
        /// </summary>
        static private void GetOnePartVertexArray(Actify.XView3D.sf_node originalNode, ref ArrayList vertexCoordiantesArray)
        {
            if (isNeedBreak) return;

            double[] vertex = null;
            double[] deviation = null;
            UInt32[] faceIndices = null;
            UInt32[] deviationIndices = null;
            UInt32[] normalIndices = null;
            UInt32 normalCount = 0;

            if (originalNode.NodeType == Actify.XView3D.SF_NodeType.sf_NodeGroup)
            {
                Actify.XView3D.sf_node chd = (Actify.XView3D.sf_node)originalNode.GetFirstChild();
                while (chd != null)
                {
                    GetOnePartVertexArray(chd, ref vertexCoordiantesArray);
                    if (vertexCoordiantesArray.Count > 0)
                    {
                        return;
                    }
                    chd = (Actify.XView3D.sf_node)originalNode.GetNextChild();
                }
                return;
            }
            originalNode.GetTriangles(out vertex, out faceIndices, out deviation, out normalIndices, out deviationIndices, out normalCount);
            // Example: a vertex array of 9 doubles yields three points, starting at indices 0, 3
            // and 6.
            for (int vertexCoordianteArrayIndex = 0; vertexCoordianteArrayIndex < vertex.Length; vertexCoordianteArrayIndex += 3)
            {
                if (isNeedBreak) return;
                xyzPoint tempData = new xyzPoint();
                tempData.x = vertex[vertexCoordianteArrayIndex];
                tempData.y = vertex[vertexCoordianteArrayIndex + 1];
                tempData.z = vertex[vertexCoordianteArrayIndex + 2];
                vertexCoordiantesArray.Add(tempData);
            }

            vertex = null;
            deviation = null;
            faceIndices = null;
            deviationIndices = null;
            normalIndices = null;
            normalCount = 0;
        }

        /// <summary>
        /// Measures distances to a reference point, not to the eye: it lies 1 + 999.999 = 1000.999
        /// units from the view target along the camera vector. When the part has no vertices, the
        /// view target itself is returned.
        /// </summary>
        static private Actify.XView3D.SF_Point GetClosestVertex(MarkupSetting setting)
        {
            xyzPoint cameraCoordiante = new xyzPoint();
            cameraCoordiante.x = cameraVectorX + cameraVectorX * 999.999 + startPointX;
            cameraCoordiante.y = cameraVectorY + cameraVectorY * 999.999 + startPointY;
            cameraCoordiante.z = cameraVectorZ + cameraVectorZ * 999.999 + startPointZ;

            double minimalDistance = Double.MaxValue;
            Actify.XView3D.SF_Point closestPoint = new Actify.XView3D.SF_PointClass();

            ArrayList vertexCoordiantesArray = new ArrayList();

            GetOnePartVertexArray(setting.originalNode, ref vertexCoordiantesArray);

            GC.Collect();
            GC.WaitForPendingFinalizers();

            if (vertexCoordiantesArray.Count < 1)
            {
                Actify.XView3D.SF_Point focusPoint = new Actify.XView3D.SF_PointClass();
                focusPoint.set(startPointX, startPointY, startPointZ);
                return focusPoint;
            }

            double vertexDistance;
            bool markupPointWasFinded = false;
            foreach (xyzPoint vertexPoint in vertexCoordiantesArray)
            {
                if (isNeedBreak) return null;
                vertexDistance = CalculateDistanceBetweenPoints(cameraCoordiante, vertexPoint);
                if (vertexDistance < minimalDistance)
                {
                    minimalDistance = vertexDistance;
                    closestPoint.set(vertexPoint.x, vertexPoint.y, vertexPoint.z);
                    markupPointWasFinded = true;
                }
            }
            // The flag stays false only when no distance compares below Double.MaxValue, for
            // instance when coordinates are NaN.
            if (!markupPointWasFinded) return null;
            return closestPoint;
        }

        /// <summary>
        /// Euclidean distance; the SF_PointClass instance only holds the coordinate differences.
        /// </summary>
        static private double CalculateDistanceBetweenPoints(xyzPoint cameraPoint, xyzPoint vertexCoordiante)
        {
            Actify.XView3D.SF_Point result = new Actify.XView3D.SF_PointClass();
            result.x = cameraPoint.x - vertexCoordiante.x;
            result.y = cameraPoint.y - vertexCoordiante.y;
            result.z = cameraPoint.z - vertexCoordiante.z;
            return Math.Sqrt(Math.Pow(result.x, 2) + Math.Pow(result.y, 2) + Math.Pow(result.z, 2));
        }




        /// <summary>
        /// Moves the anchor toward the viewer by 1 + sceneExtentDistance units. With the 1.25
        /// example and a vector of (0,0,1), an anchor at (2,2,2) gives a label at (2,2,4.25).
        /// </summary>
        static private Actify.XView3D.SF_Point CalculateMarkupPoint(Actify.XView3D.SF_Point closestPoint)
        {
            Actify.XView3D.SF_Point markupPoint = new Actify.XView3D.SF_PointClass();

            markupPoint.x = cameraVectorX + cameraVectorX * sceneExtentDistance + closestPoint.x;
            markupPoint.y = cameraVectorY + cameraVectorY * sceneExtentDistance + closestPoint.y;
            markupPoint.z = cameraVectorZ + cameraVectorZ * sceneExtentDistance + closestPoint.z;
            return markupPoint;

        }


        /// <summary>
        /// Example: target (0,0,0) and eye (0,0,10) give a length of 10 and the unit vector
        /// (0,0,1).
        /// </summary>
        static private Actify.XView3D.SF_Point GetCameraVector(Actify.XView3D.SF_Point focusPoint, Actify.XView3D.SF_Point cameraPoint)
        {
            Actify.XView3D.SF_Point cameraVector = new Actify.XView3D.SF_PointClass();
            cameraVector.x = cameraPoint.x - focusPoint.x;
            cameraVector.y = cameraPoint.y - focusPoint.y;
            cameraVector.z = cameraPoint.z - focusPoint.z;
            double resultValue = Math.Sqrt(Math.Pow(cameraVector.x, 2) + Math.Pow(cameraVector.y, 2) + Math.Pow(cameraVector.z, 2));
            cameraVector.x = cameraVector.x / resultValue;
            cameraVector.y = cameraVector.y / resultValue;
            cameraVector.z = cameraVector.z / resultValue;
            return cameraVector;
        }


    }
}
