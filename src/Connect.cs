using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Extensibility;
using SpinFirePro = Actify.SpinFirePro;
namespace AutomaticPartsID
{
    /// <summary>
    ///   The object for implementing an Add-in.
    /// </summary>
    [ComVisible(true)]
    [GuidAttribute("5989CB2E-2FAC-4E8B-A7F4-7DCA47FC6AE5"), ProgId("AutomaticPartsID.Connect")]
    public partial class Connect : IDTExtensibility2
    {
        private SpinFirePro.Application spinfireProApp;

        int apidMenuItemId = 0;
        SpinFirePro.ISFCommandBarControl apidMenuItem;
        public Connect()
        {

        }


        /// <summary>
        /// The host raises this for every command bar execution, so only the ID stored in
        /// OnConnection identifies the menu item added here.
        /// </summary>
        void SFPro_CommandBarExecute(int id)
        {
            if (id == apidMenuItemId)
            {
                PrepareAPIDDialog();
            }
        }

        /// <summary>
        ///     Implements the OnConnection method of the IDTExtensibility2 interface.
        ///     Receives notification that the Add-in is being loaded.
        /// </summary>
        /// <param term='application'>
        ///     Root object of the host application.
        /// </param>
        /// <param term='connectMode'>
        ///     Describes how the Add-in is being loaded.
        /// </param>
        /// <param term='addInInst'>
        ///     Object representing this Add-in.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
        public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref System.Array custom)
        {
            // Runs first so the module path is known before any other add-in code uses it.
            StartupPath.InitStartupPath(addInInst);
            spinfireProApp = (Actify.SpinFirePro.Application)application;

            //add menu item

            Actify.SpinFirePro.ISFCommandBars commandBars = (Actify.SpinFirePro.ISFCommandBars)spinfireProApp.CommandBars;
            // The popup is looked up by its caption, so a host menu without "Measure & Markup"
            // makes this cast or indexer fail and the menu item is never added.
            Actify.SpinFirePro.ISFCommandBarPopup popupControl = (Actify.SpinFirePro.ISFCommandBarPopup)commandBars["Measure & Markup"];
            apidMenuItem = popupControl.Controls.Add(Actify.SpinFirePro.SF_CommandBarControlType.sf_ControlButton, System.Type.Missing, "Auto Part ID", 11,
           false);
            // The ID is read back from the created control so command dispatch does not depend on
            // a fixed number.
            apidMenuItemId = apidMenuItem.ID;
            // ExecuteNoHistory is the only command hook subscribed; OnDisconnection removes it.
            commandBars.ExecuteNoHistory += new Actify.SpinFirePro.ISFCommandBarsEvents_ExecuteNoHistoryEventHandler(SFPro_CommandBarExecute);
        }

