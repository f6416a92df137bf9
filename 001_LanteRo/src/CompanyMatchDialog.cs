/*
 * Builds a fixed-border, always-on-top, screen-centred form in code, with absolute pixel
 * positions, two radio choices and a hidden remember option. Callers fill it through HeaderText,
 * SetMessages, SetCompanyNames and SetSelection, show it, and read GetSelectedIndex and
 * GetRememberChoice after it closes. The OK button only closes the form and sets no DialogResult,
 * so those getters are the only way to get the result.
 */
using System;
using System.Windows.Forms;

namespace LanteRo
{
	/// <summary>
	/// Lets the user say whether the contact's linked company is the one in the data (index 0) or not (index 1),
	/// and, in the options panel, whether to remember the choice.
	/// </summary>
	public class CompanyMatchDialog : Form
	{
		private Label headerLabel;
		private Label messageLabel;
		private RadioButton sameRadio;
		private RadioButton otherRadio;
		private CheckBox rememberCheckBox;
		private Button okButton;
		/// <summary>
		/// Public so callers can make it visible; it starts hidden, and while it is hidden the
		/// remember check box inside it cannot be seen or ticked.
		/// </summary>
		public Panel OptionsPanel;

		public CompanyMatchDialog()
		{
			headerLabel = new Label();
			messageLabel = new Label();
			sameRadio = new RadioButton();
			otherRadio = new RadioButton();
			rememberCheckBox = new CheckBox();
			okButton = new Button();
			OptionsPanel = new Panel();
			headerLabel.SetBounds(8, 8, 320, 20);
			messageLabel.SetBounds(8, 32, 320, 40);
			sameRadio.SetBounds(8, 76, 320, 20);
			sameRadio.Checked = true;
			otherRadio.SetBounds(8, 100, 320, 20);
			OptionsPanel.SetBounds(8, 124, 320, 24);
			OptionsPanel.Visible = false;
			rememberCheckBox.SetBounds(0, 0, 320, 20);
			rememberCheckBox.Text = "&Remember";
			OptionsPanel.Controls.Add(rememberCheckBox);
			okButton.SetBounds(128, 152, 80, 24);
			okButton.Text = "&OK";
			okButton.Click += new EventHandler(OkButton_Click);
			this.ClientSize = new System.Drawing.Size(336, 184);
			this.Controls.AddRange(new Control[] { headerLabel, messageLabel, sameRadio, otherRadio, OptionsPanel, okButton });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.TopMost = true;
		}

		public string HeaderText
		{
			set { headerLabel.Text = value; }
		}

		public void SetMessages(string[] messages)
		{
			messageLabel.Text = string.Join(Environment.NewLine, messages);
		}

		public void SetCompanyNames(string contactAccount, string companyName)
		{
			sameRadio.Text = contactAccount + " = " + companyName;
			otherRadio.Text = contactAccount + " <> " + companyName;
		}

		/// <summary>
		/// Any index other than 1, including negatives, selects the first choice, and exactly one
		/// radio button ends up checked.
		/// </summary>
		public void SetSelection(int index)
		{
			otherRadio.Checked = index == 1;
			sameRadio.Checked = index != 1;
		}

		public bool GetRememberChoice()
		{
			return rememberCheckBox.Checked;
		}

		public int GetSelectedIndex()
		{
			// Returns 1 only when the second choice is checked and 0 otherwise, the same encoding
			// SetSelection accepts.
			return otherRadio.Checked ? 1 : 0;
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
