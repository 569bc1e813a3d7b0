/*
 * Builds a fixed-size About box entirely in code: a label with the product name and the version of
 * the assembly that holds this class, and one OK button that closes it.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace AutomaticPartsID
{
	//////////////////////////////////////////////////////////////////////////////
	// About box: the add-in's name and version
	//////////////////////////////////////////////////////////////////////////////
	public class AboutDlg : System.Windows.Forms.Form
	{
		public AboutDlg()
		{
			Label lblName = new Label();
			lblName.Name = "lblName";
			lblName.AutoSize = true;
			lblName.Location = new Point(12, 15);
			lblName.Text = "Automatic Part ID\r\nVersion " + Assembly.GetExecutingAssembly().GetName().Version;

			Button btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(100, 70);
			btnOK.Text = "OK";

			// Setting the same button as both accept and cancel means Enter and Escape each close
			// the box with DialogResult.OK.
			AcceptButton = btnOK;
			CancelButton = btnOK;
			ClientSize = new Size(275, 105);
			Controls.Add(lblName);
			Controls.Add(btnOK);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "About Automatic Part ID";
		}
	}
}