        /// <summary>
        ///     Implements the OnDisconnection method of the IDTExtensibility2 interface.
        ///     Receives notification that the Add-in is being unloaded.
        /// </summary>
        /// <param term='disconnectMode'>
        ///     Describes how the Add-in is being unloaded.
        /// </param>
        /// <param term='custom'>
        ///     Array of parameters that are host application specific.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
        public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom)
        {
            // The menu item and the event subscriptions go with the application reference, so a
            // later load adds its own and no handler runs without the application.
            ((Actify.SpinFirePro.ISFCommandBars)spinfireProApp.CommandBars).ExecuteNoHistory -= new Actify.SpinFirePro.ISFCommandBarsEvents_ExecuteNoHistoryEventHandler(SFPro_CommandBarExecute);
            spinfireProApp.DocumentOpened -= new Action(OpenSpinFireProfessionalWorkspace);
            spinfireProApp.DocumentClosed -= new Action(CloseSpinFireProfessionalWorkspace);
            apidMenuItem.Delete();
            spinfireProApp = null;
        }

        /// <summary>
        ///     Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
        ///     Receives notification that the collection of Add-ins has changed.
        /// </summary>
        /// <param term='custom'>
        ///     Array of parameters that are host application specific.
        /// </param>
        /// <seealso class='IDTExtensibility2' />		
        public void OnAddInsUpdate(ref System.Array custom)
        {
        }

        /// <summary>
        ///     Implements the OnStartupComplete method of the IDTExtensibility2 interface.
        ///     Receives notification that the host application has completed loading.
        /// </summary>
        /// <param term='custom'>
        ///     Array of parameters that are host application specific.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
        public void OnStartupComplete(ref System.Array custom)
        {
            // Subscribing to application events waits until the host has fully started.
            SignToAppEvents();
        }

        /// <summary>
        ///     Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
        ///     Receives notification that the host application is being unloaded.
        /// </summary>
        /// <param term='custom'>
        ///     Array of parameters that are host application specific.
        /// </param>
        /// <seealso class='IDTExtensibility2' />

        public void OnBeginShutdown(ref System.Array custom)
        { }

        public void OpenSpinFireProfessionalWorkspace()
        {
            // Opening and closing both recompute the state instead of assuming it, since a close
            // can leave another document active.
            apidMenuItem.enabled = GetWorkspaceState();
        }

        public void CloseSpinFireProfessionalWorkspace()
        {
            apidMenuItem.enabled = GetWorkspaceState();
        }

        /// <summary>
        /// True only when the active document is an XV3D model whose viewer object is an XView; the
        /// same three checks guard PrepareAPIDDialog.
        /// </summary>
        bool GetWorkspaceState()
        {
            SpinFirePro.ISFReaderDocument spfDocument = spinfireProApp.ActiveDocument;
            if (spfDocument == null)
                return false;
            if (spfDocument.Type != SpinFirePro.DocumentType.sf_DocumentXV3Dmodel)
                return false;
            Actify.XView3D.XView xview = spfDocument.GetViewerObject() as Actify.XView3D.XView;
            if (xview == null)
                return false;
            return true;
        }

        private void PrepareAPIDDialog()
        {
            try
            {
                // Each failed precondition shows a message and returns, so the dialog never opens
                // without a usable XView.
                SpinFirePro.ISFReaderDocument spfDocument = spinfireProApp.ActiveDocument;
                if (spfDocument == null)
                {
                    string caption = "Automatic Part ID plugin Error";
                    string message = String.Format("SpinFire Pro Workspace is empty");
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBoxIcon icon = MessageBoxIcon.Error;
                    MessageBox.Show(message, caption, buttons, icon, MessageBoxDefaultButton.Button1, 0);
                    return;
                }

                if (spfDocument.Type != SpinFirePro.DocumentType.sf_DocumentXV3Dmodel)
                {
                    string caption = "Automatic Part ID plugin Error";
                    string message = String.Format("SpinFire Pro Workspace content incorrect format document");
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBoxIcon icon = MessageBoxIcon.Error;
                    MessageBox.Show(message, caption, buttons, icon, MessageBoxDefaultButton.Button1, 0);
                    return;
                }
                Actify.XView3D.XView viewer = spfDocument.GetViewerObject() as Actify.XView3D.XView;
                if (viewer == null)
                {
                    string caption = "Automatic Part ID plugin Error";
                    string message = String.Format("Can`t get Actify.XView3D.XView object by unknown reason.\r\nPlease contact with support for resolve this issue\r\n\r\nhttp://support.example/");
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBoxIcon icon = MessageBoxIcon.Error;
                    MessageBox.Show(message, caption, buttons, icon, MessageBoxDefaultButton.Button1, 0);
                    return;

                }

                // The document name is used as the tree's root caption because the scene root
                // node's own name is not shown.
                string assemblyTreeTopNodeCaption = spfDocument.Name;

                MarkupSettings markupSettingsForm = new MarkupSettings(viewer);
                // The index is shared across the whole tree by ref, so the root gets 0 and
                // children are numbered 1, 2, 3... in depth-first, pre-order sequence.
                UInt64 nodeMultiSelectIndex = 0;
                Actify.XView3D.sf_node rootNode = viewer.SceneGetRootNode();
                ThreeStateTreeNode chd = new ThreeStateTreeNode(assemblyTreeTopNodeCaption);
                ItemInfo itemData = new ItemInfo();
                itemData.originalNode = rootNode;
                itemData.multiSelectIndex = nodeMultiSelectIndex++;

                chd.Tag = itemData;

                // The node is added to the tree before CheckState is set; that order matches the
                // recursive builder below.
                markupSettingsForm.AssemblyTreeView.Nodes.Add(chd);

                // Any status outside the three known values leaves the checkbox at its default
                // state.
                switch (rootNode.GetVisibilityStatus())
                {
                    case Actify.XView3D.SF_VisibilityStatus.sf_Invisible:
                        chd.CheckState = CheckState.Unchecked;
                        break;
                    case Actify.XView3D.SF_VisibilityStatus.sf_FullyVisible:
                        chd.CheckState = CheckState.Checked;
                        break;
                    case Actify.XView3D.SF_VisibilityStatus.sf_MixedVisibility:
                        chd.CheckState = CheckState.Indeterminate;
                        break;
                    default:
                        break;
                }

                // Every node must be built before ExpandAll, or nodes added later would stay
                // collapsed.
                RecursiveParseAssembliesElements(rootNode, chd, ref nodeMultiSelectIndex);
                markupSettingsForm.AssemblyTreeView.ExpandAll();
                // Camera and scene extent are captured once, before the dialog opens, so markups
                // placed from it use this view even if the camera later moves.
                MarkupCreator.InitInstance(spinfireProApp, viewer);

                // The forced collection after the modal dialog releases the COM wrappers created
                // while it was open.
                GC.GetTotalMemory(true);
                markupSettingsForm.ShowDialog();

                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.GetTotalMemory(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Automatic Part ID plugin Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// Walks the XView scene depth-first and mirrors it into the tree, giving each node its
        /// image, check state and a unique running index in ItemInfo.
        /// </summary>
        private void RecursiveParseAssembliesElements(Actify.XView3D.sf_node parentNode, ThreeStateTreeNode parentTreeNode, ref UInt64 itemIndex)
        {
            // GetFirstChild and GetNextChild iterate on parentNode itself, so the loop below must
            // finish each child's recursion before asking parentNode for the next one.
            Actify.XView3D.sf_node childNode = (Actify.XView3D.sf_node)parentNode.GetFirstChild();

            while (childNode != null)
            {
                ItemInfo itemData = new ItemInfo();
                itemData.originalNode = childNode;
                itemData.multiSelectIndex = itemIndex++;
                ThreeStateTreeNode chd = new ThreeStateTreeNode(childNode.Name);

                chd.Tag = itemData;

                // ListImagesId must match the order of the form's image list; -1 shows no image for
                // other node types.
                switch (childNode.NodeType)
                {
                    case Actify.XView3D.SF_NodeType.sf_NodeGroup:
                        chd.ImageIndex = (int)ListImagesId.sfAssembly;
                        chd.SelectedImageIndex = (int)ListImagesId.sfAssembly;
                        break;
                    case Actify.XView3D.SF_NodeType.sf_NodeShape:
                        chd.ImageIndex = (int)ListImagesId.sfPartinstace;
                        chd.SelectedImageIndex = (int)ListImagesId.sfPartinstace;
                        break;
                    case Actify.XView3D.SF_NodeType.sf_NodeLinkProxy:
                        chd.ImageIndex = (int)ListImagesId.sfError;
                        chd.SelectedImageIndex = (int)ListImagesId.sfError;
                        break;
                    default:
                        chd.ImageIndex = -1;
                        chd.SelectedImageIndex = -1;
                        break;
                }

                parentTreeNode.Nodes.Add(chd);

                switch (childNode.GetVisibilityStatus())
                {
                    case Actify.XView3D.SF_VisibilityStatus.sf_Invisible:
                        chd.CheckState = CheckState.Unchecked;
                        break;
                    case Actify.XView3D.SF_VisibilityStatus.sf_FullyVisible:
                        chd.CheckState = CheckState.Checked;
                        break;
                    case Actify.XView3D.SF_VisibilityStatus.sf_MixedVisibility:
                        chd.CheckState = CheckState.Indeterminate;
                        break;
                    default:
                        break;
                }

                RecursiveParseAssembliesElements(childNode, chd, ref itemIndex);
                childNode = (Actify.XView3D.sf_node)parentNode.GetNextChild();
            }
        }
    }
}
