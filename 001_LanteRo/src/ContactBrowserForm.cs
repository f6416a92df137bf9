/*
 * Shows a fixed set of 50 contact fields in a four-column grid: field name, the value from the
 * contact currently being browsed, the value already held in a ContactRecord, and a
 * LOCKED/UNLOCKED marker. On OK, the chosen values are written back into that record. Callers
 * construct the form with a ContactLookup, then call SetContext and SetLogger, then LoadData,
 * which builds the columns, applies the grid style and fills the rows from the first contact.
 * Previous and Next re-read the lookup and call ShowContact, which replaces only the contact-value
 * column. The radio buttons, the Lock check box and clicks on the Type column rewrite the markers.
 * On OK, SaveSelections copies each row's contact value or record value into the record according
 * to its marker. The outcome is left in DialogResultCode, Accepted and SelectedContact.
 */
using System;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;
using Act.Framework.Lookups;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.ComponentModel;

namespace LanteRo
{
    // Set constant values
    public class ContactBrowserForm : System.Windows.Forms.Form
    {
        private const int FirstOption = 1;
        private const int SecondOption = 2;
        private const int ThirdOption = 3;
        private const string AcceptText = "ACCEPT";
 

        // Component variables and windows forms 
        private struct TextRanges
        {
            /// <summary>
            /// Four ints in declaration order, the layout the by-reference SendMessage overload
            /// below marshals as its lParam.
            /// </summary>
            public int RangeStart;  // begin range
            public int RangeEnd;  // end range
            public int SymbolRangeStart; //begin range for symbol
            public int SymbolRangeEnd; //end range for symbol
        };

