// Stand-in for the host viewer's application interop assembly: the application with its
// command bars and open documents, and the events it raises when a document opens or closes.
// The host itself, a whole 3D viewer, is not rebuilt: a model file (see stubs/Viewer) opens as
// an XV3D model with an XView viewer, any other file as a document of another type.
using System;
using System.Collections.Generic;

namespace Actify.SpinFirePro
{
    public enum DocumentType
    {
        sf_DocumentXV3Dmodel,
        sf_DocumentOther
    }

    public enum SF_CommandBarControlType
    {
        sf_ControlButton
    }

    public delegate void ISFCommandBarsEvents_ExecuteNoHistoryEventHandler(int id);

    public class ISFReaderDocument
    {
        private object viewerObject;

        internal ISFReaderDocument(string fileName)
        {
            Name = System.IO.Path.GetFileName(fileName);
            if (fileName.EndsWith(".xv3d", StringComparison.OrdinalIgnoreCase))
            {
                Type = DocumentType.sf_DocumentXV3Dmodel;
                viewerObject = new Actify.XView3D.XView(fileName);
            }
            else
            {
                Type = DocumentType.sf_DocumentOther;
            }
        }

        public DocumentType Type { get; private set; }

        public string Name { get; private set; }

        public object GetViewerObject()
        {
            return viewerObject;
        }
    }

    public class ISFCommandBarControl
    {
        private ISFCommandBarControls controls;

        internal ISFCommandBarControl(ISFCommandBarControls controls, int id, string caption)
        {
            this.controls = controls;
            ID = id;
            Caption = caption;
            enabled = true;
        }

        public int ID { get; private set; }

        public string Caption { get; private set; }

        public bool enabled { get; set; }

        /// <summary>
        /// Runs the control as a click on it does: only an enabled control raises ExecuteNoHistory.
        /// </summary>
        public void Execute()
        {
            if (enabled)
                controls.CommandBars.RaiseExecuteNoHistory(ID);
        }

        /// <summary>
        /// Takes the control off the menu that holds it.
        /// </summary>
        public void Delete()
        {
            controls.Remove(this);
        }
    }

    public class ISFCommandBarControls : List<ISFCommandBarControl>
    {
        internal ISFCommandBarControls(ISFCommandBars commandBars)
        {
            CommandBars = commandBars;
        }

        internal ISFCommandBars CommandBars { get; private set; }

        public ISFCommandBarControl Add(SF_CommandBarControlType type, object id, string caption, int before, bool temporary)
        {
            ISFCommandBarControl control = new ISFCommandBarControl(this, CommandBars.NextControlId(), caption);
            Add(control);
            return control;
        }
    }

    public class ISFCommandBarPopup
    {
        internal ISFCommandBarPopup(ISFCommandBars commandBars)
        {
            Controls = new ISFCommandBarControls(commandBars);
        }

        public ISFCommandBarControls Controls { get; private set; }
    }

    public class ISFCommandBars
    {
        private Dictionary<string, object> bars = new Dictionary<string, object>();
        private int lastControlId;

        internal ISFCommandBars()
        {
            bars["Measure & Markup"] = new ISFCommandBarPopup(this);
        }

        public event ISFCommandBarsEvents_ExecuteNoHistoryEventHandler ExecuteNoHistory;

        public object this[string caption]
        {
            get { return bars[caption]; }
        }

        internal int NextControlId()
        {
            return ++lastControlId;
        }

        internal void RaiseExecuteNoHistory(int id)
        {
            if (ExecuteNoHistory != null)
                ExecuteNoHistory(id);
        }
    }

    public class Application
    {
        private List<ISFReaderDocument> documents = new List<ISFReaderDocument>();

        public Application()
        {
            CommandBars = new ISFCommandBars();
        }

        public event Action DocumentOpened;

        public event Action DocumentClosed;

        public ISFCommandBars CommandBars { get; private set; }

        /// <summary>
        /// The document opened last and not yet closed; null while none is open.
        /// </summary>
        public ISFReaderDocument ActiveDocument
        {
            get { return documents.Count == 0 ? null : documents[documents.Count - 1]; }
        }

        public void OpenDocument(string fileName)
        {
            documents.Add(new ISFReaderDocument(fileName));
            if (DocumentOpened != null)
                DocumentOpened();
        }

        public void CloseDocument()
        {
            documents.Remove(ActiveDocument);
            if (DocumentClosed != null)
                DocumentClosed();
        }
    }
}
