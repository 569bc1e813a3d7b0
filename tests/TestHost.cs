using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Actify.SpinFirePro;
using Actify.XView3D;
using Extensibility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutomaticPartsID.Tests
{
    /// <summary>
    /// Does the host's part as the example does: the stand-in application with the add-in loaded,
    /// and the add-in's menu item run while steps drive the dialog or box it opens.
    /// </summary>
    class TestHost
    {
        public readonly Actify.SpinFirePro.Application Application = new Actify.SpinFirePro.Application();
        public readonly Connect AddIn = new Connect();
        public readonly ISFCommandBarControl MenuItem;

        static TestHost()
        {
            // HOME and the machine registry are the tests' own (tests.runsettings); each run
            // starts them empty.
            string home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            Assert.Contains("AutomaticPartsID.Tests", home);
            if (Directory.Exists(home))
                Directory.Delete(home, true);
        }

        public TestHost(string modelFileName, bool startupComplete = true)
        {
            Array custom = new object[0];
            AddIn.OnConnection(Application, ext_ConnectMode.ext_cm_Startup, AddIn, ref custom);
            if (startupComplete)
                AddIn.OnStartupComplete(ref custom);
            MenuItem = ((ISFCommandBarPopup)Application.CommandBars["Measure & Markup"]).Controls.Find(control => control.Caption == "Auto Part ID");
            if (modelFileName != null)
                Application.OpenDocument(modelFileName);
        }

        public List<Actify.mg.SF_MarkupNote> Markups
        {
            get { return ((XView)Application.ActiveDocument.GetViewerObject()).Markups; }
        }

        /// <summary>
        /// Runs the menu item. While it waits on a modal form, a timer offers the topmost open form
        /// to the first step left, until that step returns true. After a step throws, or after
        /// 30 s, the open forms are closed and the test fails.
        /// </summary>
        public void RunMenuItem(params Func<Form, bool>[] steps)
        {
            Queue<Func<Form, bool>> pending = new Queue<Func<Form, bool>>(steps);
            Exception failure = null;
            int ticks = 0;
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    FormCollection forms = System.Windows.Forms.Application.OpenForms;
                    if (forms.Count == 0)
                        return;
                    Form top = forms[forms.Count - 1];
                    try
                    {
                        if (failure != null || ++ticks > 600)
                            top.Close();
                        else if (pending.Count > 0 && pending.Peek()(top))
                            pending.Dequeue();
                    }
                    catch (Exception exception)
                    {
                        failure = exception;
                    }
                };
                timer.Start();
                MenuItem.Execute();
            }
            Assert.Null(failure);
            Assert.Empty(pending);
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Clicks the button once the form's queue is free, so a modal form it opens runs in the
        /// dialog's own loop and the next step can work it.
        /// </summary>
        public static bool Click(Form form, string name)
        {
            form.BeginInvoke(new Action(Find<Button>(form, name).PerformClick));
            return true;
        }

        public static bool Check(Form form, string name)
        {
            Find<RadioButton>(form, name).Checked = true;
            return true;
        }

        /// <summary>
        /// A run has ended once the settings are enabled again and Apply is off.
        /// </summary>
        public static bool RunEnded(Form form)
        {
            return Find<GroupBox>(form, "groupBox1").Enabled && !Find<Button>(form, "btnAccept").Enabled;
        }

        public static bool Close(Form form)
        {
            form.Close();
            return true;
        }

        /// <summary>
        /// The text of a message box as Mono's box keeps it.
        /// </summary>
        public static string BoxText(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }
    }
}
