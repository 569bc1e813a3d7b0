using System;
using System.Collections.Generic;
using Extensibility;
using Microsoft.Win32;
using System.Windows.Forms;
using Actify.SpinFirePro;
using System.ComponentModel;
using System.Configuration.Install;
using System.Collections;

namespace AutomaticPartsID
{
    [RunInstaller(true)]
    public class InstallerClass : Installer
    {
        // Initializes a new instance of the InstallerClass class.
        public InstallerClass()
            : base()
        {
            // This call is required by the Designer.
            InitializeComponent();
        }

        /// <summary>
        /// The base uninstall runs first, and then the files written beside the module are deleted
        /// one by one.
        /// </summary>
        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            string path = StartupPath.ModulePath;

            ArrayList addedFiles = new ArrayList();

            GetAddedFiles(addedFiles);

            foreach (string addedFile in addedFiles)
            {
                try
                {
                    // Each delete is wrapped on its own, so a file that is missing or locked does
                    // not stop the rest from being removed.
                    System.IO.File.Delete(path + '\\' + addedFile);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// This list must be kept in step with the files the setup writes, because only these names
        /// are deleted on uninstall.
        /// </summary>
        void GetAddedFiles(ArrayList _addedFiles)
        {
            	_addedFiles.Add("SFP_AutoPartID_Profile.xml");
		_addedFiles.Add("Actify.mg.Interop.dll");
		_addedFiles.Add("Actify.SpinFirePro.Interop.dll");
		_addedFiles.Add("Actify.XView3D.Interop.dll");
		_addedFiles.Add("AutomaticPartsID.dll");
		_addedFiles.Add("AutomaticPartsID.InstallState");
		_addedFiles.Add("License.txt");
		_addedFiles.Add("Release Notes.txt");
        }


        // Disposes resources used by this instance of the InstallerClass class.
        protected override void Dispose(Boolean disposing)
        {
            // Cleans up resources allocated by the designer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        // The container for designer-generated components.
        private System.ComponentModel.IContainer components;

        // Required method for the designer, do not modify  the content of this method.
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