       [System.Runtime.InteropServices.DllImport("User32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

        
        private System.Windows.Forms.Label findLabel;
        private System.Windows.Forms.Button previousButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.GroupBox exportModeGroup;
        private System.Windows.Forms.RadioButton multiContactRadio;
        private System.Windows.Forms.RadioButton singleRadio;
        private System.Windows.Forms.CheckBox lockCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button hiddenButton;
        private System.Windows.Forms.Label firstNameLabel;
        private System.Windows.Forms.Label lastNameLabel;
        private System.Windows.Forms.TextBox firstNameBox;
        private System.Windows.Forms.TextBox lastNameBox;
        private System.Windows.Forms.TextBox positionBox;
        private DataGridTableStyle tableStyle;
        /// <summary>
        /// Holds the rows bound to ContactGrid, one per fieldNames row and in the same order, so
        /// row i always describes fieldIds[i] and fieldNames[i, *].
        /// </summary>
        private DataTable gridTable = new DataTable("DataGird");
        /// <summary>
        /// Replaced by FillGrid with a copy of gridTable taken right after the first fill.
        /// </summary>
        private DataTable originTable = new DataTable("OriginTable");
        private TextRanges ranges;
        public int TotalContacts; /* total no of Contacts in the Contact lookup*/
        public ContactRecord Record;
        private FileLogger logger;
        /// <summary>
        /// One-based position of the shown contact within ContactLookup.GetContacts(null), so the
        /// contact itself is at CurrentIndex - 1.
        /// </summary>
        public int CurrentIndex;
        /// <summary>
        /// Read by the caller after the form closes; Cancel, the Closed handler and OK in Lock mode
        /// all set 32, OK in Single mode sets 4, and OK in MultiContact mode or an empty lookup
        /// sets 2.
        /// </summary>
        public int DialogResultCode;
        /// <summary>
        /// Set only by OkButton_Click, so the Closed handler can tell an OK from any other way of
        /// closing.
        /// </summary>
        public bool Accepted;
        /// <summary>
        /// SaveSelections and the grid click toggle both compare against this value, so a row
        /// counts as locked only when its Type cell equals it exactly.
        /// </summary>
        public string SelectedMarker = string.Intern("LOCKED");
        /// <summary>
        /// Field names passed to GetFieldValue by ShowNames to fill the two read-only name boxes.
        /// </summary>
        public string FirstNameField = string.Intern("FirstName");
        public string LastNameField = string.Intern("SecondName");
        private ListViewItem currentItem;
        public TaskSettings Settings;
        public FieldDisplayNameCatalog DisplayNames;
        public ContactLookup ContactLookup;
        public Contact SelectedContact;
        public ActFramework Framework;
        public System.Windows.Forms.DataGrid ContactGrid;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Parallel to the rows of fieldNames: entry i is the record part index that FillGrid reads
        /// and SaveSelections writes for row i, so both arrays must keep the same length (50) and
        /// order.
        /// </summary>
        private int[] fieldIds = new int[] { 1, 2, 4, 6, 7, 8, 9, 10, 11, 13, 14, 15, 16, 18, 19, 20, 21, 22, 23, 24, 26, 34, 28, 114, 27, 115, 31, 116, 35, 39, 118, 138, 68, 140, 142, 141, 143, 85, 119, 120, 128, 129, 130, 131, 132, 133, 134, 135, 136, 137 };

        /// <summary>
        /// Each row pairs a grid label (column 0) with the framework field name passed to
        /// GetFieldDescriptor (column 1); Length counts all 100 strings, which is why loops use
        /// Length / 2 to get 50 rows.
        /// </summary>
        private string[,] fieldNames = new string[,] 
        { 
            {string.Intern("Title"),string.Intern("Title")},
            {string.Intern("Middle Name"),string.Intern("MiddleName")},
            {string.Intern("Preffered Name"),string.Intern("PreferredName")},
            {string.Intern("Initials"),string.Intern("Initials")},
            {string.Intern("Suffix"),string.Intern("Suffix")},
            {string.Intern("Nickname"),string.Intern("Nickname")},
            {string.Intern("Job Title"),string.Intern("Jobtitle")}, 
            {string.Intern("Account No"),string.Intern("Accountno")}, 
            {string.Intern("Account No 2"),string.Intern("Accountno2")}, 
            {string.Intern("Account User ID1"),string.Intern("Accountuserid1")}, 
            {string.Intern("Account User ID2"),string.Intern("Accountuserid2")}, 
            {string.Intern("Salutation Letter"),string.Intern("Salutationletter")}, 
            {string.Intern("Salutation Envelope"),string.Intern("SalutationEnvelope")}, 
            {string.Intern("Salutation Other"),string.Intern("SalutationOther")}, 
            {string.Intern("Company Name"),string.Intern("CompanyName")}, 
            {string.Intern("Group"),string.Intern("Group")}, 
            {string.Intern("Tax ID"),string.Intern("taxid")},
            {string.Intern("Act User"),string.Intern("Owner.Value")},
            {string.Intern("CreationDate"),string.Intern("CreationDate")}, 
            {string.Intern("EditDate"),string.Intern("EditDate")}, 
            {string.Intern("Extended Contact Type"),string.Intern("ExtendedContactType")}, 
            {string.Intern("Start Date"),string.Intern("StartDate")}, 
            {string.Intern("Stop Date"),string.Intern("EndDate")}, 
            {string.Intern("MultiCurrency"),string.Intern("Currency")}, 
            {string.Intern("Contact Form"),string.Intern("ContactForm")}, 
            {string.Intern("Hazard Level"),string.Intern("Hazard.Key")}, 
            {string.Intern("Orgkey"),string.Intern("Orgkey")},
            {string.Intern("Street1"),string.Intern("Street")}, 
            {string.Intern("Street2"),string.Intern("Street2")}, 
            {string.Intern("Street3"),string.Intern("StreetBuilding")}, 
            {string.Intern("Street4"),string.Intern("StreetFloor")}, 
            {string.Intern("City"),string.Intern("City")}, 
            {string.Intern("State"),string.Intern("State")}, 
            {string.Intern("Postcode"),string.Intern("ZIP")}, 
            {string.Intern("Country"),string.Intern("Country")}, 
            {string.Intern("Log No. of Sent Codes"),string.Intern("Dose1No")},
            {string.Intern("Unshipped Print Job Date"),string.Intern("Dose2No")},
            {string.Intern("Unshipped Print Job No"),string.Intern("Dose3No")},
            {string.Intern("Log Printing Task ID"),string.Intern("Dose1ShipDate")},
            {string.Intern("SlipConfirm"),string.Intern("Dose2ShipDate")},
            {string.Intern("Unshipped Addedit Date"),string.Intern("Dose3ShipDate")},
            {string.Intern("Log Confirm"),string.Intern("Dose1Wastage")},
            {string.Intern("Unshipped Addedit No"),string.Intern("Dose2Wastage")},
            {string.Intern("Addressing Discrepancy"),string.Intern("Dose3Wastage")},
            {string.Intern("Last Del Date"),string.Intern("Dose1Accepted")},
            {string.Intern("Last Del Detail"),string.Intern("Dose2Accepted")},
            {string.Intern("Addressing Rejected Task"),string.Intern("Dose3Accepted")},
            {string.Intern("Addressing Rejected Date"),string.Intern("Dose1Rejected")},
            {string.Intern("Addressing Rejected No"),string.Intern("Dose2Rejected")},
            {string.Intern("Dose3Rejected"),string.Intern("Morethan3Dose")}
        };

        // Constructor and procedures to initialize Contact Look up and other forms.
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref TextRanges lParam);


        [System.Runtime.InteropServices.DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int[] lParam);

       
        /// <summary>
        /// Any exception while building the form is swallowed, so a failed lookup leaves
        /// TotalContacts at its default of 0 and FillGrid then returns early.
        /// </summary>
        public ContactBrowserForm(ref ContactLookup contactLookup)
        {
            try
            {
                // Must run first because the later steps and every handler use the controls it
                // creates.
                InitializeComponent();
                // set Beginning range & end range
                ranges.RangeStart = 0;
                ranges.SymbolRangeStart = 0;
                ranges.SymbolRangeEnd = 0;
                ranges.RangeEnd = 0;
                
                // Starts from the cancel code so the form reports cancel unless OK changes it.
                DialogResultCode = Convert.ToInt32(AppConstants.Cancel); // Cancel Symbol 
                SelectedContact = null;
                ContactLookup = contactLookup;

                if (ContactLookup != null)
                {
                    // Passes a null argument to GetContacts and counts the result; the same call
                    // is repeated by every handler that needs a contact, so the count and indexes
                    // assume the lookup's contents do not change while the form is open.
                    TotalContacts = ContactLookup.GetContacts(null).Count;
                }
                else
                {
                    TotalContacts = 0;
                }

                // Starts on the first contact, matching FillGrid, which loads
                // GetContacts(null)[0].
                CurrentIndex = 1;
                Accepted = false;
                this.TopMost = true;
            }
            catch { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #region Public Procedures
        /// <summary>
        /// Must be called before LoadData: GetFieldValue needs Framework, and FillGrid reads Record
        /// and DisplayNames.
        /// </summary>
        public void SetContext(ref ActFramework framework, ref ContactRecord record, ref TaskSettings settings, ref FieldDisplayNameCatalog displayNames)
        {
            Framework = framework;
            Record = record;
            Settings = settings;
            DisplayNames = displayNames;
        }

        public void SetLogger(ref FileLogger fileLogger)
        {
            logger = fileLogger;
        }

        /// <summary>
        /// This method returns the value of contact instance.
        /// </summary>
        public string GetFieldValue(Contact contact, // contact object
            string fieldName) //fieldName.
        {
            try
            {
                // The descriptor is looked up by name on every call; an unknown name gives null
                // and so an empty cell instead of an error.
                MutableEntityFieldDescriptor descriptor = Framework.Contacts.GetFieldDescriptor(fieldName, true);
                if (descriptor == null)
                    return string.Empty;

                // A field with no value returns an empty string rather than calling ToString on
                // null.
                if (descriptor.GetValue(contact) == null)
                    return string.Empty;


                return descriptor.GetValue(contact).ToString();
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("method GetFieldValue() in LanteRo form,\nexception:" + ex.Message + "\nsource:");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// This method initialize the contactlookup form, updates the Contact table and sets the properties on the DataGrid.
        /// </summary>
        public void LoadData()
        {
            try
            {
                // Order matters: the columns must exist before the style maps them and before
                // FillGrid writes rows by column name. A second call throws when the column names
                // are added again; the exception is caught and logged.
                CreateColumns();
                ApplyGridStyle();
                FillGrid();
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("method LoadData() in LanteRo form,\nexception:" + ex.Message + "\nsource:");
                }
            }
        }

        /// <summary>
        /// This method updates the contact form row by row.
        /// </summary>
        public bool ShowContact(Contact contact)
        {
            try
            {
                DataRow row;
                DataTable previousTable = new DataTable();
                // Keeps a copy of the current rows so the label, record value and marker columns
                // can be carried over while the table is cleared.
                previousTable = gridTable.Copy();
                gridTable.Clear();
                int index;
                // Assumes gridTable already holds the 50 rows from FillGrid; with fewer rows,
                // indexing previousTable throws and the method logs the error and returns false.
                for (index = 0; index < fieldNames.Length / 2; index++)
                {
                    row = gridTable.NewRow();
                    row[string.Intern("FieldName")] = previousTable.Rows[index].ItemArray.GetValue(0).ToString();
                    // Only this column is reread from the new contact; for example, moving to the
                    // second contact replaces each Value Qualifier cell and keeps the user's edits
                    // in Apply Qualifier and the chosen markers.
                    row[string.Intern("ValueQual")] = GetFieldValue(contact, fieldNames[index, 1]);
                    row[string.Intern("ApplyQual")] = previousTable.Rows[index].ItemArray.GetValue(2).ToString();
                    row[string.Intern("Type")] = previousTable.Rows[index].ItemArray.GetValue(3).ToString();
                    gridTable.Rows.Add(row);
                }
                // Commits the rebuilt rows so the table holds no pending changes before it is
                // rebound.
                gridTable.AcceptChanges();
                DataView view = new DataView();
                view.AllowNew = false;
                view.Table = gridTable;
                // A fresh DataView with AllowNew false is bound so the grid never shows an empty
                // row for adding records.
                ContactGrid.DataSource = view;

                ShowNames(contact);

                return true;
            }
            
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("method ShowContact() in LanteRo form,\nexception:" + ex.Message + "\nsource:");
                }
                return false;
            }
        }

        /// <summary>
        /// This method shows the first word of the first name and of the last name.
        /// </summary>
        /// <param name="contact"></param>
        public void ShowNames(Contact contact)
        {
            try
            {
                firstNameBox.Text = GetFieldValue(contact, FirstNameField);
                int spaceIndex = firstNameBox.Text.IndexOf(' ');
                // The check is greater than zero, so a name that starts with a space is kept
                // whole; "Mary Ann" becomes "Mary", while " Ann" stays " Ann".
                if (spaceIndex > 0)
                {
                    firstNameBox.Text = firstNameBox.Text.Substring(0, spaceIndex);
                }

                lastNameBox.Text = GetFieldValue(contact, LastNameField);
                spaceIndex = lastNameBox.Text.IndexOf(' ');
                if (spaceIndex > 0)
                {
                    lastNameBox.Text = lastNameBox.Text.Substring(0, spaceIndex);
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("method ShowNames() in LanteRo form,\nexception:" + ex.Message + "\nsource:");
                }
            }
        }

        public void ReservedHook()
        {
        }

        public void SubmitSelection()
        {
        }

        private bool HitTestCell(System.Drawing.Point point, out int row, out int column)
        {
            bool found = false;
            row = column = -1;
            return found;
        }
        #endregion

        // Initialize components (forms, buttons, text boxes, etc)
        private void InitializeComponent()
        {
            this.findLabel = new System.Windows.Forms.Label();
            this.previousButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.exportModeGroup = new System.Windows.Forms.GroupBox();
            this.multiContactRadio = new System.Windows.Forms.RadioButton();
            this.singleRadio = new System.Windows.Forms.RadioButton();
            this.lockCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.hiddenButton = new System.Windows.Forms.Button();
            this.firstNameLabel = new System.Windows.Forms.Label();
            this.lastNameLabel = new System.Windows.Forms.Label();
            this.firstNameBox = new System.Windows.Forms.TextBox();
            this.lastNameBox = new System.Windows.Forms.TextBox();
            this.positionBox = new System.Windows.Forms.TextBox();
            this.ContactGrid = new System.Windows.Forms.DataGrid();
            this.exportModeGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ContactGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // findLabel
            // 
            this.findLabel.Location = new System.Drawing.Point(0, 8);
            this.findLabel.Name = string.Intern("findLabel");
            this.findLabel.Size = new System.Drawing.Size(288, 24);
            this.findLabel.TabIndex = 0;
            this.findLabel.Text = string.Intern("Find a Contact By First and Surname");
            // 
            // previousButton
            // 
            this.previousButton.Enabled = false;
            this.previousButton.Location = new System.Drawing.Point(464, 8);
            this.previousButton.Name = string.Intern("previousButton");
            this.previousButton.Size = new System.Drawing.Size(32, 24);
            this.previousButton.TabIndex = 1;
            this.previousButton.Text = string.Intern("<-");
            this.previousButton.Click += new System.EventHandler(PreviousButton_Click);
            // 
            // nextButton
            // 
            this.nextButton.Location = new System.Drawing.Point(544, 8);
            this.nextButton.Name = string.Intern("nextButton");
            this.nextButton.Size = new System.Drawing.Size(32, 24);
            this.nextButton.TabIndex = 3;
            this.nextButton.Text = string.Intern("->");
            this.nextButton.Click += new System.EventHandler(NextButton_Click);
            // 
            // exportModeGroup
            // 
            this.exportModeGroup.Controls.Add(this.multiContactRadio);
            this.exportModeGroup.Controls.Add(this.singleRadio);
            this.exportModeGroup.Location = new System.Drawing.Point(8, 400);
            this.exportModeGroup.Name = string.Intern("exportModeGroup");
            this.exportModeGroup.Size = new System.Drawing.Size(184, 40);
            this.exportModeGroup.TabIndex = 10;
            this.exportModeGroup.TabStop = false;
            this.exportModeGroup.Text = string.Intern("Export Mode");
            // 
            // multiContactRadio
            // 
            this.multiContactRadio.Location = new System.Drawing.Point(88, 16);
            this.multiContactRadio.Name = string.Intern("multiContactRadio");
            this.multiContactRadio.Size = new System.Drawing.Size(88, 16);
            this.multiContactRadio.TabIndex = 1;
            this.multiContactRadio.Text = string.Intern("MultiContact");
            this.multiContactRadio.CheckedChanged += new System.EventHandler(MultiContactRadio_CheckedChanged);
            // 
            // singleRadio
            // 
            this.singleRadio.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.singleRadio.Checked = true;
            this.singleRadio.Location = new System.Drawing.Point(8, 16);
            this.singleRadio.Name = string.Intern("singleRadio");
            this.singleRadio.Size = new System.Drawing.Size(64, 16);
            this.singleRadio.TabIndex = 0;
            this.singleRadio.TabStop = true;
            this.singleRadio.Text = string.Intern("Single");
            this.singleRadio.CheckedChanged += new System.EventHandler(SingleRadio_CheckedChanged);
            // 
            // lockCheckBox
            // 
            this.lockCheckBox.Location = new System.Drawing.Point(496, 368);
            this.lockCheckBox.Name = string.Intern("lockCheckBox");
            this.lockCheckBox.Size = new System.Drawing.Size(80, 24);
            this.lockCheckBox.TabIndex = 9;
            this.lockCheckBox.Text = "Lock";
            this.lockCheckBox.CheckedChanged += new System.EventHandler(LockCheckBox_CheckedChanged);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(320, 408);
            this.okButton.Name = string.Intern("okButton");
            this.okButton.Size = new System.Drawing.Size(80, 24);
            this.okButton.TabIndex = 11;
            this.okButton.Text = string.Intern("Ok");
            this.okButton.Click += new System.EventHandler(OkButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(408, 408);
            this.cancelButton.Name = string.Intern("cancelButton");
            this.cancelButton.Size = new System.Drawing.Size(80, 24);
            this.cancelButton.TabIndex = 12;
            this.cancelButton.Text = string.Intern("Cancel");
            this.cancelButton.Click += new System.EventHandler(CancelButton_Click);
            // 
            // hiddenButton
            // 
            this.hiddenButton.Location = new System.Drawing.Point(496, 408);
            this.hiddenButton.Name = string.Intern("hiddenButton");
            this.hiddenButton.Size = new System.Drawing.Size(80, 24);
            this.hiddenButton.TabIndex = 13;
            this.hiddenButton.Text = string.Intern("f1637f566");
            this.hiddenButton.Visible = false;
            // 
            // firstNameLabel
            // 
            this.firstNameLabel.Location = new System.Drawing.Point(8, 368);
            this.firstNameLabel.Name = string.Intern("firstNameLabel");
            this.firstNameLabel.Size = new System.Drawing.Size(88, 16);
            this.firstNameLabel.TabIndex = 5;
            this.firstNameLabel.Text = string.Intern("First name:");
            // 
            // lastNameLabel
            // 
            this.lastNameLabel.Location = new System.Drawing.Point(184, 368);
            this.lastNameLabel.Name = string.Intern("lastNameLabel");
            this.lastNameLabel.Size = new System.Drawing.Size(72, 16);
            this.lastNameLabel.TabIndex = 7;
            this.lastNameLabel.Text = string.Intern("Last name:");
            // 
            // firstNameBox
            // 
            this.firstNameBox.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.firstNameBox.Enabled = false;
            this.firstNameBox.Location = new System.Drawing.Point(104, 368);
            this.firstNameBox.Name = string.Intern("firstNameBox");
            this.firstNameBox.Size = new System.Drawing.Size(72, 20);
            this.firstNameBox.TabIndex = 6;
            this.firstNameBox.Text = "";
            this.firstNameBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lastNameBox
            // 
            this.lastNameBox.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.lastNameBox.Enabled = false;
            this.lastNameBox.Location = new System.Drawing.Point(264, 368);
            this.lastNameBox.Name = string.Intern("lastNameBox");
            this.lastNameBox.Size = new System.Drawing.Size(72, 20);
            this.lastNameBox.TabIndex = 8;
            this.lastNameBox.Text = "";
            this.lastNameBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // positionBox
            // 
            this.positionBox.Enabled = false;
            this.positionBox.Location = new System.Drawing.Point(496, 11);
            this.positionBox.Name = string.Intern("positionBox");
            this.positionBox.Size = new System.Drawing.Size(48, 20);
            this.positionBox.TabIndex = 2;
            this.positionBox.Text = "";
            this.positionBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ContactGrid
            // 
            this.ContactGrid.AllowNavigation = false;
            this.ContactGrid.AllowSorting = false;
            this.ContactGrid.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ContactGrid.CaptionForeColor = System.Drawing.SystemColors.ControlText;
            this.ContactGrid.CaptionText = string.Intern("Contact");
            this.ContactGrid.CaptionVisible = false;
            this.ContactGrid.DataMember = "";
            this.ContactGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.ContactGrid.LinkColor = System.Drawing.SystemColors.ControlLightLight;
            this.ContactGrid.Location = new System.Drawing.Point(8, 40);
            this.ContactGrid.Name = string.Intern("ContactGrid");
            this.ContactGrid.SelectionBackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ContactGrid.Size = new System.Drawing.Size(568, 312);
            this.ContactGrid.TabIndex = 15;
            this.ContactGrid.TabStop = false;
            this.ContactGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(ContactGrid_KeyDown);
            this.ContactGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(ContactGrid_KeyPress);
            this.ContactGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(ContactGrid_MouseUp);
            this.ContactGrid.CurrentCellChanged += new EventHandler(ContactGrid_CurrentCellChanged);
            // 
            // ContactBrowserForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(592, 438);
            this.Controls.Add(this.ContactGrid);
            this.Controls.Add(this.positionBox);
            this.Controls.Add(this.lastNameBox);
            this.Controls.Add(this.firstNameBox);
            this.Controls.Add(this.lastNameLabel);
            this.Controls.Add(this.firstNameLabel);
            this.Controls.Add(this.hiddenButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.lockCheckBox);
            this.Controls.Add(this.exportModeGroup);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.previousButton);
            this.Controls.Add(this.findLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(598, 470);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(598, 470);
            this.Name = string.Intern("Frm_Sync");
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = string.Intern("Orders");
            this.TopMost = true;
            this.Load += new System.EventHandler(ContactBrowserForm_Load);
            this.Closed += new System.EventHandler(ContactBrowserForm_Closed);
            this.exportModeGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ContactGrid)).EndInit();
            this.ResumeLayout(false);
        }

        private void ContactBrowserForm_Load(object sender, System.EventArgs e)
        {
            try
            {
                this.TopMost = true;
                this.TopLevel = true;
                this.BringToFront();
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method ContactBrowserForm_Load(), exception:" + ex.Message + "\nSource:");
                }
            }

        }

