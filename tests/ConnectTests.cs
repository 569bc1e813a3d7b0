using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace AutomaticPartsID.Tests
{
    public class ConnectTests
    {
        /// <summary>
        /// Key holding the viewer's markup font and label options, which the dialog's Reset button
        /// reads.
        /// </summary>
        const string OptionsKeyName = @"Software\Actify\InstallApps\SpinFire Reader\General Options";
        /// <summary>
        /// Registration key whose InprocServer32 CodeBase the uninstall test points at a temporary
        /// folder.
        /// </summary>
        const string ClsidKeyName = @"CLSID\{5989CB2E-2FAC-4E8B-A7F4-7DCA47FC6AE5}";

        /// <summary>
        /// Passing false to TestHost leaves OnStartupComplete uncalled. Until it is called, opening
        /// a PDF leaves the item enabled, because the add-in is not yet following documents;
        /// afterwards a text file disables it.
        /// </summary>
        [Fact]
        public void LoadingAddsTheButtonAndFollowsDocumentsFromStartupComplete()
        {
            TestHost host = new TestHost(null, false);
            Assert.True(host.MenuItem.enabled);

            host.Application.OpenDocument("drawing.pdf");
            Assert.True(host.MenuItem.enabled);

            Array custom = new object[0];
            host.AddIn.OnStartupComplete(ref custom);
            host.Application.OpenDocument("notes.txt");
            Assert.False(host.MenuItem.enabled);
        }

        /// <summary>
        /// ActiveDocument is the last document opened. Closing the PDF makes the model active
        /// again, which enables the item. Closing the model leaves no document open, which disables
        /// it.
        /// </summary>
        [Fact]
        public void ButtonIsEnabledOnlyWhileAnXv3dModelIsActive()
        {
            TestHost host = new TestHost("sample.xv3d");
            Assert.True(host.MenuItem.enabled);

            host.Application.OpenDocument("drawing.pdf");
            Assert.False(host.MenuItem.enabled);

            host.Application.CloseDocument();
            Assert.True(host.MenuItem.enabled);

            host.Application.CloseDocument();
            Assert.False(host.MenuItem.enabled);
        }

        /// <summary>
        /// Runs beforeReset while the dialog is open, clicks Reset and returns the sample label.
        /// The label is read after the form has closed, so only its stored properties are checked.
        /// </summary>
        static Label SampleTextAfterReset(Action beforeReset)
        {
            Label sampleText = null;
            new TestHost("sample.xv3d").RunMenuItem(form =>
            {
                beforeReset();
                TestHost.Find<Button>(form, "btnReset").PerformClick();
                sampleText = TestHost.Find<Label>(form, "stSampleText");
                return TestHost.Close(form);
            });
            return sampleText;
        }

        /// <summary>
        /// Colours are written as space-separated "R G B" strings, and the bold and italic flags as
        /// "1" or "0".
        /// </summary>
        static void WriteOptions(string labelColor)
        {
            RegistryKey options = Registry.CurrentUser.CreateSubKey(OptionsKeyName);
            options.SetValue("Markup Font Bold", "1");
            options.SetValue("Markup Font Italic", "0");
            options.SetValue("Markup Font Size", "20");
            options.SetValue("Markup Font Face", "Arial");
            options.SetValue("Markup Font Color", "255 0 0");
            options.SetValue("Markup Label Color", labelColor);
            options.Close();
        }

        /// <summary>
        /// With Bold "1" and Italic "0" the style is Bold alone. The font colour sets the label's
        /// ForeColor, and the label colour sets its BackColor.
        /// </summary>
        [Fact]
        public void ResetReadsTheViewersMarkupOptions()
        {
            Label sampleText = SampleTextAfterReset(() => WriteOptions("0 0 255"));

            Assert.Equal(20, sampleText.Font.Size);
            Assert.Equal(FontStyle.Bold, sampleText.Font.Style);
            Assert.Equal(Color.FromArgb(255, 0, 0), sampleText.ForeColor);
            Assert.Equal(Color.FromArgb(0, 0, 255), sampleText.BackColor);
        }

        [Fact]
        public void DefaultsFallBackToCalibri16BlackOnWhite()
        {
            // The false argument keeps DeleteSubKeyTree from throwing when the key is already
            // absent.
            Label sampleText = SampleTextAfterReset(() => Registry.CurrentUser.DeleteSubKeyTree(OptionsKeyName, false));

            Assert.Equal(16, sampleText.Font.Size);
            Assert.Equal(FontStyle.Regular, sampleText.Font.Style);
            Assert.Equal(Color.FromArgb(0, 0, 0), sampleText.ForeColor);
            Assert.Equal(Color.FromArgb(255, 255, 255), sampleText.BackColor);

            // "12 34" has only two numbers. The background falls back to white while the valid
            // font colour is still applied, so a bad value affects only its own setting.
            sampleText = SampleTextAfterReset(() => WriteOptions("12 34"));

            Assert.Equal(Color.FromArgb(255, 0, 0), sampleText.ForeColor);
            Assert.Equal(Color.FromArgb(255, 255, 255), sampleText.BackColor);
        }

        [Fact]
        public void HelpOpensApidChmBesideTheAddInAndAboutShowsTheAboutBox()
        {
            // The help viewer is a script that writes down the file it is handed.
            Registry.ClassesRoot.DeleteSubKeyTree(ClsidKeyName, false);
            // The script writes the file it is handed into `shown`. MONO_HELP_VIEWER makes Mono's
            // help call run this script, and chmod makes it executable.
            string viewer = Path.GetTempFileName(), shown = viewer + ".shown";
            File.WriteAllText(viewer, "#!/bin/sh\necho \"$1\" > " + shown + "\n");
            Process.Start("chmod", "+x " + viewer).WaitForExit();
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
            ToolBar toolbar = null;
            int aboutBoxes = 0;

            new TestHost("sample.xv3d").RunMenuItem(
                form =>
                {
                    toolbar = TestHost.Find<ToolBar>(form, "contextToolbar");
                    // Help is the first entry of the drop-down menu, and About the third. The
                    // About click is posted with BeginInvoke because the About box is modal: the
                    // callback returns first, and the next callback then closes the box.
                    toolbar.Buttons[0].DropDownMenu.MenuItems[0].PerformClick();
                    form.BeginInvoke(new Action(toolbar.Buttons[0].DropDownMenu.MenuItems[2].PerformClick));
                    return true;
                },
                about => about is AboutDlg && TestHost.Close(about) && ++aboutBoxes > 0,
                form =>
                {
                    // A click on the button itself repeats the last choice.
                    MethodInfo onButtonClick = typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance);
                    form.BeginInvoke(new Action(() => onButtonClick.Invoke(toolbar, new object[] { new ToolBarButtonClickEventArgs(toolbar.Buttons[0]) })));
                    return true;
                },
                about => about is AboutDlg && TestHost.Close(about) && ++aboutBoxes > 0,
                TestHost.Close);

            // The viewer script runs in its own process, so the test polls for up to 100 × 100 ms,
            // ten seconds, for its output.
            for (int wait = 0; wait < 100 && !File.Exists(shown); wait++)
                Thread.Sleep(100);
            // CodeBase is a file URI; LocalPath turns it into a path, and the help file is
            // expected in that folder.
            string chm = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Connect).Assembly.CodeBase).LocalPath), "APID.chm");
            Assert.Equal(chm, File.ReadAllText(shown).Trim());
            Assert.True(File.Exists(chm));
            // The count is two: one box comes from the menu, and one from the button repeating
            // About.
            Assert.Equal(2, aboutBoxes);
        }

        /// <summary>
        /// Deleting the profile makes the first run start at CenterParent. The location set at 123,
        /// 77 must be stored when the dialog closes and used by the next run.
        /// </summary>
        [Fact]
        public void DialogOpensWhereItWasClosed()
        {
            File.Delete(SettingsProfileProcessor.GetProfileXmlName());
            new TestHost("sample.xv3d").RunMenuItem(form =>
            {
                Assert.Equal(FormStartPosition.CenterParent, form.StartPosition);
                form.Location = new Point(123, 77);
                return TestHost.Close(form);
            });

            Point reopenedAt = Point.Empty;
            new TestHost("sample.xv3d").RunMenuItem(form =>
            {
                reopenedAt = form.Location;
                return TestHost.Close(form);
            });

            Assert.Equal(new Point(123, 77), reopenedAt);
        }

        /// <summary>
        /// Four files are written to a fresh folder, and the registration's CodeBase is pointed at
        /// the DLL there. Uninstall must remove the add-in's files from that folder and leave only
        /// Other.txt.
        /// </summary>
        [Fact]
        public void UninstallDeletesTheAddedFilesFromTheRegisteredFolderPastAMissingOne()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            foreach (string file in new[] { "AutomaticPartsID.dll", "License.txt", "Release Notes.txt", "Other.txt" })
                File.WriteAllText(Path.Combine(folder, file), "");
            Registry.ClassesRoot.DeleteSubKeyTree(ClsidKeyName, false);
            RegistryKey registration = Registry.ClassesRoot.CreateSubKey(ClsidKeyName + @"\InprocServer32");
            registration.SetValue("CodeBase", "file:///" + Path.Combine(folder, "AutomaticPartsID.dll"));
            registration.Close();
            // The host loads the registered add-in before it is uninstalled.
            new TestHost(null);

            new InstallerClass().Uninstall(new Hashtable());

            Assert.Equal(new[] { Path.Combine(folder, "Other.txt") }, Directory.GetFiles(folder));
            // Removes the temporary registration so later tests do not find it.
            Registry.ClassesRoot.DeleteSubKeyTree(ClsidKeyName, false);
        }
    }
}
