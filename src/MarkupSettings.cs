/*
 * Implements a WinForms dialog that sets up part ID markups for a 3D scene and then creates them
 * on a worker thread. The user chooses which nodes to label (all parts, all subassemblies, or
 * nodes picked in the assembly tree), what text they carry (name or number) and a font and colors.
 * Defaults for these come from the current user's registry. Apply builds one MarkupSetting per
 * chosen node, and CreateMarkups runs CalculateMarkupsBody asynchronously through a delegate.
 * CalculateMarkupsCallback then marshals the results to the UI thread, where
 * EngineCallbackProcessing inserts the finished notes into the scene and restores the form.
 * Progress and error reports arrive through the subscriptions taken in the constructor, and each
 * is marshalled onto the UI thread with Invoke before it touches a control.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AutomaticPartsID
{
	//////////////////////////////////////////////////////////////////////////////
	// Form for Markup settings
	//////////////////////////////////////////////////////////////////////////////
	public class MarkupSettings : System.Windows.Forms.Form, ILogsEvents, IUpdateEvents
	{
		/// <summary>
		/// Appearance chosen by the user; ResetSettings fills these from the registry defaults, and
		/// GetMarkupSetting copies them into every markup.
		/// </summary>
		private Font				currFont;
		private Color				currFontColor;
		private Color				currBKColor;
		/// <summary>
		/// Width of the form when only the settings column shows, computed once in the constructor
		/// and used as the lower size bound.
		/// </summary>
		private int					normXSize;
		/// <summary>
		/// Width of the form as designed with the tree visible; ResizeControls restores it when the
		/// tree reappears at the narrow width.
		/// </summary>
		private int					fullXSize;
		private int					normYSize;
		/// <summary>
		/// Holds a ToolBarMenuOperationID value as an int, so a click on the Help button itself
		/// repeats the last menu choice.
		/// </summary>
		private int					helpLastAction		= 0;
		private Actify.XView3D.XView xView;
		/// <summary>
		/// The list is passed by ref so that EndInvoke can hand the same list back to the callback
		/// after the worker has filled in results.
		/// </summary>
		private delegate void    CalculationDelegate(ref ArrayList listMarkupNodes);
		public delegate void    EngineCallbackProcessingHandler(ArrayList listMarkupNodes);
		/// <summary>
		/// Non-null exactly while a creation run is in progress; applyProcessing and FormClosing
		/// test it to refuse a second run or a close during the run.
		/// </summary>
		private CalculationDelegate
									calcInvoke			= null;
		/// <summary>
		/// Set by the Stop button on the UI thread and read by the worker loop and by the insertion
		/// loop; EngineCallbackProcessing clears it when a run ends.
		/// </summary>
		private bool				isNeedBreakCreateProcess;

		//-----------------------------------------------------
		// public types 
		//-----------------------------------------------------
		public enum					ToolBarButtonId
		{
			/// <summary>
			/// Its value 0 doubles as the index of the single button that CreateToolbarComponent
			/// adds.
			/// </summary>
			HelpId
		}

		public enum					ToolBarImageId
		{
			/// <summary>
			/// Values are indexes into the image list built by CreateToolBarImageList, in the order
			/// its images are added.
			/// </summary>
			HelpImageId,
			AboutImageId,
			EmptyImageId
		}

		public enum					ToolBarMenuOperationID
		{
			HelpHelpId,
			HelpAboutId
		}

		//-----------------------------------------------------
		// Class constructor  
		// Init 
		//-----------------------------------------------------
		public MarkupSettings(Actify.XView3D.XView xview)
		{
			// The scene view is kept for the whole life of the form, because markup notes are
			// created and inserted through it.
			xView = xview;
			Point				pt = new Point(0, 0);

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// last position
			if (SettingsProfileProcessor.LoadLocationPoint(ref pt))
			{
				// InitializeComponent has set StartPosition to Manual, which keeps this
				// Location.
				Location = pt;
			} 
			else 
			{
				// make center of owner
				StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			}

			// disable border for toolbar
			contextToolbar.BorderStyle = System.Windows.Forms.BorderStyle.None;

			assemblyTreeView.ImageList = CreateTreeViewImageList();

			// init values
			ResetSettings();
			CreateToolbarComponent();

			// add log-event processing
			LogEvents.Advise(this);
			UpdateCreateProgressEvents.Advise(this);
			isNeedBreakCreateProcess = false;
			MarkupCreator.isNeedBreak = false;

			//
			// get normal form size (when tree is hide)
			//
			int						borderWidth;
			// The difference between outer and client width is the frame thickness. For example,
			// with the designer values groupBox1 is 271 wide at X 7, so a border of 16 gives
			// normXSize = 271 + 7*2 + 16 = 301.
			borderWidth = Bounds.Width - ClientSize.Width;
			normXSize = (groupBox1.Bounds.Width + groupBox1.Bounds.X * 2) + borderWidth;
			// Read after InitializeComponent, so this is the designed size that includes the tree
			// column.
			fullXSize = Size.Width;
			normYSize = Size.Height;

			// Keeps the form from shrinking below the settings column; ResizeControls then sets
			// the matching upper bound.
			MinimumSize = new Size(normXSize, normYSize);
			ResizeControls();
		}

		/// <summary>
		/// Locks the maximum width to normXSize while the tree is hidden, which pulls the form back
		/// to the narrow layout. While the tree is visible it allows widths up to 1680 and widens a
		/// form that is still narrow to fullXSize. The height is always capped at the designed
		/// height.
		/// </summary>
		private void ResizeControls()
		{
			//
			//change size
			//
			int nXsise			= normXSize;
			if (assemblyTreeView.Visible == true)
			{
				nXsise			= 1680;
			}
			int nYsise			= normYSize;
			MaximumSize = new Size(nXsise, nYsise);

			if (assemblyTreeView.Visible == true)
			{
				if (Size.Width == normXSize)
				{
					Size = new Size(fullXSize, Size.Height);
				}
			}
		}

		//-----------------------------------------------------
		// AssemblyTreeView property
		// Gives access to the assembly tree view
		//-----------------------------------------------------
		internal System.Windows.Forms.TreeView AssemblyTreeView
		{
			get { return assemblyTreeView; }
		}

		//-----------------------------------------------------
		// UpdateStaticText method  
		// Update characteristics for static text control 
		//-----------------------------------------------------
		private void UpdateStaticText()
		{
			// Updates the preview label so it shows exactly what a markup will look like.
			stSampleText.Font = currFont;
			stSampleText.ForeColor = currFontColor;
			stSampleText.BackColor = currBKColor;
		}

		//-----------------------------------------------------
		// CreateToolBarImageList method  
		// Create image list for ToolBar 
		// Return created list 
		//-----------------------------------------------------
		protected ImageList CreateToolBarImageList()
		{
			// Image order fixes the ToolBarImageId indexes: help is 0 and about is 1.
			ImageList list = new System.Windows.Forms.ImageList();

			list.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			
			list.Images.Add(new System.Drawing.Icon(GetType(), "resource.toolbar.help.ico"));
			list.Images.Add(new System.Drawing.Icon(GetType(), "resource.toolbar.about.ico"));

			return list;
		}

		//-------------------------------------------------------------------
		// CreateToolbarComponent
		//-------------------------------------------------------------------
		public void CreateToolbarComponent()
		{
			// The image list must be in place before the button's ImageIndex is used.
			contextToolbar.ImageList = CreateToolBarImageList();

			// create help button
			System.Windows.Forms.ToolBarButton helpButton = new System.Windows.Forms.ToolBarButton(" ");

			helpButton.ToolTipText = "Help";
			helpButton.ImageIndex = (int)ToolBarImageId.HelpImageId;
			helpButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;

			// create drop-down menu
			helpButton.DropDownMenu = new System.Windows.Forms.ContextMenu();

			// The drop-down holds Help, a separator and About; each item both runs its action and
			// makes it the default for the button face.
			helpButton.DropDownMenu.MenuItems.Add(new IconMenuItem("Help",
				new System.Drawing.Icon(GetType(), "resource.toolbar.help.ico"),
				new System.EventHandler(ToolBarMenu_Help_Help)));
			helpButton.DropDownMenu.MenuItems.Add("-");
			helpButton.DropDownMenu.MenuItems.Add(new IconMenuItem("About",
				new System.Drawing.Icon(GetType(), "resource.toolbar.about.ico"),
				new System.EventHandler(ToolBarMenu_Help_About)));

			// Starts with Help as the action that a plain button click repeats.
			helpLastAction = (int)ToolBarMenuOperationID.HelpHelpId;
			contextToolbar.Buttons.Add(helpButton);
			contextToolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.contextToolbar_ButtonClick);
		}

		/// <summary>
		/// Looks the button up by its enum value as a position in Buttons, so button order must
		/// match ToolBarButtonId.
		/// </summary>
		protected void UpdateButton(ToolBarButtonId btnId, string newToolTopText, ToolBarImageId newImageId, bool isEnable)
		{
			contextToolbar.Buttons[(int)btnId].ToolTipText = newToolTopText;
			contextToolbar.Buttons[(int)btnId].ImageIndex = (int)newImageId;
			contextToolbar.Buttons[(int)btnId].Enabled = isEnable;
		}

		//
		// Help menu event handlers
		//
		private void ToolBarMenu_Help_Help(object sender, System.EventArgs e)
		{
			// Remembers this choice and restyles the button, so later clicks on the button face
			// open help again.
			helpLastAction = (int)ToolBarMenuOperationID.HelpHelpId;
			UpdateButton(ToolBarButtonId.HelpId, "Help", 
				ToolBarImageId.HelpImageId, true);
			Help_Help();
		}
		private void Help_Help()
		{
			// Opens the help file found next to the module, through StartupPath.
			Help.ShowHelp(this, StartupPath.CombineWithModulePath("APID.chm"));
		}

		private void ToolBarMenu_Help_About(object sender, System.EventArgs e)
		{
			// After About is chosen, the button face shows the About icon and a click on it
			// reopens the About dialog.
			helpLastAction = (int)ToolBarMenuOperationID.HelpAboutId;
			UpdateButton(ToolBarButtonId.HelpId, "About", 
				ToolBarImageId.AboutImageId, true);
			Help_About();
		}
		private void Help_About()
		{
			// Shown modally and disposed at once; nothing is read back from the dialog.
			AboutDlg about = new AboutDlg();
			about.ShowDialog();
			about.Dispose();
		}

		//
		// ToolBar click event
		//
		private void contextToolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			int					indexButton;
			// Only the button's main part raises ButtonClick; the dispatch uses helpLastAction to
			// pick what to run.
			indexButton = contextToolbar.Buttons.IndexOf(e.Button);

			switch (indexButton)
			{
				case (int)ToolBarButtonId.HelpId:
					switch (helpLastAction)
					{
						case (int)ToolBarMenuOperationID.HelpHelpId:
							Help_Help();
							break;

						case (int)ToolBarMenuOperationID.HelpAboutId:
							Help_About();
							break;
					}
					break;
			}
		}

		protected ImageList CreateTreeViewImageList()
		{
			// Icon order sets the tree image indexes 0 to 3.
			ImageList list = new System.Windows.Forms.ImageList();

			list.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			
			list.Images.Add(new System.Drawing.Icon(GetType(), "resource.tree.assembly.ico"));
			list.Images.Add(new System.Drawing.Icon(GetType(), "resource.tree.item.ico"));
			list.Images.Add(new System.Drawing.Icon(GetType(), "resource.tree.surface.ico"));
			list.Images.Add(new System.Drawing.Icon(GetType(), "resource.tree.fail.ico"));

			return list;
		}

		//-----------------------------------------------------
		// Event processing  
		//-----------------------------------------------------
		private void MarkupSettings_Shown(object sender, System.EventArgs e)
		{
			this.Focus ();
			// Resizing runs again once the form is on screen, so the size limits match the current
			// tree visibility.
			ResizeControls();
		}

		/// <summary>
		/// CheckedChanged fires both when this button is checked and when it is unchecked. While
		/// Number is in use, the All Subassemblies choice is moved to All parts and disabled;
		/// rbtnName_CheckedChanged enables it again.
		/// </summary>
		private void rbtnNumber_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rbtnAllSub.Checked == true)
			{
				rbtnAllPart.Checked = true;
			}
			rbtnAllSub.Enabled = false;
			btnAccept.Enabled = true;
		}

		private void rbtnName_CheckedChanged(object sender, System.EventArgs e)
		{
			rbtnAllSub.Enabled = true;
			btnAccept.Enabled = true;
		}

		private void rbtnAllPart_CheckedChanged(object sender, System.EventArgs e)
		{
			btnAccept.Enabled = true;

			// Whole-tree modes need no picking, so the tree column is hidden and the form narrows.
			assemblyTreeView.Visible = false;
			ResizeControls();
		}

		private void rbtnAllSub_CheckedChanged(object sender, System.EventArgs e)
		{
			btnAccept.Enabled = true;

			assemblyTreeView.Visible = false;
			ResizeControls();
		}

		private void rbtnSingle_CheckedChanged(object sender, System.EventArgs e)
		{
			btnAccept.Enabled = true;

			// Picking single nodes needs the tree, so it is shown and the form widens to fit it.
			assemblyTreeView.Visible = true;
			ResizeControls();
		}

		private void btnFont_Click(object sender, System.EventArgs e)
		{
			// Leaving the dialog with anything but OK keeps the current font and color.
			FontDialog fontDlg = new FontDialog();

			fontDlg.ShowColor = true;
			fontDlg.Font = currFont;
			fontDlg.Color = currFontColor;

			DialogResult result = fontDlg.ShowDialog(this);
			if (result != DialogResult.OK)
				return;

			currFont = fontDlg.Font;
			currFontColor = fontDlg.Color;

			UpdateStaticText();
			btnAccept.Enabled = true;
		}

		private void btnColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDlg = new ColorDialog();

			colorDlg.Color = currBKColor;

			DialogResult result = colorDlg.ShowDialog(this);
			if (result != DialogResult.OK)
				return;

			currBKColor = colorDlg.Color;

			UpdateStaticText();
			btnAccept.Enabled = true;
		}

		private void btnReset_Click(object sender, System.EventArgs e)
		{
			ResetSettings();
			btnAccept.Enabled = true;
		}

		//-----------------------------------------------------
		// Reset settings 
		//-----------------------------------------------------
		private void ResetSettings()
		{
			// Each default comes from the registry, with a fixed fallback when it can't be read.
			currFont = defSFPFont();
			currFontColor = defSFPFontColor();
			currBKColor = defSFPLabelColor();

			UpdateStaticText();
		}

		//-----------------------------------------------------
		// defSFPFont method  
		//-----------------------------------------------------
		private Font defSFPFont()
		{
			// Any failure gives the fallback font: a missing key (OpenSubKey returns null), a
			// missing value (Int32.Parse(null) throws), a non-numeric entry, or a face or size
			// that Font rejects. Bold or italic is applied when its value parses above zero, for
			// example "1".
			try
			{
				RegistryKey hk, hkk;
				string sFontBold, sFontItalic;
				FontStyle fntStyle = FontStyle.Regular;

				hk = Registry.CurrentUser;
				hkk = hk.OpenSubKey(@"Software\Actify\InstallApps\SpinFire Reader\General Options");

				sFontBold = (string)(hkk.GetValue("Markup Font Bold"));
				if (Int32.Parse(sFontBold) > 0)
					fntStyle = fntStyle | FontStyle.Bold;
				sFontItalic = (string)(hkk.GetValue("Markup Font Italic"));
				if (Int32.Parse(sFontItalic) > 0)
					fntStyle = fntStyle | FontStyle.Italic;

				string sFontSize, sFontFace;
				sFontSize = (string)(hkk.GetValue("Markup Font Size"));
				sFontFace = (string)(hkk.GetValue("Markup Font Face"));

				hkk.Close();
				hk.Close();

				return new Font(sFontFace, Int32.Parse(sFontSize), fntStyle);
			}
			catch (Exception)
			{
				return new Font("Calibri", 16, FontStyle.Regular);
			}
		}

		//-----------------------------------------------------
		// defSFPFontColor method  
		//-----------------------------------------------------
		private Color defSFPFontColor()
		{
			// The value must be three space-separated integers. "255 128 0" gives that RGB color;
			// a count other than three, a parse failure or a component outside 0 to 255
			// (Color.FromArgb throws) gives black.
			try
			{
				RegistryKey hk, hkk;
				string sFontColor;

				hk = Registry.CurrentUser;
				hkk = hk.OpenSubKey(@"Software\Actify\InstallApps\SpinFire Reader\General Options");

				sFontColor = (string)(hkk.GetValue("Markup Font Color"));
				hkk.Close();
				string[] arrFontColor = sFontColor.Split(' ');
				if (arrFontColor.Length != 3)
					return Color.FromArgb(0, 0, 0);

				return Color.FromArgb(Int32.Parse(arrFontColor[0]),
					Int32.Parse(arrFontColor[1]),
					Int32.Parse(arrFontColor[2]));
			}
			catch (Exception)
			{
				return Color.FromArgb(0, 0, 0);
			}
		}

		//-----------------------------------------------------
		// defSFPLabelColor method  
		//-----------------------------------------------------
		private Color defSFPLabelColor()
		{
			// Same format as the font color; any other count or any failure gives white.
			try
			{
				RegistryKey hk, hkk;
				string sLabel;

				hk = Registry.CurrentUser;
				hkk = hk.OpenSubKey(@"Software\Actify\InstallApps\SpinFire Reader\General Options");

				sLabel = (string)(hkk.GetValue("Markup Label Color"));
				hkk.Close();
				string[] arrLabel = sLabel.Split(' ');
				if (arrLabel.Length != 3)
					return Color.FromArgb(255, 255, 255);

				return Color.FromArgb(Int32.Parse(arrLabel[0]),
					Int32.Parse(arrLabel[1]),
					Int32.Parse(arrLabel[2]));
			}
			catch (Exception)
			{
				return Color.FromArgb(255, 255, 255);
			}
		}

		private void MarkupSettings_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// A close during a running job is cancelled. Otherwise the form unsubscribes from both
			// event sources and saves its bounds, which the constructor reads back as the start
			// location next time.
			if (calcInvoke == null)
			{
				LogEvents.Unadvise(this);
				UpdateCreateProgressEvents.Unadvise(this);

				SettingsProfileProcessor.StoreProfile(this.Bounds);
			}
			else 
			{
				e.Cancel = true;
			}
		}

		//-----------------------------------------------------
		// GetMarkupSetting method  
		//-----------------------------------------------------
		private MarkupSetting GetMarkupSetting(Actify.XView3D.XView xView, Actify.XView3D.sf_node originalNode)
		{
			// Each call also asks the scene to create a new note with empty text. The note is
			// inserted only later, and only if the worker marks the setting as processed.
			MarkupSetting	currSetting = new MarkupSetting();

			currSetting.originalNode = originalNode;

			// select parts
			if (rbtnAllPart.Checked == true)
			{
				// With none of the three buttons checked, selectParts keeps its default value and
				// no branch in applyProcessing matches it.
				currSetting.selectParts = SelectParts.typeAllParts;
			}
			else if (rbtnAllSub.Checked == true)
			{
				currSetting.selectParts = SelectParts.typeAllSubassemblies;
			}
			else if (rbtnSingle.Checked == true)
			{
				currSetting.selectParts = SelectParts.typeSinglePartSubassembly;
			}

			// specify content
			if (rbtnName.Checked == true)
			{
				currSetting.specifyContent = SpecifyContent.typeName;
			}
			else if (rbtnNumber.Checked == true)
			{
				currSetting.specifyContent = SpecifyContent.typeNumber;
			}

			// store default parameters to each markup
			currSetting.markupFont = currFont;
			currSetting.markupFontColor = currFontColor;
			currSetting.markupBKColor = currBKColor;

			// create unimit template
			currSetting.mgNote = (Actify.mg.SF_MarkupNote)xView.SceneCreateMarkup("Note");
			// isProcessing starts false, so an item the worker fails on or never reaches is
			// reported as unprocessed.
			currSetting.mgNote.SetText("");

			// the mark of processing
			currSetting.isProcessing = false;

			return currSetting;
		}

		//-----------------------------------------------------
		// btnAccept_Click method  
		// Create markup based on the selected parts
		//-----------------------------------------------------
		private void btnAccept_Click(object sender, System.EventArgs e)
		{
			applyProcessing();
		}

		//-----------------------------------------------------
		// applyProcessing method  
		// Creating all markup (in separate thread, 
		// if not already exists)
		//-----------------------------------------------------
		private void applyProcessing()
		{
			// Ignored while a run is already in progress.
			if (calcInvoke != null)
				return;

			ArrayList				listMarkupNodes = new ArrayList();
			ArrayList				hiddenMarkupList = new ArrayList();
			ArrayList				errorMarkupList = new ArrayList();

			// This setting has no node; it only carries the mode that picks how the node list is
			// built.
			MarkupSetting			currSetting = GetMarkupSetting(xView, null);
			switch (currSetting.selectParts)
			{
			case SelectParts.typeAllParts:
			case SelectParts.typeAllSubassemblies:
				// Both whole-tree modes walk the children of the first root node; the root itself
				// is never labelled.
				ReqursiveParseAllTree_PrepareList((ThreeStateTreeNode)assemblyTreeView.Nodes[0], currSetting, ref listMarkupNodes);
				break;

			case SelectParts.typeSinglePartSubassembly:
				ParseSelectedNodes_PrepareList(currSetting, ref listMarkupNodes, ref hiddenMarkupList, ref errorMarkupList);
				break;
			}

			// if no errors
			if (errorMarkupList.Count == 0 && hiddenMarkupList.Count == 0)
			{
				// start converting
				CreateMarkups(listMarkupNodes);
			}
			else 
			{
				ShowErrorMessageBox(hiddenMarkupList, errorMarkupList);
			}
		}

		//-----------------------------------------------------
		// ShowErrorMessageBox method  
		//-----------------------------------------------------
		private void ShowErrorMessageBox(ArrayList hiddenMarkupList, ArrayList errorMarkupList)
		{
			string				caption = "Markup Creation Error";
			string				bodyMessage = null;

			// Lists hidden nodes first and untyped nodes second, separated by a blank line.
			if (hiddenMarkupList.Count > 0)
			{
				bodyMessage = "One or more hidden part or subassembly was selected. "
					+ "To create part ID markup for a hidden part or subassembly, it must be visible."
					+ "The hidden parts are the following:";
				foreach (MarkupSetting currSetting in hiddenMarkupList)
				{
					bodyMessage += "\r\n\t" + currSetting.originalNode.Name;
				}
			}
			if (errorMarkupList.Count > 0)
			{
				if (bodyMessage != null)
					bodyMessage += "\r\n\r\n";
				bodyMessage += "One or more node type could not be detected:";
				foreach (MarkupSetting currSetting in errorMarkupList)
				{
					bodyMessage += "\r\n\t" + currSetting.originalNode.Name;
				}
			}
			// Apply stays available so the user can correct the selection and try again.
			btnAccept.Enabled = true;

			// The text reaches the user only through log subscribers; this form is one of them,
			// and NextEventLog shows it in a message box.
			if (LogEvents.haveSigners() == true)
			{
				LogEvents.GenerateEvent(pluginEventType.error, bodyMessage, caption);
			}
		}

		//-----------------------------------------------------
		// ReqursiveParseAllTree_PrepareList method  
		//-----------------------------------------------------
		private void ReqursiveParseAllTree_PrepareList(
			ThreeStateTreeNode	parentNode, 
			MarkupSetting		currSetting, 
			ref ArrayList		markupList)
		{
			// Depth-first pre-order walk. A node of the wanted type is listed only when it is
			// fully visible (SF_VS_All); a hidden one is skipped without a report, and its
			// children are still visited.
			for (ThreeStateTreeNode childNode = (ThreeStateTreeNode)parentNode.FirstNode; 
				childNode != null; 
				childNode = (ThreeStateTreeNode)childNode.NextNode)
			{
				ItemInfo		itemData = (ItemInfo)childNode.Tag;
				// if node has appropriate nodeType then get information for creating markup
				if ((currSetting.selectParts == SelectParts.typeAllParts && itemData.originalNode.NodeType == Actify.XView3D.SF_NodeType.SF_NT_Part)
					|| (currSetting.selectParts == SelectParts.typeAllSubassemblies && itemData.originalNode.NodeType == Actify.XView3D.SF_NodeType.SF_NT_Node))
				{
					MarkupSetting	newSetting = GetMarkupSetting(xView, itemData.originalNode);
					Actify.XView3D.SF_VisibilityStatus	nodeVisibility = itemData.originalNode.GetVisibilityStatus();
					if (nodeVisibility == Actify.XView3D.SF_VisibilityStatus.SF_VS_All)
						markupList.Add(newSetting);
				}
				ReqursiveParseAllTree_PrepareList(childNode, currSetting, ref markupList);
			}
		}

		//-----------------------------------------------------
		// ParseSelectedNodes_PrepareList method  
		//-----------------------------------------------------
		private void ParseSelectedNodes_PrepareList(
			MarkupSetting		currSetting, 
			ref ArrayList		markupList, 
			ref ArrayList		hiddenMarkupList, 
			ref ArrayList		errorMarkupList)
		{
			// SelectedNodes can hold null, so each entry is checked before use.
			foreach (TreeNode node in assemblyTreeView.SelectedNodes)
			{
				// A click on the tree's blank area selects null, which labels nothing.
				if (node == null)
					continue;
				ItemInfo	itemData = (ItemInfo)node.Tag;

				// Nodes and parts are split by visibility; any other node type goes to the error
				// list. A tree node with no data is not listed but reported at once through a log
				// event.
				if (itemData != null && itemData.originalNode != null)
				{
					MarkupSetting		newSetting = GetMarkupSetting(xView, itemData.originalNode);
					if (itemData.originalNode.NodeType == Actify.XView3D.SF_NodeType.SF_NT_Node
						|| itemData.originalNode.NodeType == Actify.XView3D.SF_NodeType.SF_NT_Part)
					{
						Actify.XView3D.SF_VisibilityStatus	nodeVisibility = itemData.originalNode.GetVisibilityStatus();
						if (nodeVisibility == Actify.XView3D.SF_VisibilityStatus.SF_VS_All)
							markupList.Add(newSetting);
						else
							hiddenMarkupList.Add(newSetting);
					}
					else
					{
						errorMarkupList.Add(newSetting);
					}
				}
				else
				{
					string bodyMessage	= node.Text + "\r\nNode type could not be detected";
					string caption		= "Markup can not be created";
					if (LogEvents.haveSigners() == true)
					{
						LogEvents.GenerateEvent(pluginEventType.error, bodyMessage, caption);
					}
				}
			}
		}

		//-----------------------------------------------------
		// CreateMarkups method  
		//-----------------------------------------------------
		private void CreateMarkups(ArrayList listMarkupNodes)
		{
			// An empty list starts nothing, so the form stays enabled and calcInvoke stays null.
			if (listMarkupNodes == null || listMarkupNodes.Count == 0)
				return;

			// init and disable the form so we can't break processing
			groupBox1.Enabled = false;
			groupBox2.Enabled = false;
			groupBox3.Enabled = false;
			btnAccept.Enabled = false;
			btnCancel.Enabled = false;
			btnBreakProcess.Enabled = true;
			label2.Text = "Preparing... please be patient...";

			// logic initiated in separate thread
			calcInvoke = new CalculationDelegate(CalculateMarkupsBody);
			// BeginInvoke runs CalculateMarkupsBody on a thread-pool thread and calls
			// CalculateMarkupsCallback when it returns. calcInvoke must be set before this call,
			// because the callback uses it for EndInvoke.
			calcInvoke.BeginInvoke(ref listMarkupNodes, new AsyncCallback(CalculateMarkupsCallback), null);
		}

		//-----------------------------------------------------
		// CalculateMarkupsBody method  
		// Creating all markups
		//-----------------------------------------------------
		[STAThread]
		private void CalculateMarkupsBody(ref ArrayList listMarkupNodes)
		{
			// init progress
			int					optimisticCount = 0;
			// Clears a stop request left over from an earlier run on the shared MarkupCreator
			// flag.
			MarkupCreator.isNeedBreak = false;
			UpdateCreateProgressEvents.GenerateUpdateEvent(0, listMarkupNodes.Count, optimisticCount,  
				String.Format("Creating Markup {0} of {1}", optimisticCount,  listMarkupNodes.Count));

			// The stop flag is checked before each item, so a stop ends the run after the current
			// item.
			for (int ix = 0; ix < listMarkupNodes.Count; ix++)
			{
				// if break process need to stop
				if (isNeedBreakCreateProcess == true)
					break;

				// forming markups
				try 
				{
					MarkupSetting	markupSetting = (MarkupSetting)listMarkupNodes[ix];
					// The 1-based position in the run is passed in; for example, the third item
					// gets 3.
					markupSetting.isProcessing = MarkupCreator.FormingMarkup(markupSetting, optimisticCount + 1);
					// The cast yields a copy when MarkupSetting is a value type, so the item is
					// written back to keep isProcessing in the list.
					listMarkupNodes[ix] = markupSetting;
				} 
				catch (Exception) {}

				// Failed items count too, so after the third attempt the label reads "Creating
				// Markup 3 of 10" for ten items.
				UpdateCreateProgressEvents.GenerateUpdateEvent(0, listMarkupNodes.Count, ++optimisticCount,  
					String.Format("Creating Markup {0} of {1}", optimisticCount,  listMarkupNodes.Count));
			}

			System.Threading.Thread.Sleep(1000);
		}

		//-----------------------------------------------------
		// CalculateMarkupsCallback method  
		// Result processing of processing all markup 
		//-----------------------------------------------------
		[STAThread]
		private void CalculateMarkupsCallback(IAsyncResult ar)
		{
			ArrayList retArray	= null;
			// EndInvoke copies the final ref argument into retArray. The worker never reassigns
			// it, so this is the list that CreateMarkups passed in.
			calcInvoke.EndInvoke(ref retArray, ar);

			EngineCallbackProcessingHandler engUpdCallbackProcHandler = new EngineCallbackProcessingHandler(this.EngineCallbackProcessing);
			object[] invokeParams = new object[1]
				{
					retArray
				};
			// Scene insertion and control updates must run on the UI thread, and this callback
			// runs on the worker's thread.
			this.Invoke(engUpdCallbackProcHandler, invokeParams);
		}

		/*
		 * Additional behaviour for processing results
		 */
		public void EngineCallbackProcessing(ArrayList listMarkupNodes)
		{
			try {

				ArrayList	errorMarkupList = new ArrayList();

				// insert markups to assembly
				foreach (MarkupSetting curentMarkup in listMarkupNodes)
				{
					if (isNeedBreakCreateProcess == true)
						break;

					if (curentMarkup.mgNote != null && curentMarkup.isProcessing == true)
						xView.SceneInsertMarkup(curentMarkup.mgNote);
					else
						errorMarkupList.Add(curentMarkup);
				}

				// refresh graphics
				xView.Refresh();

				// show list of undone markup
				string			bodyMessage = null;
				if (errorMarkupList.Count > 0 && LogEvents.haveSigners() == true)
				{
					bodyMessage = "Following part or subassembly was unprocessed:";
					foreach (MarkupSetting currSetting in errorMarkupList)
					{
						bodyMessage += "\r\n\t" + currSetting.originalNode.Name;
					}
               
					string			caption = String.Format("Markup Creation Error ({0})", errorMarkupList.Count);
					LogEvents.GenerateEvent(pluginEventType.error, bodyMessage, caption);
				}
			} 
			catch (Exception) {}
			finally
			{
				// Runs even after an exception, so that a failed run still leaves the form usable
				// and closable.
				isNeedBreakCreateProcess = false;
				MarkupCreator.isNeedBreak = false;
				// Clearing calcInvoke allows Apply and closing again, also after a failed
				// insertion. It must come after the insertion loop.
				calcInvoke = null;

				// enable form again
				groupBox1.Enabled = true;
				groupBox2.Enabled = true;
				groupBox3.Enabled = true;
				// Apply stays disabled until the user changes a setting again.
				btnAccept.Enabled = false;
				btnCancel.Enabled = true;
				btnBreakProcess.Enabled = false;
				label2.Text = "Ready to process";
				progressBar1.Value = 0;
			}
		}

		//-----------------------------------------------------
		// NextEventLog method  
		// LogEevnts event
		//-----------------------------------------------------
		public void NextEventLog (pluginEventType eventType, string eventBody, string extInfo)
		{
			// Called from whatever thread raised the log event; Invoke runs the display on the UI
			// thread and blocks until it is closed. Any failure of the marshalled call is
			// swallowed.
			try {
				EngineLogEventHandler	engLogProcHandler = new EngineLogEventHandler(this.NextEventLogProcessing);
				object[] invokeParams = new object[3]
				{
					eventType, eventBody, extInfo
				};
				this.Invoke(engLogProcHandler, invokeParams);

			} catch (Exception) {}
		}

		//-----------------------------------------------------
		// NextEventLogProcessing methods  
		// Processing the log message
		//-----------------------------------------------------
		private void NextEventLogProcessing(pluginEventType eventType, string eventBody, string extInfo)
		{
			// Every log event is shown as an error box, whatever its eventType.
			System.Windows.Forms.MessageBox.Show(this, eventBody, extInfo,
				System.Windows.Forms.MessageBoxButtons.OK, 
				System.Windows.Forms.MessageBoxIcon.Error, 
				System.Windows.Forms.MessageBoxDefaultButton.Button1,
				(System.Windows.Forms.MessageBoxOptions)0);
		}


		//-----------------------------------------------------
		// IUpdateEvents.UpdateCreateMarkupProgress method  
		// Update markup progress exexution events for progress bar
		//-----------------------------------------------------
		public void UpdateCreateMarkupProgress (int minPos, int maxPos, int currPos, string labelText)
		{
			// Marshals progress updates onto the UI thread, as NextEventLog does for log events.
			try {
				EngineUpdateCreateMarkupProgressEventHandler	engUpdProgressProcHandler = 
					new EngineUpdateCreateMarkupProgressEventHandler(this.UpdateCreateMarkupProgressProcessing);
				object[] invokeParams = new object[4]
				{
					minPos, maxPos, currPos, labelText
				};
				this.Invoke(engUpdProgressProcHandler, invokeParams);

			} catch (Exception) {}
		}

		//-----------------------------------------------------
		// UpdateCreateMarkupProgressProcessing methods  
		// Processing the progress update
		//-----------------------------------------------------
		private void UpdateCreateMarkupProgressProcessing(int minPos, int maxPos, int currPos, string labelText)
		{
			// Minimum and Maximum are set before Value, so the value lands in the new range; for
			// example, (0, 10, 3) shows 3 of 10.
			progressBar1.Minimum = minPos;
			progressBar1.Maximum = maxPos;
			progressBar1.Value = currPos;
			label2.Text = labelText;
		}

		//-----------------------------------------------------
		// Process click by tree (for more simple usage)
		//-----------------------------------------------------
		private void assemblyTreeView_Click(object sender, System.EventArgs e)
		{
			// Any click on the tree enables Apply again, since the selection may have changed.
			btnAccept.Enabled = true;
		}


		//-----------------------------------------------------
		// Event checkbox in tree view
		//-----------------------------------------------------
		private void assemblyTreeView_BeforeCheck(object sender, TreeViewCancelEventArgs e)
		{
			// Check marks change only from code (Action Unknown); mouse or keyboard changes are
			// cancelled.
			if (e.Action != TreeViewAction.Unknown)
			{
				e.Cancel = true;
			}
		}



		//-----------------------------------------------------
		// For breaking process of execution markup creation 
		//-----------------------------------------------------
		private void btnBreakProcess_Click(object sender, System.EventArgs e)
		{
			// Sets both flags: this form's flag stops the item loop, and MarkupCreator's shared
			// flag is set as well for that code.
			isNeedBreakCreateProcess = true;
			MarkupCreator.isNeedBreak = true;
		}




		//-----------------------------------------------------
		// Auto-generated stuff
		//-----------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the controls belong to the form's
			// Controls collection.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private System.ComponentModel.IContainer components;
		private AutomaticPartsID.ThreeStateTreeView assemblyTreeView;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ToolBar contextToolbar;
		private System.Windows.Forms.RadioButton rbtnSingle;
		private System.Windows.Forms.RadioButton rbtnAllSub;
		private System.Windows.Forms.RadioButton rbtnAllPart;
		private System.Windows.Forms.RadioButton rbtnNumber;
		private System.Windows.Forms.RadioButton rbtnName;
		private System.Windows.Forms.Button btnColor;
		private System.Windows.Forms.Button btnFont;
		private System.Windows.Forms.Button btnAccept;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label stSampleText;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnBreakProcess;
		private System.Windows.Forms.ProgressBar progressBar1;

		/// <summary>
		/// Designer layout. The tree starts hidden, and All parts and Name start checked, which is
		/// the state the constructor's size math expects. Cancel serves as the form's cancel button
		/// and Apply as its accept button.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkupSettings));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rbtnSingle = new System.Windows.Forms.RadioButton();
			this.rbtnAllSub = new System.Windows.Forms.RadioButton();
			this.rbtnAllPart = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.rbtnNumber = new System.Windows.Forms.RadioButton();
			this.rbtnName = new System.Windows.Forms.RadioButton();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.btnReset = new System.Windows.Forms.Button();
			this.stSampleText = new System.Windows.Forms.Label();
			this.btnColor = new System.Windows.Forms.Button();
			this.btnFont = new System.Windows.Forms.Button();
			this.contextToolbar = new System.Windows.Forms.ToolBar();
			this.btnAccept = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnBreakProcess = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.assemblyTreeView = new AutomaticPartsID.ThreeStateTreeView();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rbtnSingle);
			this.groupBox1.Controls.Add(this.rbtnAllSub);
			this.groupBox1.Controls.Add(this.rbtnAllPart);
			this.groupBox1.Location = new System.Drawing.Point(7, 36);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox1.Size = new System.Drawing.Size(271, 111);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Select Parts";
			// 
			// rbtnSingle
			// 
			this.rbtnSingle.AutoSize = true;
			this.rbtnSingle.Location = new System.Drawing.Point(21, 74);
			this.rbtnSingle.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.rbtnSingle.Name = "rbtnSingle";
			this.rbtnSingle.Size = new System.Drawing.Size(231, 21);
			this.rbtnSingle.TabIndex = 2;
			this.rbtnSingle.Text = "Select Part(s)/Subassembly(ies)";
			this.rbtnSingle.UseVisualStyleBackColor = true;
			this.rbtnSingle.CheckedChanged += new System.EventHandler(this.rbtnSingle_CheckedChanged);
			// 
			// rbtnAllSub
			// 
			this.rbtnAllSub.AutoSize = true;
			this.rbtnAllSub.Location = new System.Drawing.Point(21, 49);
			this.rbtnAllSub.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.rbtnAllSub.Name = "rbtnAllSub";
			this.rbtnAllSub.Size = new System.Drawing.Size(143, 21);
			this.rbtnAllSub.TabIndex = 1;
			this.rbtnAllSub.Text = "All Subassemblies";
			this.rbtnAllSub.UseVisualStyleBackColor = true;
			this.rbtnAllSub.CheckedChanged += new System.EventHandler(this.rbtnAllSub_CheckedChanged);
			// 
			// rbtnAllPart
			// 
			this.rbtnAllPart.AutoSize = true;
			this.rbtnAllPart.Checked = true;
			this.rbtnAllPart.Location = new System.Drawing.Point(21, 25);
			this.rbtnAllPart.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.rbtnAllPart.Name = "rbtnAllPart";
			this.rbtnAllPart.Size = new System.Drawing.Size(80, 21);
			this.rbtnAllPart.TabIndex = 0;
			this.rbtnAllPart.TabStop = true;
			this.rbtnAllPart.Text = "All parts";
			this.rbtnAllPart.UseVisualStyleBackColor = true;
			this.rbtnAllPart.CheckedChanged += new System.EventHandler(this.rbtnAllPart_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.rbtnNumber);
			this.groupBox2.Controls.Add(this.rbtnName);
			this.groupBox2.Location = new System.Drawing.Point(7, 151);
			this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox2.Size = new System.Drawing.Size(271, 63);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Specify Content";
			// 
			// rbtnNumber
			// 
			this.rbtnNumber.AutoSize = true;
			this.rbtnNumber.Location = new System.Drawing.Point(147, 26);
			this.rbtnNumber.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.rbtnNumber.Name = "rbtnNumber";
			this.rbtnNumber.Size = new System.Drawing.Size(79, 21);
			this.rbtnNumber.TabIndex = 1;
			this.rbtnNumber.Text = "Number";
			this.rbtnNumber.UseVisualStyleBackColor = true;
			this.rbtnNumber.CheckedChanged += new System.EventHandler(this.rbtnNumber_CheckedChanged);
			// 
			// rbtnName
			// 
			this.rbtnName.AutoSize = true;
			this.rbtnName.Checked = true;
			this.rbtnName.Location = new System.Drawing.Point(29, 26);
			this.rbtnName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.rbtnName.Name = "rbtnName";
			this.rbtnName.Size = new System.Drawing.Size(66, 21);
			this.rbtnName.TabIndex = 0;
			this.rbtnName.TabStop = true;
			this.rbtnName.Text = "Name";
			this.rbtnName.UseVisualStyleBackColor = true;
			this.rbtnName.CheckedChanged += new System.EventHandler(this.rbtnName_CheckedChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.btnReset);
			this.groupBox3.Controls.Add(this.stSampleText);
			this.groupBox3.Controls.Add(this.btnColor);
			this.groupBox3.Controls.Add(this.btnFont);
			this.groupBox3.Location = new System.Drawing.Point(7, 219);
			this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox3.Size = new System.Drawing.Size(271, 150);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Appearance";
			// 
			// btnReset
			// 
			this.btnReset.Location = new System.Drawing.Point(9, 110);
			this.btnReset.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(245, 32);
			this.btnReset.TabIndex = 3;
			this.btnReset.Text = "Reset to defaults";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// stSampleText
			// 
			this.stSampleText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.stSampleText.Location = new System.Drawing.Point(9, 57);
			this.stSampleText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.stSampleText.Name = "stSampleText";
			this.stSampleText.Size = new System.Drawing.Size(245, 49);
			this.stSampleText.TabIndex = 8;
			this.stSampleText.Text = "Sample Text";
			this.stSampleText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnColor
			// 
			this.btnColor.Location = new System.Drawing.Point(135, 21);
			this.btnColor.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.btnColor.Name = "btnColor";
			this.btnColor.Size = new System.Drawing.Size(120, 32);
			this.btnColor.TabIndex = 1;
			this.btnColor.Text = "Color...";
			this.btnColor.UseVisualStyleBackColor = true;
			this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
			// 
			// btnFont
			// 
			this.btnFont.Location = new System.Drawing.Point(9, 21);
			this.btnFont.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.btnFont.Name = "btnFont";
			this.btnFont.Size = new System.Drawing.Size(120, 32);
			this.btnFont.TabIndex = 0;
			this.btnFont.Text = "Font...";
			this.btnFont.UseVisualStyleBackColor = true;
			this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
			// 
			// contextToolbar
			// 
			this.contextToolbar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.contextToolbar.AutoSize = false;
			this.contextToolbar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.contextToolbar.Dock = System.Windows.Forms.DockStyle.None;
			this.contextToolbar.DropDownArrows = true;
			this.contextToolbar.Location = new System.Drawing.Point(215, -2);
			this.contextToolbar.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.contextToolbar.Name = "contextToolbar";
			this.contextToolbar.ShowToolTips = true;
			this.contextToolbar.Size = new System.Drawing.Size(65, 41);
			this.contextToolbar.TabIndex = 0;
			this.contextToolbar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			// 
			// btnAccept
			// 
			this.btnAccept.Location = new System.Drawing.Point(71, 505);
			this.btnAccept.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.Size = new System.Drawing.Size(100, 32);
			this.btnAccept.TabIndex = 3;
			this.btnAccept.Text = "Apply";
			this.btnAccept.UseVisualStyleBackColor = true;
			this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(173, 505);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 32);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// groupBox5
			// 
			this.groupBox5.AccessibleName = "";
			this.groupBox5.Controls.Add(this.label2);
			this.groupBox5.Controls.Add(this.btnBreakProcess);
			this.groupBox5.Controls.Add(this.progressBar1);
			this.groupBox5.Location = new System.Drawing.Point(7, 375);
			this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox5.Size = new System.Drawing.Size(271, 123);
			this.groupBox5.TabIndex = 7;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Progress";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(9, 28);
			this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(119, 17);
			this.label2.TabIndex = 3;
			this.label2.Text = "Ready to process";
			// 
			// btnBreakProcess
			// 
			this.btnBreakProcess.Enabled = false;
			this.btnBreakProcess.Location = new System.Drawing.Point(79, 80);
			this.btnBreakProcess.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.btnBreakProcess.Name = "btnBreakProcess";
			this.btnBreakProcess.Size = new System.Drawing.Size(105, 30);
			this.btnBreakProcess.TabIndex = 1;
			this.btnBreakProcess.Text = "Stop";
			this.btnBreakProcess.UseVisualStyleBackColor = true;
			this.btnBreakProcess.Click += new System.EventHandler(this.btnBreakProcess_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(9, 54);
			this.progressBar1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(245, 17);
			this.progressBar1.TabIndex = 0;
			// 
			// assemblyTreeView
			// 
			this.assemblyTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.assemblyTreeView.HideSelection = false;
			this.assemblyTreeView.Location = new System.Drawing.Point(284, 0);
			this.assemblyTreeView.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.assemblyTreeView.Name = "assemblyTreeView";
			this.assemblyTreeView.SelectedNodes = ((System.Collections.ArrayList)(resources.GetObject("assemblyTreeView.SelectedNodes")));
			this.assemblyTreeView.ShowNodeToolTips = true;
			this.assemblyTreeView.Size = new System.Drawing.Size(360, 539);
			this.assemblyTreeView.TabIndex = 5;
			this.assemblyTreeView.Visible = false;
			this.assemblyTreeView.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.assemblyTreeView_BeforeCheck);
			this.assemblyTreeView.Click += new System.EventHandler(this.assemblyTreeView_Click);
			// 
			// MarkupSettings
			// 
			this.AcceptButton = this.btnAccept;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.AutoSize = true;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(645, 540);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.assemblyTreeView);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.btnAccept);
			this.Controls.Add(this.contextToolbar);
			this.Controls.Add(this.groupBox2);
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(2237, 1283);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(296, 493);
			this.Name = "MarkupSettings";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Automatic Part ID Markup";
			this.Shown += new System.EventHandler(this.MarkupSettings_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MarkupSettings_FormClosing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
