/*
 * Saves and restores the window position in an XML profile at the path GetProfileXmlName builds.
 * StoreProfile writes a DisplayPosition element with left and top children under an
 * AutomaticPartID_Profile root. Both load methods read that file and pass each DisplayPosition
 * element to ParseDisplayPositionNode, which writes the parsed integers into the caller's Point.
 * Every method swallows exceptions, so a missing or malformed file can leave the Point partly or
 * fully unchanged.
 */
using System;
using System.Xml;
using System.Drawing;

namespace AutomaticPartsID
{
    public static class SettingsProfileProcessor
    {
        public static string GetProfileXmlName()
        {
            return StartupPath.CombineWithUserAppDataPath("SFP_AutoPartID_Profile.xml");
        }

        /// <summary>
        /// Only Left and Top are stored, while width and height are dropped. Any failure is
        /// ignored, so callers get no sign that nothing was saved.
        /// </summary>
        internal static void StoreProfile(Rectangle appBounds)
        {
            try
            {
                 // rewrite profile using xml format
                XmlDocument profileContents= new XmlDocument();
                profileContents.LoadXml("<AutomaticPartID_Profile></AutomaticPartID_Profile>");
                XmlNode displayProperties = profileContents.CreateNode(XmlNodeType.Element, "DisplayPosition", null);
                profileContents.DocumentElement.AppendChild(displayProperties);

                XmlNode leftProperty = profileContents.CreateNode(XmlNodeType.Element, "left", null);
                leftProperty.InnerText = appBounds.Left.ToString();
                displayProperties.AppendChild(leftProperty);

                XmlNode topProperty = profileContents.CreateNode(XmlNodeType.Element, "top", null);
                topProperty.InnerText = appBounds.Top.ToString();
                displayProperties.AppendChild(topProperty);

                XmlWriterSettings streamWSettings = new XmlWriterSettings();
                streamWSettings.Indent = true;
                streamWSettings.OmitXmlDeclaration = true;
                streamWSettings.NewLineOnAttributes = true;
               
                // The whole document is built before the file is opened, so a failure while
                // building leaves the earlier file as it was.
                XmlWriter streamWrite = XmlWriter.Create(GetProfileXmlName(), streamWSettings);
                profileContents.WriteTo(streamWrite);
                
                streamWrite.Flush();
                streamWrite.Close();
            }
                catch (Exception){ ;    } // just a try
        }

        /// <summary>
        /// Returns true once the file loads and parses, even with no DisplayPosition element and
        /// the Point unchanged. If left parses but top then fails, X stays updated and the result
        /// is false.
        /// </summary>
        internal static bool LoadProfile(ref Point locationPoint)
        {
            bool success = false;
            try
            {
                // load header 
                XmlDocument profileContents= new XmlDocument();

                string profileFullName = SettingsProfileProcessor.GetProfileXmlName();
                profileContents.Load(profileFullName);
                XmlNode profileDocument = profileContents.DocumentElement;

                foreach (XmlNode childNode in profileDocument)
                {
                    switch (childNode.Name)
                    {
                        case "DisplayPosition":
                            ParseDisplayPositionNode(childNode, ref locationPoint);
                            break;
                    }
                }

                success = true;
            }
            catch (Exception) { ; } // just a try

            return success;
        }

        /// <summary>
        /// Returns true once any DisplayPosition element parses, even when a later element then
        /// throws, because success is already set before the exception is caught. It returns false
        /// when no such element exists.
        /// </summary>
        internal static bool LoadLocationPoint(ref System.Drawing.Point locationPoint)
        {
            bool success = false;
            try
            {
                // load header 
                XmlDocument profileContents = new XmlDocument();
        
                string profileFullName = SettingsProfileProcessor.GetProfileXmlName();
                profileContents.Load(profileFullName);
                XmlNode profileDocument = profileContents.DocumentElement;

                foreach (XmlNode childNode in profileDocument)
                {
                    switch (childNode.Name)
                    {
                        case "DisplayPosition":
                            ParseDisplayPositionNode(childNode, ref locationPoint);
                            success = true;
                            break;
                    }
                }
            }
            catch (Exception) { ; } // just a try

            return success;
        }

        /// <summary>
        /// Unknown children are skipped, and a repeated left or top overwrites the earlier value.
        /// Int32.Parse throws on empty, non-numeric or out-of-range text, and the callers catch
        /// this.
        /// </summary>
        private static void ParseDisplayPositionNode(XmlNode displayPositionNode, ref System.Drawing.Point locationPoint)
        {
            foreach (XmlNode childNode in displayPositionNode)
            {
                switch (childNode.Name)
                {
                    case "left":
                        locationPoint.X = Int32.Parse(childNode.InnerText);
                        break;
                    case "top":
                        locationPoint.Y = Int32.Parse(childNode.InnerText);
                        break;
                }
            }
        }
    }
}
