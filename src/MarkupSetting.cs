/*
 * Holds the settings for one markup: its source node and markup note, which parts to select, what
 * content to show, and font and colors.
 */
using System;
using Actify.XView3D;
using Actify.mg;
using System.Drawing;

namespace AutomaticPartsID
{
    /// <summary>
    /// As a struct, it is copied on assignment, so setting isProcessing on a copy leaves the
    /// original unchanged.
    /// </summary>
    public struct MarkupSetting
    {
        public sf_node originalNode;
        public SF_MarkupNote mgNote;
        public SelectParts selectParts;
        public SpecifyContent specifyContent;
        public Font markupFont;
        public Color markupFontColor;
        public Color markupBKColor;
        public Boolean isProcessing;
    }

    public enum SelectParts
    {
        typeAllParts,                    //typeAllParts ALL
        typeAllSubassemblies,            //typeAllSubassemblies
        typeSinglePartSubassembly       //typeSinglePartSubassembly
    }

    public enum SpecifyContent
    {
        typeNumber,                     //型番
        typeName                        //部品名
    }

}
