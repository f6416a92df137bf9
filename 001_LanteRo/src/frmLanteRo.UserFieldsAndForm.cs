/*
 * Part of the LanteRo form that parses delimited field-selection strings into the fieldNames and
 * fieldDisplayNames catalogs, and turns the host's contact field descriptors into a serialized
 * field list for the caller. SetUserSelectedFields reads "key#value~" pairs and
 * SetDisplayNamesforDefaultUserFields reads "key*value~" pairs, and each writes them into a
 * catalog. BuildFieldDefinitions reads fieldNames back to number the fields it finds and adds
 * entries of its own. Each of these three methods resets the catalogs it uses before it writes to
 * them, so the order of calls decides which values survive. The rest of the file transfers a
 * contact through ContactForm, provides small file helpers, sets up and disposes the form, and has
 * a Main that starts a message loop.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions ;
using System.IO ;
using Act.Framework;
using Act.Framework.Database;
using Act.Framework.Contacts ;


namespace LanteRo
{
	public partial class frmLanteRo : System.Windows.Forms.Form,  IdalroVelAct2005
	{
	    private static Regex textPattern = new Regex( "", RegexOptions.Compiled );

		/// <summary>
		/// Shows the incoming text in a message box, which blocks until it is closed. It then
		/// returns a fixed acknowledgement instead of the text it was given.
		/// </summary>
		public string Check( string sIncoming )
		{
		    MessageBox.Show( sIncoming );
		    sIncoming = "LanteRo Interface received this message.";
		    return sIncoming;
		}
		/// <summary>
		/// Stores the lookup date-time exactly as given, without parsing it. It also clears
		/// capturedContactId, so no contact captured before this call stays attached to the new
		/// lookup time.
		/// </summary>
		public void SetDateTimeForLookup( string sDateTime )
        {
		    lookupDateTime = sDateTime;
		    capturedContactId = "";
        }
		/// <summary>
		/// Parses pairs of the form key#value~ plus one separator character into fieldNames. For
		/// example, "3#Contact.Name~;7#Contact.Phone~;" calls Set(3, "Contact.Name") and then
		/// Set(7, "Contact.Phone"). It returns false in three cases: on an empty or null input (the
		/// null throws inside the try), on a key that Convert.ToInt32 rejects, or when the last '~'
		/// is the final character, because Substring(iPos + 2) then runs past the end. Pairs parsed
		/// before a failure stay set.
		/// </summary>
		public bool SetUserSelectedFields( string sUserSelectedFields, bool bForceAssign )
		{
		    try
		    {
		        int iPos = -1;
		        string sKey = null;
		        string sValue = null;
		        
		        if( sUserSelectedFields.Length <= 0 )
		        {
		             if( logger != null )
		                logger.WriteEntry("Input string count <= 0");
		            return false ;
		        }
		        // The raw string is kept only the first time, or when bForceAssign is true. The
		        // parsing below runs on every call either way.
		        if( this.userSelectedFields.Length == 0 || bForceAssign )
		            this.userSelectedFields = sUserSelectedFields ;
		        
		        // The catalogs are created here only when both of them are null.
		        if( this.fieldNames == null && this.fieldDisplayNames == null )
		        {
		            this.fieldNames = new FieldNameCatalog();
		            this.fieldDisplayNames = new FieldDisplayNameCatalog ();
		        }
		        // Both branches end with Populate. The Clear calls run only when either catalog
		        // already holds entries, so every call starts from freshly populated catalogs.
		        // This also clears display names set earlier through
		        // SetDisplayNamesforDefaultUserFields.
		        if( this.fieldNames.Count != 0 || this.fieldDisplayNames.Count != 0 )
		        {
		            this.fieldNames.Clear();
		            this.fieldNames.Populate();
		            this.fieldDisplayNames.Clear();
		            this.fieldDisplayNames.Populate();
		        }
		        else
		        {
		            this.fieldNames.Populate();
		            this.fieldDisplayNames.Populate();
		        }

		        // Each pass consumes input and shortens the string, so the loop always ends. It
		        // stops early when no '#' follows a non-empty key; a '#' at the very start counts
		        // as none. If a value has no '~' after it, the text after the '#' is scanned again
		        // as the next pair.
		        while( sUserSelectedFields.Length > 0 )
		        {
		            iPos = sUserSelectedFields.IndexOf("#") ;
		            if( iPos > 0 )
		            {
		                sKey = sUserSelectedFields.Substring ( 0, iPos );
		                sUserSelectedFields = sUserSelectedFields.Substring ( iPos + 1);
		                iPos = sUserSelectedFields.IndexOf("~") ;
		                if( iPos > 0 )
		                {
		                    sValue = sUserSelectedFields.Substring( 0, iPos );
		                    // iPos + 2 skips the '~' and the one separator character after it.
		                    sUserSelectedFields = sUserSelectedFields.Substring ( iPos + 2 );
		                    this.fieldNames.Set( Convert.ToInt32 (sKey), sValue );
		                }
		            }
		            else
		                break;
		        }
		        return true;
		    }
		    catch( Exception e )
		    {
		        if( this.logger != null )
		            logger.WriteEntry("Failed to assign value to index for user selected fields array.  " + e.Message + "." ); 
		        return false ;
		    }
		}
		/// <summary>
		/// Parses the same way as SetUserSelectedFields, but with '*' between key and value, and it
		/// fills only fieldDisplayNames. For example, "2*Full Name~;" calls Set(2, "Full Name"). It
		/// leaves fieldNames untouched, so calling it after SetUserSelectedFields keeps the field
		/// names and resets only the display names.
		/// </summary>
		public bool SetDisplayNamesforDefaultUserFields( string sDefUserFields, bool bForceAssign )
        {
		    try
		    {
		        int iPos = -1;
		        string sKey = null;
		        string sValue = null;

		        if( sDefUserFields.Length <= 0 )
		        {
		            if( logger != null )
		                logger.WriteEntry("Input string count <= 0");
		            return false ;
		        }

		        if( this.fieldDisplayNames == null )
		            this.fieldDisplayNames = new FieldDisplayNameCatalog ();

		        if( this.fieldDisplayNames.Count != 0 )
		        {
		            this.fieldDisplayNames.Clear();
		            this.fieldDisplayNames.Populate();
		        }
		        else
		        { 
		            this.fieldDisplayNames.Populate();
		        }

		        while( sDefUserFields.Length > 0 )
		        {
		            iPos = sDefUserFields.IndexOf("*") ;
		            if( iPos > 0 )
		            {
		                sKey = sDefUserFields.Substring ( 0, iPos );
		                sDefUserFields = sDefUserFields.Substring ( iPos + 1);
		                iPos = sDefUserFields.IndexOf("~") ;
		                if( iPos > 0 )
		                {
		                    sValue = sDefUserFields.Substring( 0, iPos );
		                    sDefUserFields = sDefUserFields.Substring ( iPos + 2 );
		                    this.fieldDisplayNames.Set( Convert.ToInt32 (sKey), sValue );
		                }
		            }
		            else
		                break;
		        }
		        return true;
		    }
		    catch( Exception e )
		    {
		        if( this.logger != null )
		            logger.WriteEntry("Failed to assign value to index for user selected fields array.  " + e.Message + "." ); 
		        return false ;
		    }
		}
        public bool IsUsableValue( string sCheckEmailAddr )
		{
		    if( sCheckEmailAddr != null )
		    {
		        sCheckEmailAddr = sCheckEmailAddr.Trim();
		        if( sCheckEmailAddr.Length != 0 )
		        {
		            if( sCheckEmailAddr.CompareTo( "admin@mailhost.example" ) == 0 || sCheckEmailAddr.CompareTo( "Server@mailhost.example" ) == 0 )
		                return false ;
		            return true ;
		        }
		        return false ;
		    }
		    return false ;
		}
		/// <summary>
		/// Uses the same culture-sensitive comparison as IsUsableValue. A null first argument
		/// throws NullReferenceException, while a null second argument gives false.
		/// </summary>
		private bool AreEqual( string sString_1, string sString_2 )
		{
		    if( sString_1.CompareTo( sString_2 ) == 0 )
		        return true ;
		    return false ;
		}

		/// <summary>
		/// Returns 1 only when three things hold: dataSource.GetPart32 yields a non-empty key,
		/// currentContact is set, and ContactForm.TransferContact reports success. Every other
		/// path, including a caught exception, returns 0.
		/// </summary>
		private int UpdateLastContact()
		{
		    try
		    {
		        if( this.logger != null )
		            logger.WriteEntry("Updating last contact.");
		        string sContactKey = this.dataSource.GetPart32();
		        if( sContactKey == null || sContactKey.Length == 0 )
		        {
		            if( this.logger != null )
		                logger.WriteEntry("No contact key available.");
		            return 0 ;
		        }
		        if( this.currentContact != null )
		        {
		            if( this.logger != null )
		                logger.WriteEntry("Transferring contact with key " + sContactKey + ".");
		            // A new ContactForm replaces contactForm on every call. It is given the logger
		            // before the transfer, so its entries go to the same log.
		            this.contactForm = new ContactForm( this.Framework );
		            if( this.logger != null )
		                this.contactForm.SetLogger( this.logger );
		            if( this.contactForm.TransferContact( this.currentContact, sContactKey ) )
		            {
		                if( this.logger != null )
		                    logger.WriteEntry("Contact transferred.");
		                return 1 ;
		            }
		        }
		        else if( this.logger != null )
		            logger.WriteEntry("No current contact.");
		    }
		    catch( Exception e )
		    {
		        if( this.logger != null )
		            logger.WriteEntry("Failed to update last contact. " + e.Message + "." );
		    }
		    return 0 ;
		}
		
		/// <summary>
		/// The reader is opened outside the try, so a missing or unreadable file throws to the
		/// caller without being logged. Only a failure during ReadToEnd is logged, and in that case
		/// the method returns an empty string.
		/// </summary>
		private string ReadTextFile( string sFileName )
		{
		    string sRead ;
		    StreamReader smReadFile = new StreamReader( sFileName );
		    try
		    {
		        sRead = smReadFile.ReadToEnd();
		        smReadFile.Close();
		        return sRead ;
		    }
		    catch( Exception e )
		    {
		        if( this.logger != null )
		            logger.WriteEntry("Failed to read file. " + e.Message + "." );
		        smReadFile.Close();
		    }
            return "";
		}
		/// <summary>
		/// Opening with append set to false creates the file or cuts it to zero length, and closing
		/// it at once leaves it empty; the method then returns true. As in ReadTextFile, a failure
		/// to open throws to the caller instead of reaching the catch.
		/// </summary>
		private bool TruncateFile( string sFileName, string sXMLString )
		{
		    StreamWriter smWriteFile = new StreamWriter( sFileName, false );
		    try
		    {
		        smWriteFile.Close();
		        return true ;
		    }
		    catch( Exception e )
		    {
		        if( this.logger != null )
		            logger.WriteEntry("Failed to write file. " + e.Message + "." );
		        smWriteFile.Close();
		    }
		    return false ;
        }
        
        public TaskStatus Status
		{
		    get
		    {
		        return this.status ;
		    }
		    set
		    {
		        this.status = value ;
		    }
		}

		/// <summary>
		/// When GetPart118 is empty, the two parts trade values: part 118 takes what part 39 held,
		/// and part 39 takes the empty value just read from 118. When 118 already has text, nothing
		/// changes.
		/// </summary>
		private void EnsureSourceData() 
		{
		    string sMyCustomData = this.dataSource.GetPart118() ;
		    if( sMyCustomData.Length == 0 )
		    {
		        this.dataSource.SetPart118( this.dataSource.GetPart39() );
		        this.dataSource.SetPart39( sMyCustomData );
		    }
		}

        /// <summary>
        /// Gives an empty string, not null, when currentContact is null.
        /// </summary>
        public string GetLastTransferedContactId()
        {
		    if( this.currentContact != null )
		        return this.currentContact.ID.ToString() ;
		    return "";
        }
    
        /// <summary>
        /// The logger is closed whatever the value of disposing, so it also closes on the finalizer
        /// path. Components are disposed only on an explicit Dispose, and base.Dispose runs last.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( this.logger != null )
                logger.Close2();
            if( disposing && components != null )
            {
                components.Dispose ();
            }
            base.Dispose( disposing );
        }

        private void ConfigureForm ()
        {
            this.AutoScaleBaseSize = new System.Drawing.Size( 5, AutoScaleHeight );
            this.ClientSize = new System.Drawing.Size( 292, 221 );
            this.Name = "frmPxActCST2003";
            this.ShowInTaskbar = false ;
            this.Text = "LanteRo";

            // Each call adds another Load handler, so calling ConfigureForm twice makes OnFormLoad
            // run twice per load.
            this.Load += new System.EventHandler( OnFormLoad );
        }
        
        /// <summary>
        /// Application.Run is called without a form, so the message loop starts with no window
        /// shown and fFormTest stays hidden. The loop ends only when Application.Exit or ExitThread
        /// is called. STAThread is required for Windows Forms and for the MessageBox in Check.
        /// </summary>
        [STAThread]
        static void Main()
        {
            frmLanteRo fFormTest = new frmLanteRo();

	        fFormTest.Initialize();
		    Application.Run();
        }
		/// <summary>
		/// The ActFramework created here is not logged on, so BuildFieldDefinitions returns false
		/// until Framework.IsLoggedOn becomes true. settings must already exist, because only its
		/// ShowSplash is set here.
		/// </summary>
		public void Initialize()
		{
		    this.settings.ShowSplash = true ;
		    this.isEditing = false;
		    this.isDirty = false ;
		    this.Framework = new ActFramework ();
		}

        private void OnFormLoad(object sender, System.EventArgs e)
        {
	    }

        /// <summary>
        /// Builds two outputs from the host's contact field descriptors. Columns whose name
        /// contains "meta_" get fieldNames indices 148, 149 and so on, in sorted label order, and
        /// their labels are appended to sIncoming, each followed by '#'. Other columns that
        /// fieldNames knows by "Table.Column" are written after a '~' as index, newline, label,
        /// newline, in ascending index order. Dependency and calculated fields are left out of both
        /// outputs.
        /// </summary>
        public bool BuildFieldDefinitions (ref string sIncoming )
        {
		    try
		    {
		        ContactFieldDescriptor[] arrContactFieldDescriptors;
		        ContactFieldDescriptor contactFieldDescriptor;
		        string sWriteFile = "";

                if( this.Framework == null || this.Framework.IsLoggedOn != true )
		        {
		            if( this.logger != null )
		                logger.WriteEntry("User not logged on.");
		            return false ;
		        }
		        arrContactFieldDescriptors = this.Framework.Contacts.GetContactFieldDescriptors();
		        if( arrContactFieldDescriptors == null )
		        {
		            if( this.logger != null )
		                logger.WriteEntry("No contact fields were found!");
		            return false ;
		        }
		        string sSQLColumn;
                SortedList olsDescriptor = new SortedList();
                SortedList olsDefaultDescriptor = new SortedList();

		        // If fieldNames or fieldDisplayNames is still null here, the exception is caught
		        // and the method returns false. In this file, SetUserSelectedFields is the call
		        // that creates fieldNames.
		        if( this.fieldNames.Count != 0 || this.fieldDisplayNames.Count != 0 )
		        {
		            this.fieldNames.Clear();
		            this.fieldNames.Populate();
		            this.fieldDisplayNames.Clear();
		            this.fieldDisplayNames.Populate();
		        }
		        else
		        {
		            this.fieldNames.Populate();
		            this.fieldDisplayNames.Populate();
		        }
		        int iInitDescriptorCount = 148 ;
                                        
                // Labels have the form "DisplayName [ColumnName] TableName", all trimmed. For
                // example, display "Region", column "meta_region" and table "TBL_CONTACT" give the
                // label "Region [meta_region] TBL_CONTACT", mapped to "TBL_CONTACT.meta_region".
                for( int iDescriptorCount = 0; iDescriptorCount < arrContactFieldDescriptors.GetLength( 0 ); iDescriptorCount++ )
                {
                    contactFieldDescriptor = arrContactFieldDescriptors[iDescriptorCount];
                    if( contactFieldDescriptor.ColumnName.Length == 0)
                        continue;
                    // IndexOf matches "meta_" anywhere in the column name, not only at the start.
                    // Because of the continue, such columns never reach the default lookup below.
                    if( contactFieldDescriptor.ColumnName.IndexOf ( "meta_", 0 )  >= 0 )
                    {
                        if( contactFieldDescriptor.ACTFieldType != FieldDataType.Dependency  && contactFieldDescriptor.ACTFieldType != FieldDataType.CalculatedValue )
                        {
                            sSQLColumn = contactFieldDescriptor.TableName.Trim() + "." + contactFieldDescriptor.ColumnName.Trim();
                            // SortedList.Add throws ArgumentException on a duplicate label. The
                            // catch then returns false; sIncoming is not yet changed at that
                            // point, but the catalogs have already been reset.
                            olsDescriptor.Add(contactFieldDescriptor.DisplayName.Trim() + " [" + contactFieldDescriptor.ColumnName.Trim() + "] " + contactFieldDescriptor.TableName.Trim(), sSQLColumn );
                        }
                        continue;
                    }
                    int iDefDescr = -1;
                    // FindKey returns, through iDefDescr, the index that fieldNames holds for
                    // "Table.Column". A descriptor that is neither a meta_ column nor found here
                    // is left out.
                    if( this.fieldNames.FindKey( contactFieldDescriptor.TableName.Trim() + "." +contactFieldDescriptor.ColumnName.Trim(), ref iDefDescr ) == true && iDefDescr != -1 )
                    {
                        if( contactFieldDescriptor.ACTFieldType != FieldDataType.Dependency  && contactFieldDescriptor.ACTFieldType != FieldDataType.CalculatedValue )
                        {
                            sSQLColumn = contactFieldDescriptor.TableName.Trim() + "." + contactFieldDescriptor.ColumnName.Trim();
                            // The list is keyed by that int index, so two descriptors resolving to
                            // the same index also make Add throw.
                            olsDefaultDescriptor.Add( iDefDescr, contactFieldDescriptor.DisplayName.Trim() + " [" + contactFieldDescriptor.ColumnName.Trim() + "] " + contactFieldDescriptor.TableName.Trim()  );
                        }
                        continue;
                    }
                }
                string sWriteFileTemp;

                // SortedList keeps the int keys in ascending order. For indices 7 and 3, the text
                // is "3", newline, label, newline, followed by the same for 7.
                for( int iCount = 0; iCount < olsDefaultDescriptor.Count; iCount++ )
                {
                    sWriteFileTemp = null;
                    sWriteFileTemp = olsDefaultDescriptor.GetKey( iCount ).ToString() + "\n" + olsDefaultDescriptor.GetByIndex( iCount ).ToString();
                    sWriteFile = sWriteFile + sWriteFileTemp + "\n" ;
                }

                // Meta fields are numbered in the SortedList's string order of their labels, so
                // with labels "Alpha ..." and "Beta ..." Alpha gets 148 and Beta gets 149. The ref
                // string keeps whatever the caller passed in and has each label and its '#'
                // appended.
                for( int iCount = 0; iCount < olsDescriptor.Count; iCount++ )
                {
                    this.fieldNames.Set( iInitDescriptorCount, olsDescriptor.GetByIndex( iCount ).ToString() );
                    iInitDescriptorCount++;
                    sIncoming = sIncoming + olsDescriptor.GetKey( iCount ) + "#" ;
                }
                // The result is the caller's prefix, then the meta labels each ended by '#', then
                // a single '~', then the default-field block. For example: "Alpha [meta_a] T#~3",
                // newline, "Name [name] T", newline.
                sIncoming = sIncoming + "~" + sWriteFile;

                // The serialized string is logged at most once per instance. After the first log,
                // hasReportedLength stays true, and lastLength changes only inside this branch.
                if( (sIncoming.Length != this.lastLength) &&  (this.hasReportedLength == false) )
                {
                    this.hasReportedLength = true;
                    this.lastLength = sIncoming.Length;
                    if( this.logger != null )
                        logger.WriteEntry("Contact query SQL data stored in Sortedlist (std. flat file?):  serialized " + sIncoming + ".");
                }
            
		        return true;
		    }
		    catch( Exception e )
		    {
		        if( this.logger != null )
		            logger.WriteEntry("Failed get contact field descriptors." + e.Message + "." );
		        return false ;
		    }
        }
    }
}
