// Does the host's part, and no more: makes the stand-in application, loads the add-in as the
// host does, opens the model file named on the command line, runs the add-in's menu item and
// prints the markups inserted in the scene.
using System;
using Actify.mg;
using Actify.SpinFirePro;
using Actify.XView3D;
using AutomaticPartsID;
using Extensibility;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        Application application = new Application();
        Connect addIn = new Connect();
        Array custom = new object[0];
        addIn.OnConnection(application, ext_ConnectMode.ext_cm_Startup, addIn, ref custom);
        addIn.OnStartupComplete(ref custom);

        if (args.Length > 0)
            application.OpenDocument(args[0]);

        ISFCommandBarPopup popup = (ISFCommandBarPopup)application.CommandBars["Measure & Markup"];
        ISFCommandBarControl autoPartId = popup.Controls.Find(control => control.Caption == "Auto Part ID");
        Console.WriteLine("Auto Part ID enabled: " + autoPartId.enabled);
        autoPartId.Execute();

        if (application.ActiveDocument != null)
        {
            XView viewer = application.ActiveDocument.GetViewerObject() as XView;
            if (viewer != null)
            {
                foreach (SF_MarkupNote markup in viewer.Markups)
                    Console.WriteLine(markup.GetXML());
            }
            application.CloseDocument();
        }

        addIn.OnBeginShutdown(ref custom);
        addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
    }
}
