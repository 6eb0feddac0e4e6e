/*
 * Two small modal dialogs are built entirely in code, each at a fixed size and centred on its
 * parent. ElementsForm passes one line of elements in and out through DBString. FolderDialog only
 * reports the button that was pressed. The caller reads the result from ShowDialog and acts on it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ALRINO.Scheduler
{
	/// <summary>Edits an observation's orbital elements string.</summary>
	public class ElementsForm : Form
	{
		private TextBox txtElements = new TextBox();

		public ElementsForm()
		{
			Text = "Orbital Elements";
			ClientSize = new Size(520, 180);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = false;
			Label l = new Label();
			l.Text = "Orbital elements (one line, MPC format):";
			l.SetBounds(10, 10, 500, 18);
			txtElements.Multiline = true;
			txtElements.SetBounds(10, 32, 500, 100);
			txtElements.Font = new Font(FontFamily.GenericMonospace, 9f);
			Button ok = new Button();
			ok.Text = "OK";
			// A button's DialogResult closes the modal dialog with that value, so no click
			// handlers are needed.
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(344, 144, 80, 26);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(430, 144, 80, 26);
			Controls.AddRange(new Control[] { l, txtElements, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public string DBString
		{
			// The getter trims whitespace, so stray newlines typed into the multiline box are not
			// returned, while the setter shows the text exactly as given.
			get { return txtElements.Text.Trim(); }
			set { txtElements.Text = value; }
		}
	}

	/// <summary>
	/// Asks whether to set one folder for all the image sets below a node: Yes to choose it, No to
	/// clear it, Cancel to leave them.
	/// </summary>
	public class FolderDialog : Form
	{
		public FolderDialog()
		{
			Text = "ImageSet Folders";
			ClientSize = new Size(420, 110);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = false;
			Label l = new Label();
			l.Text = "Set the image folder of all ImageSets below this item?\r\n" +
				"Yes chooses a folder, No clears it (default folder), Cancel leaves them as they are.";
			l.SetBounds(10, 10, 400, 50);
			Button yes = new Button(), no = new Button(), cancel = new Button();
			yes.Text = "Yes";
			yes.DialogResult = DialogResult.Yes;
			yes.SetBounds(158, 72, 80, 26);
			no.Text = "No";
			no.DialogResult = DialogResult.No;
			no.SetBounds(244, 72, 80, 26);
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(330, 72, 80, 26);
			Controls.AddRange(new Control[] { l, yes, no, cancel });
			// Enter means Yes and Escape means Cancel; closing from the title bar also returns
			// Cancel, so it leaves the folders unchanged.
			AcceptButton = yes;
			CancelButton = cancel;
		}
	}
}
