using System;
using System.Drawing;
using System.Windows.Forms;

namespace AutomaticPartsID
{
	//////////////////////////////////////////////////////////////////////////////
	// Menu item drawn by itself, with its icon beside its text
	//////////////////////////////////////////////////////////////////////////////
	public class IconMenuItem : System.Windows.Forms.MenuItem
	{
		private Icon				icon;

		public IconMenuItem(string text, Icon icon, EventHandler onClick)
			: base(text, onClick)
		{
			this.icon = icon;
			OwnerDraw = true;
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			Size textSize = TextRenderer.MeasureText(Text, SystemInformation.MenuFont);
			e.ItemWidth = icon.Width + textSize.Width + 8;
			e.ItemHeight = Math.Max(icon.Height, textSize.Height) + 4;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// DrawBackground and ForeColor follow the item's state, so a selected item is
			// highlighted.
			e.DrawBackground();
			e.Graphics.DrawIcon(icon, e.Bounds.Left + 2, e.Bounds.Top + 2);
			TextRenderer.DrawText(e.Graphics, Text, SystemInformation.MenuFont,
				new Point(e.Bounds.Left + icon.Width + 6, e.Bounds.Top + 2), e.ForeColor);
		}
	}
}