        private void ContactGrid_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
        }

        // Checking the cell is read only or editable.
        private void ContactGrid_CurrentCellChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The first three rows (0 to 2) stay read-only. On later rows the whole grid is
                // made writable, but only the Apply Qualifier column style is not read-only, so
                // only those cells become editable.
                if (ContactGrid.CurrentCell.RowNumber > 2)
                {
                    ContactGrid.ReadOnly = false;

                }
                else
                {
                    ContactGrid.ReadOnly = true;
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method ContactGrid_CurrentCellChanged(), exception:" + ex.Message + "\nSource:");
                }
            }

        }

        private void ContactGrid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }


        // Mouse up on the gridview.
        private void ContactGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                DataGrid.HitTestInfo dataGridHitTestInfo;
                // Works on the grid's own row numbers, which match gridTable row order because
                // sorting is turned off on both the grid and the table style.
                dataGridHitTestInfo = ContactGrid.HitTest(e.X, e.Y);
                if (dataGridHitTestInfo.Type == DataGrid.HitTestType.Cell)
                {
                    // Applies the same row rule as ContactGrid_CurrentCellChanged, so a mouse
                    // click and a keyboard move give the same editability.
                    if (dataGridHitTestInfo.Row > 2)
                    {
                        ContactGrid.ReadOnly = false;

                    }
                    else
                    {
                        ContactGrid.ReadOnly = true;
                    }

                    // Clicking a Type cell flips only that row: UNLOCKED becomes SelectedMarker,
                    // and any other text becomes UNLOCKED.
                    if (dataGridHitTestInfo.Column == 3)
                    {
                        if (ContactGrid[dataGridHitTestInfo.Row, dataGridHitTestInfo.Column].ToString() == "UNLOCKED")
                        {
                            ContactGrid[dataGridHitTestInfo.Row, dataGridHitTestInfo.Column] = SelectedMarker;
                        }
                        else
                        {
                            ContactGrid[dataGridHitTestInfo.Row, dataGridHitTestInfo.Column] = string.Intern("UNLOCKED");
                        }
                        // The Type column style is read-only for typing, so clicking here is the
                        // only way to change one row's marker by hand; AcceptChanges commits the
                        // new value at once.
                        gridTable.AcceptChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method ContactGrid_MouseUp(), exception:" + ex.Message + "\nSource:");
                }
            }
        }

        private void ReservedMouseHandlerA(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void ReservedMouseHandlerB(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void ReservedClickHandler(object sender, System.EventArgs e)
        {
        }

        // Multi mode: the grid is disabled and every row is unlocked
        private void MultiContactRadio_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Turns off the grid and the Lock box and marks every row UNLOCKED, so
                // SaveSelections will write the record's own values for all fields.
                ContactGrid.Enabled = false;
                lockCheckBox.Enabled = false;
                lockCheckBox.Checked = false;
                FillMarkerColumn(string.Intern("UNLOCKED"));
                ContactGrid.BackColor = Color.Gray;
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method MultiContactRadio_CheckedChanged(), exception:" + ex.Message + "\nSource:");
                }
            }
        }

        // Single mode: the grid is enabled and every row is locked
        private void SingleRadio_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // This handler does not check singleRadio.Checked, so it runs whenever the button
                // changes in either direction. It re-enables the grid, gives it focus and then
                // marks every row LOCKED.
                ContactGrid.Enabled = true;
                ContactGrid.ResumeLayout(true);
                ContactGrid.Select();

                // This literal equals SelectedMarker's initial value, which is what SaveSelections
                // compares against.
                FillMarkerColumn(string.Intern("LOCKED"));
                lockCheckBox.Enabled = true;
                ContactGrid.BackColor = Color.White;
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method SingleRadio_CheckedChanged(), exception:" + ex.Message + "\nSource:");
                }
            }
        }

        private void LockCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Checked marks every row with SelectedMarker and unchecked marks every row
                // UNLOCKED, overwriting any per-row toggles made by clicking.
                string marker = string.Intern("UNLOCKED");
                if (lockCheckBox.Checked)
                {        
                    marker = SelectedMarker;
                }
                else
                {
                    marker = string.Intern("UNLOCKED");
                }
                FillMarkerColumn(marker);
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method LockCheckBox_CheckedChanged(), exception:" + ex.Message + "\nSource:");
                }
            }
        }

        public void FillMarkerColumn(string marker)
        {
            try
            {
                // Rebuilds every row from a copy, keeping the first three columns and setting Type
                // to the given marker. Unlike ShowContact, it loops over however many rows exist,
                // so an empty table simply stays empty.
                DataTable previousTable = new DataTable();
                previousTable = gridTable.Copy();
                gridTable.Clear();
                DataRow row;
                int index;
                for (index = 0; index < previousTable.Rows.Count; index++)
                {
                    row = gridTable.NewRow();
                    row[string.Intern("FieldName")] = previousTable.Rows[index].ItemArray.GetValue(0).ToString();
                    row[string.Intern("ValueQual")] = previousTable.Rows[index].ItemArray.GetValue(1).ToString();
                    row[string.Intern("ApplyQual")] = previousTable.Rows[index].ItemArray.GetValue(2).ToString();
                    row[string.Intern("Type")] = marker;
                    gridTable.Rows.Add(row);
                }
                DataView view = new DataView();
                view.AllowNew = false;
                view.Table = gridTable;
                ContactGrid.DataSource = view;
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method FillMarkerColumn(), exception:" + ex.Message + "\nSource:");
                }
            }
        }

        private void SubmitOnEnter_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            try
            {
                // '\r' is the character a KeyPress event carries for the Enter key.
                if (e.KeyChar == '\r')
                {
                    SubmitSelection();
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method SubmitOnEnter_KeyPress(), exception:" + ex.Message + "\nSource:");
                }
            }
        }

        private void Submit_Click(object sender, System.EventArgs e)
        {
            try
            {
                SubmitSelection();
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method Submit_Click(), exception:" + ex.Message + "\nSource:");
                }
            }
        }

        private void PreviousButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // On the first contact the button does nothing. Otherwise it steps back, disables
                // itself on reaching 1, re-enables Next, and shows the contact at CurrentIndex -
                // 1.
                if (CurrentIndex > 1)
                {
                    CurrentIndex--;
                    if (CurrentIndex == 1)
                    {
                        previousButton.Enabled = false;
                    }
                    if (CurrentIndex < TotalContacts)
                    {
                        nextButton.Enabled = true;
                    }
                    // For example, with 3 contacts and CurrentIndex 2, this shows
                    // GetContacts(null)[0] and sets the position text to "1 of 3".
                    ShowContact(ContactLookup.GetContacts(null)[CurrentIndex - 1]);
                    positionBox.Text = CurrentIndex.ToString() + string.Intern(" of ") + TotalContacts.ToString();
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method PreviousButton_Click(), exception:" + ex.Message + "\nSource:");
                }
            }
        }

        private void NextButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Mirrors PreviousButton_Click: with 3 contacts and CurrentIndex 2, it moves to 3,
                // disables Next, enables Previous, shows item [2] and displays "3 of 3".
                if (CurrentIndex < TotalContacts)
                {
                    CurrentIndex++;
                    if (CurrentIndex == TotalContacts)
                    {
                        nextButton.Enabled = false;
                    }
                    if (CurrentIndex > 1)
                    {
                        previousButton.Enabled = true;
                    }
                    ShowContact(ContactLookup.GetContacts(null)[CurrentIndex - 1]);
                    positionBox.Text = CurrentIndex.ToString() + string.Intern(" of ") + TotalContacts.ToString();
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method NextButton_Click(), exception:" + ex.Message + "\nSource:");
                }
            }
        }

        // Cancel button
        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            // Accepted stays false, so the Closed handler also sets the same code.
            DialogResultCode = 32;
            this.Close();
        }

        public bool SaveSelections()
        {
            try
            {

                DataTable table = new DataTable();
                table = gridTable;
                // Walks the 50 rows in fieldIds order and relies on gridTable still holding them
                // in that order.
                for (int index = 0; index < fieldNames.Length / 2; index++)
                {
                    // A locked row takes the browsed contact's value from Value Qualifier; any
                    // other marker keeps the Apply Qualifier text, including the user's edits. For
                    // example, a LOCKED Title row writes the contact's title into part 1.
                    if (table.Rows[index].ItemArray.GetValue(3).ToString() == SelectedMarker)
                    {
                        Record.SetPartByIndex(fieldIds[index], table.Rows[index].ItemArray.GetValue(1).ToString());
                    }
                    else
                    {
                        Record.SetPartByIndex(fieldIds[index], table.Rows[index].ItemArray.GetValue(2).ToString());
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method SaveSelections(), exception:" + ex.Message + "\nSource:");
                }
                return false;
            }
        }

        // Ok button
        private void OkButton_Click(object sender, System.EventArgs e)
        {

            try
            {

                // Set before any branch so the Closed handler, which runs during Close, keeps the
                // code chosen here.
                Accepted = true;

                // With Lock checked, the form closes with code 32 and without calling
                // SaveSelections, so the record is left as it was.
                if (lockCheckBox.Checked)
                {
                    DialogResultCode = 32;
                    this.Close();
                    return;
                }

                // Single mode also reports which contact was on screen. MultiContact mode leaves
                // SelectedContact null.
                if (singleRadio.Checked)
                {
                    DialogResultCode = 4;
                    SelectedContact = ContactLookup.GetContacts(null)[CurrentIndex - 1];
                }
                else
                {
                    DialogResultCode = 2;
                }

                // Its true or false result is not checked, so the form closes even if writing to
                // the record failed; the failure appears only in the log.
                SaveSelections();
                
                this.Close();
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method OkButton_Click(), exception:" + ex.Message + "\nSource:");
                }
            }
        }

        private void ContactBrowserForm_Closed(object sender, System.EventArgs e)
        {
            // Any close that did not go through OK, such as Cancel or the title bar, reports the
            // cancel code.
            if (!Accepted)
            {
                DialogResultCode = 32;
            }

        }

        private void ReservedEventHandler(object sender, System.EventArgs e)
        {
        }

        private void CreateColumns()
        {
            try
            {
                // These four names are the keys that every row-building method uses and that the
                // column styles map to.
                gridTable.Columns.Add(string.Intern("FieldName"));
                gridTable.Columns.Add(string.Intern("ValueQual"));
                gridTable.Columns.Add(string.Intern("ApplyQual"));
                gridTable.Columns.Add(string.Intern("Type"));
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method CreateColumns(), exception:" + ex.Message + "\nSource:");
                }
            }
        }

        private void ApplyGridStyle()
        {
            try
            {
                // Starts the grid read-only; the cell-change and mouse handlers later switch it
                // per row.
                ContactGrid.ReadOnly = true;

                tableStyle = new DataGridTableStyle();
                tableStyle.AlternatingBackColor = Color.White;
                tableStyle.BackColor = Color.White;
                tableStyle.AllowSorting = false;
                tableStyle.PreferredColumnWidth = 200;
                tableStyle.RowHeadersVisible = false;
                // Links the style to gridTable through its table name, so the style applies only
                // while the bound data comes from that table.
                tableStyle.MappingName = gridTable.TableName;
                //
                DataGridColumnStyle fieldNameColumn = new DataGridTextBoxColumn();
                fieldNameColumn.MappingName = string.Intern("FieldName");
                fieldNameColumn.HeaderText = "Field Name";
                fieldNameColumn.Width = 153;
                fieldNameColumn.ReadOnly = true;
                fieldNameColumn.NullText = string.Empty;
                tableStyle.GridColumnStyles.Add(fieldNameColumn);
                //
                DataGridColumnStyle valueColumn = new DataGridTextBoxColumn();
                valueColumn.MappingName = string.Intern("ValueQual");
                valueColumn.HeaderText = "Value Qualifier";
                valueColumn.Width = 165;
                valueColumn.ReadOnly = true;
                valueColumn.NullText = string.Empty;
                tableStyle.GridColumnStyles.Add(valueColumn);
                //
                DataGridColumnStyle applyColumn = new DataGridTextBoxColumn();
                applyColumn.MappingName = string.Intern("ApplyQual");
                applyColumn.HeaderText = "Apply Qualifier";
                applyColumn.Width = 165;
                // The only column style that is not read-only, so the user can type only into
                // Apply Qualifier.
                applyColumn.ReadOnly = false;
                applyColumn.NullText = string.Empty;
                tableStyle.GridColumnStyles.Add(applyColumn);
                //
                DataGridColumnStyle typeColumn = new DataGridTextBoxColumn();
                typeColumn.MappingName = string.Intern("Type");
                typeColumn.HeaderText = "Type";
                typeColumn.Width = 60;
                typeColumn.ReadOnly = true;
                typeColumn.NullText = string.Empty;
                tableStyle.GridColumnStyles.Add(typeColumn);
                //
                ContactGrid.TableStyles.Add(tableStyle);
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method ApplyGridStyle(), exception:" + ex.Message + "\nSource:");
                }
            }
        }

        private void FillGrid()
        {
            try
            {
                DataRow row;
                string applyValue = string.Empty;

                // With no lookup or no contacts, the method sets code 2 and adds no rows. Later
                // calls that expect 50 rows, such as ShowContact and SaveSelections, then fail and
                // log the error.
                if (ContactLookup == null || TotalContacts == 0)
                {
                    DialogResultCode = 2;
                    return;
                }
                // Previous already starts disabled, so only Next needs turning off here when there
                // is a single contact.
                if (TotalContacts == 1)
                {
                    previousButton.Enabled = false;
                    nextButton.Enabled = false;
                }
                positionBox.Text = CurrentIndex.ToString() + string.Intern(" of ") + TotalContacts.ToString();
                int index;
                string label=null;
                for (index = 0; index < fieldNames.Length / 2; index++)
                {
                    row = gridTable.NewRow();
                    // For these ids the label comes from DisplayNames instead of column 0 of
                    // fieldNames. For example, part 128 shows whatever name the catalog holds, not
                    // "Log No. of Sent Codes".
                    if ((fieldIds[index] >= 128 && fieldIds[index] <= 137) || fieldIds[index] == 68 || fieldIds[index] == 138 || (fieldIds[index] >= 140 && fieldIds[index] <= 143))
                    {
                        label = null;
                        // label is reset to null first so a missed lookup cannot carry over the
                        // label from an earlier row.
                        DisplayNames.TryGetValue(fieldIds[index], ref label);
                        row[string.Intern("FieldName")] = label;
                    }
                    else
                    {
                        row[string.Intern("FieldName")] = fieldNames[index, 0];
                    }
                    // Every row is filled from the first contact in the lookup, matching
                    // CurrentIndex 1.
                    row[string.Intern("ValueQual")] = GetFieldValue(ContactLookup.GetContacts(null)[0], fieldNames[index, 1]);
                    // Reads what the record already holds for this part; that value becomes the
                    // default Apply Qualifier, which SaveSelections writes back for unlocked rows.
                    applyValue=Record.GetPartAt(fieldIds[index]);
                    // For the ids listed as date fields, the stored text goes through
                    // LookupService.ExtractDigits, and a null result becomes an empty string, so
                    // the cell is never null.
                    if (fieldIds[index] == 26 || fieldIds[index] == 27 || fieldIds[index] == 28 || fieldIds[index] == 29 || fieldIds[index] == 31) // date fields
                    {
                        if (applyValue != null || applyValue != "")
                        {
                            applyValue = LookupService.ExtractDigits(applyValue);
                            if (applyValue == null)
                        {
                            applyValue = string.Empty;
                        }
                    }
                    }
                    row[string.Intern("ApplyQual")] = applyValue;
                    // All rows start UNLOCKED, although singleRadio starts checked: its
                    // CheckedChanged handler is attached only after Checked is set, so it does not
                    // run at load.
                    row[string.Intern("Type")] = string.Intern("UNLOCKED");
                    gridTable.Rows.Add(row);
                }
                DataView view = new DataView();
                view.Table = gridTable;
                view.AllowNew = false;
                view.ApplyDefaultSort = false;
                ContactGrid.DataSource = view;
                // Taken after all rows are added, so the copy holds the full initial grid.
                originTable = gridTable.Copy();
                // Fills the name boxes for the same first contact as the Value Qualifier column.
                ShowNames(ContactLookup.GetContacts(null)[0]);
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.WriteEntry("Method FillGrid(), exception:" + ex.Message + "\nSource:");
                }
            }
        }
    }
}
