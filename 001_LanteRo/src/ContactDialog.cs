/*
 * Builds a small fixed dialog in code whose three buttons each store one AppConstants code in
 * ResultCode and then close the form. Callers set Caption, MatchCount and AllowSelect, show the
 * dialog, and read ResultCode afterwards; all three properties are write-only.
 */
using System;
using System.Windows.Forms;

namespace LanteRo
{
	/// <summary>
	/// Asks the user what to do with several matching contacts: select the match (only when AllowSelect),
	/// create a new contact, or cancel. ResultCode takes the AppConstants codes.
	/// </summary>
	public class ContactDialog : Form
	{
		private Label messageLabel;
		private Button selectButton;
		private Button newButton;
		private Button cancelButton;

		/// <summary>
		/// Starts as Cancel, so closing the window without pressing a button, for example from the
		/// title bar, still reports Cancel.
		/// </summary>
		public int ResultCode = (int)AppConstants.Cancel;

		public ContactDialog()
		{
			messageLabel = new Label();
			selectButton = new Button();
			newButton = new Button();
			cancelButton = new Button();
			messageLabel.SetBounds(8, 8, 280, 32);
			selectButton.SetBounds(8, 48, 88, 24);
			selectButton.Text = "&Select";
			// Select stays disabled until AllowSelect is set to true, so by default only New or
			// Cancel can be chosen.
			selectButton.Enabled = false;
			selectButton.Click += new EventHandler(SelectButton_Click);
			newButton.SetBounds(104, 48, 88, 24);
			newButton.Text = "&New";
			newButton.Click += new EventHandler(NewButton_Click);
			cancelButton.SetBounds(200, 48, 88, 24);
			cancelButton.Text = "&Cancel";
			cancelButton.Click += new EventHandler(CancelButton_Click);
			this.ClientSize = new System.Drawing.Size(296, 80);
			this.Controls.AddRange(new Control[] { messageLabel, selectButton, newButton, cancelButton });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.TopMost = true;
		}

		public string Caption
		{
			set { this.Text = value; }
		}

		public int MatchCount
		{
			// A value of 3 shows the text "3 matching contacts".
			set { messageLabel.Text = value.ToString() + " matching contacts"; }
		}

		public bool AllowSelect
		{
			set { selectButton.Enabled = value; }
		}

		private void SelectButton_Click(object sender, EventArgs e)
		{
			ResultCode = (int)AppConstants.AddContact;
			Close();
		}

		private void NewButton_Click(object sender, EventArgs e)
		{
			ResultCode = (int)AppConstants.NewContact;
			Close();
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			ResultCode = (int)AppConstants.Cancel;
			Close();
		}
	}
}
