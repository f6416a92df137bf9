/*
 * Looks up ACT contacts or companies from a phone-style search string and keeps the resulting
 * lookup so callers can read counts and records afterwards. SearchContacts turns the input into a
 * Criteria array through BuildCriteriaFromInput. That method picks the value, default, cross or
 * field builder from the shape of the input; the last three make each criterion through
 * BuildCriteria, and every builder closes its chain with End. SearchCompanies builds its own fixed
 * four-column criteria instead. Only after a successful search do GetContact, GetCompany and
 * GetContacts have a lookup to read, and a logged-on framework must be supplied first through
 * SetFramework or the framework constructor.
 */
using System;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Lookups;
using Act.Framework.Companies;
using Act.Shared.Collections;
using System.ComponentModel;


namespace LanteRo
{
	/// <summary>
	/// This class do the Lookup of the Companies or contacts, in ACT2005
	/// </summary>
	public class ContactSearch
	{
		/// <summary>
		/// Set by a successful search; SearchContacts may report one more than the list size, see
		/// there.
		/// </summary>
		protected int companyCount;
		protected int contactCount;
		/// <summary>
		/// Used as 0/1 switches. BuildCriteriaFromInput only ever sets them to 1, and only the
		/// constructors or the public properties set them back to 0, so a value from one search
		/// carries over to the next.
		/// </summary>
		protected int searchAll;
		protected int isMultiWord;
		protected int singleTermMode;

		/// <summary>
		/// Raised by a successful search and lowered again when GetContact or GetCompany fails, so
		/// they tell whether the stored lookup can be read.
		/// </summary>
		protected bool contactsFound;
		protected bool companiesFound;

		private ActFramework m_PxManager;
		private FileLogger m_LogOutput;

		// Lookup object
		protected Act.Framework.Lookups.ContactLookup contactLookup = null;
		protected Act.Framework.Lookups.CompanyLookup companyLookup = null;

		/// <summary>
		/// Translated by ToOperator; the names do not match one to one, since Contains becomes
		/// EqualTo and StartsWith becomes GreaterThan.
		/// </summary>
		protected enum ComparisonKind
		{
			Exact,
			NotExact,
			Contains,
			StartsWith
		}

		/// <summary>
		/// Translated by ToLogicalOperator: Outer to And, Inner to Or, Single to End, which every
		/// builder puts on the last criterion of its array.
		/// </summary>
		protected enum ConnectorKind
		{
			Outer,
			Inner,
			Single
		}
		
		/// <summary>
		/// Recreated on every BuildCriteriaFromInput call and used only to split the input on '|'.
		/// </summary>
		protected ContactRecord tokenizer = null;
		/// <summary>
		/// Maps an int field code to the column name that BuildCriteria hands to GetCriteriaColumn.
		/// </summary>
		private CodeDictionary m_oPhoneString = new CodeDictionary();
		/// <summary>
		/// Filled by BuildDefaultCriteria with the codes it iterates over.
		/// </summary>
		private int[] m_iPhoneField = null;
		/// <summary>
		/// Passed to BuildFieldCriteria for multi-word input.
		/// </summary>
		private int[] m_iPhonePhoneField = new int[]{ 4, 2, 39 };

		/// <summary>
		/// Leaves the framework unset, so SetFramework must be called before searching or both
		/// searches return 0.
		/// </summary>
		public ContactSearch()
		{
			companyCount = 0;
			contactCount = 0;

			companyLookup = null;
			contactLookup = null;

			contactsFound = false;
			companiesFound = false;

			IsMultiWord = 0;
			SearchAll = 0;
			SingleTermMode = 0;
		}

		~ContactSearch()
		{
			companyCount = 0;
			contactCount = 0;

			companyLookup = null;
			contactLookup = null;

			contactsFound = false;
			companiesFound = false;
		}

		/// <summary>
		/// Optional; every log call in this class checks for null first, so without a logger
		/// failures pass silently.
		/// </summary>
		public void SetLogger(FileLogger ALogInput)
		{
			m_LogOutput = ALogInput;
		}

		public ContactSearch(ActFramework actfm)
		{
			companyCount = 0;
			contactCount = 0;

			companyLookup = null;
			contactLookup = null;

			contactsFound = false;
			companiesFound = false;

			IsMultiWord = 0;
			SearchAll = 0;
			SingleTermMode = 0;
			SetFramework(actfm);
		}

		public void SetFramework(ActFramework ActFramework)
		{
			this.m_PxManager = ActFramework;
		}

		/// <summary>
		/// Returns 1 when at least one contact matched, and 0 when not logged on, when no criteria
		/// could be built, when nothing matched or on any exception.
		/// </summary>
		public int SearchContacts(String sPhoneNumber, bool bCanFormat)
		{
			try
			{
				if ((null == m_PxManager) || (false == m_PxManager.IsLoggedOn))
				{
					if ((m_LogOutput != null))
						m_LogOutput.WriteEntry("[PxLookup:LookupContactsReplace] ACT! is not connected");

					return 0;
				}

				// Build the proper Criteria object
				Criteria[] criteriaToSearch = BuildCriteriaFromInput(sPhoneNumber, bCanFormat);

				// Null comes from a blank first part of the input or from an exception inside the
				// builders.
				if (null == criteriaToSearch)
					return 0;
		
				// Get the lookup object for this search
				ContactLookup lookup = m_PxManager.Lookups.LookupContactsReplace(criteriaToSearch, true, false);

				if (null == lookup)
					return 0;
				
				// Get the number of contacts
				int iContactNum = lookup.GetContacts(null).Count;
				if ((null != lookup) && (null != lookup.GetContacts(null)))
					if (0 != iContactNum)
					{
						this.SetContacts(lookup);
						// SearchAll is 1 after formatted or empty-input searches, so for example 5
						// matched contacts give ContactCount 6, while GetContact indexes must
						// still stay below the real list size of 5.
						if (SearchAll == 1)
							iContactNum++;
						
						ContactCount = iContactNum;
						contactsFound = true;
						return 1; // It OK
					}
			}
			catch (Exception e)
			{
				if ((m_LogOutput != null))
					m_LogOutput.WriteEntry("[PxLookup:LookupContactsReplace] Exception: " + e.Message + ".");

				return 0; // Error
			}
			return 0;
		}

		/// <summary>
		/// Matches the number exactly against the company Phone, Cell, Switchboard and Fax columns.
		/// Returns 1 with results, 0 when not logged on or nothing matched, and -1 only after an
		/// exception, unlike SearchContacts which returns 0 there.
		/// </summary>
		public int SearchCompanies(String sPhoneNumber)
		{
			try
			{
				if ((null == m_PxManager) || (false == m_PxManager.IsLoggedOn))
				{
					if ((m_LogOutput != null))
						m_LogOutput.WriteEntry("[PxLookup:LookupCompaniesReplace] Act is not connected");
					return 0;
				}
				// This is a cheap way to build the criteria, but it works
				CompanyLookup clookup;
				CriteriaColumn columnToSearch;
				OperatorEnum operatorRule = OperatorEnum.EqualTo;
				LogicalOperator logicalOperator = LogicalOperator.End;
				// Each criterion is joined to the next with And, and the fourth is switched to End
				// to terminate the chain.
				Criteria[] criteria = new Criteria[4];
				
				// Get the criteria column
				columnToSearch = m_PxManager.Lookups.GetCriteriaColumn( "Company", "Phone", true );
				criteria[0] = new Criteria(LogicalOperator.And, 0, 0, columnToSearch, operatorRule, sPhoneNumber);
				
				columnToSearch = m_PxManager.Lookups.GetCriteriaColumn( "Company", "Cell", true );
				criteria[1] = new Criteria(LogicalOperator.And, 0, 0, columnToSearch, operatorRule, sPhoneNumber);
				
				columnToSearch = m_PxManager.Lookups.GetCriteriaColumn( "Company", "Switchboard", true );
				criteria[2] = new Criteria(LogicalOperator.And, 0, 0, columnToSearch, operatorRule, sPhoneNumber);
				
				columnToSearch = m_PxManager.Lookups.GetCriteriaColumn( "Company", "Fax", true );
				criteria[3] = new Criteria(LogicalOperator.And, 0, 0, columnToSearch, operatorRule, sPhoneNumber);
				criteria[3].LogicalOperator = logicalOperator;
				
				// Get the lookup object for this search
				clookup = m_PxManager.Lookups.LookupCompaniesReplace( criteria );
				if (null == clookup)
					return 0;

				// See if we got any company matches
				int iCompanyNum = clookup.GetCompanies(null).Count;
				if ((null != clookup) && (null != clookup.GetCompanies(null)) && (0 != iCompanyNum))
				{
					// The lookup is stored and sorted before the count is published, so GetCompany
					// indexes follow the sorted order.
					this.SortCompanies(clookup);
					CompanyCount = iCompanyNum;
					companiesFound = true;
					return 1; // it Ok
				}
				return 0;
			}
			catch (Exception e)
			{
				if ((m_LogOutput != null))
					m_LogOutput.WriteEntry("[PxLookup:LookupCompaniesReplace] Exception: " + e.Message + ".");
			}
			return -1; // Error
		}

		/// <summary>
		/// Any failure, including a null lookup before a successful search or an index outside the
		/// list, returns null and clears contactsFound, so HasContacts then reports false.
		/// </summary>
		public Act.Framework.Contacts.Contact GetContact(int index)
		{
			try
			{
				return contactLookup.GetContacts(null)[index];
			}
			catch (Exception e)
			{
				contactsFound = false;
				
				return null;
			}
		}

		/// <summary>
		/// Same contract as GetContact, applied to the company lookup stored by SortCompanies.
		/// </summary>
		public Act.Framework.Companies.Company GetCompany(int index)
		{
			try
			{
				return companyLookup.GetCompanies(null)[index];
			}
			catch (Exception e)
			{
				companiesFound = false;

				return null;
			}
		}

		public bool HasContacts()
		{
			return contactsFound;
		}

		public bool HasCompanies()
		{
			return companiesFound;
		}


		/// <summary>
		/// Keeps the lookup as the current company result and sorts its company list ascending in
		/// place, using one SortCriteria built with a null property descriptor. A null argument
		/// leaves the previous lookup in place.
		/// </summary>
		protected void SortCompanies(Act.Framework.Lookups.CompanyLookup localCompany)
		{
			if ((null != localCompany))
			{
				companyLookup = localCompany;
				PropertyDescriptor null_PropertyDescriptor = null;
				Act.Shared.Collections.SortCriteria[] SortListDesc = new Act.Shared.Collections.SortCriteria[1];
				Act.Shared.Collections.SortCriteria SortDesc = new Act.Shared.Collections.SortCriteria(null_PropertyDescriptor, ListSortDirection.Ascending);
				SortListDesc[0] = SortDesc;
				companyLookup.GetCompanies(null).Sort(SortListDesc);
			}
		}

		/// <summary>
		/// A null argument leaves the previous contact lookup in place.
		/// </summary>
		protected void SetContacts(Act.Framework.Lookups.ContactLookup localContact)
		{
			if ((null != localContact))
			{
				contactLookup = localContact;
			}
		}

		protected LogicalOperator ToLogicalOperator(ConnectorKind a_type)
		{
			LogicalOperator sout = LogicalOperator.Or;
			switch (a_type)
			{
				case ConnectorKind.Outer:
					sout = LogicalOperator.And;
					break;

				case ConnectorKind.Inner:
					sout = LogicalOperator.Or;
					break;

				case ConnectorKind.Single:
					sout = LogicalOperator.End;
					break;
			}
			return sout;
		}

		/// <summary>
		/// Unknown kinds fall back to the same operator as Exact.
		/// </summary>
		protected OperatorEnum ToOperator(ComparisonKind a_type)
		{
			OperatorEnum sout;
			switch (a_type)
			{
				case ComparisonKind.Exact:
				{
					sout = OperatorEnum.EndOfString;
					break;
				}
				case ComparisonKind.NotExact:
				{
					sout = OperatorEnum.NotEqualTo;
					break;
				}
				case ComparisonKind.Contains:
				{
					sout = OperatorEnum.EqualTo;
					break;
				}
				case ComparisonKind.StartsWith:
				{
					sout = OperatorEnum.GreaterThan;
					break;
				}
				default:
				{
					sout = OperatorEnum.EndOfString;
					break;
				}
			}
			return sout;
		}

		/// <summary>
		/// Builds one criterion. The field code becomes a column name through m_oPhoneString and
		/// then a framework column, and both kinds are translated to framework enums; the two flag
		/// bytes reach Criteria unchanged. Any exception, such as an unknown code or a missing
		/// column, is logged and gives null.
		/// </summary>
		protected Criteria BuildCriteria(byte a_not_flag, byte a_space_flag, ConnectorKind a_type_log, ComparisonKind a_type_op, String a_phonestring, int iColumnDef)
		{
			try
			{
				Criteria criteria_out = null;
				String sColumn = m_oPhoneString.GetName(iColumnDef);

				LogicalOperator lo = ToLogicalOperator(a_type_log);
				OperatorEnum oe = ToOperator(a_type_op);

				CriteriaColumn column_int = m_PxManager.Lookups.GetCriteriaColumn(sColumn, true);

				criteria_out = new Criteria(lo, a_not_flag, a_space_flag, column_int, oe, a_phonestring);
				return criteria_out;
			}
			catch (Exception e)
			{
				if ((m_LogOutput != null))
					m_LogOutput.WriteEntry("Error in Lookup Criteria" );
				return null;
			}
		}

		public int ContactCount
		{
			get
			{
				return contactCount;
			}
			set
			{
				contactCount = value;
			}
		}

		public int CompanyCount
		{
			get
			{
				return companyCount;
			}
			set
			{
				companyCount = value;
			}
		}

		public int SearchAll
		{
			get
			{
				return searchAll;
			}
			set
			{
				searchAll = value;
			}
		}

		public int IsMultiWord
		{
			get
			{
				return isMultiWord;
			}
			set
			{
				isMultiWord = value;
			}
		}

		public int SingleTermMode
		{
			get
			{
				return singleTermMode;
			}
			set
			{
				singleTermMode = value;
			}
		}

		/// <summary>
		/// With bCanFormat true this calls BuildValueCriteria, and an empty trimmed string calls
		/// BuildDefaultCriteria. Otherwise the text before the first '|' is split on spaces: "555
		/// 0100|x" has the first part "555 0100", two words, so BuildFieldCriteria makes 2 × 3 = 6
		/// criteria, while "5550100" is one word and goes to BuildCrossCriteria with codes 4, 2 and
		/// 6. A blank first part leaves the result null.
		/// </summary>
		public Criteria[] BuildCriteriaFromInput(String sPhoneNumber, bool bCanFormat)
		{
			try
			{
				tokenizer = new ContactRecord();
				Criteria[] criteriaToSearch=null;
				// A null input throws here and ends in the catch, which returns null.
				sPhoneNumber = sPhoneNumber.Trim();
					
				if (bCanFormat == true)
				{
					SearchAll = 1;
					criteriaToSearch = BuildValueCriteria(sPhoneNumber);
				}
				else
				{
					if (sPhoneNumber.Length > 0)
					{
						tokenizer.SplitLine(sPhoneNumber, new char[]{ '|' });
						if ( tokenizer.HasParts() == true )
						{
							String sPhonePXFormat = tokenizer.GetFirstPart();
							sPhonePXFormat = sPhonePXFormat.Trim();
							if (sPhonePXFormat.Length != 0)
							{
								SingleTermMode = 1;
									// Let's divide the row phone string in pieces
								String[] sAllPhoneData = sPhonePXFormat.Split(' ');
								if (sAllPhoneData.Length > 1)
								{
									IsMultiWord = 1;
									criteriaToSearch = BuildFieldCriteria(m_iPhonePhoneField, sAllPhoneData);
								}
								else
								{
									SingleTermMode = 1;
									sAllPhoneData[0] = sPhonePXFormat;
									int[] TypeFields = new int[3]{ 4, 2, 6 };
									criteriaToSearch = BuildCrossCriteria(TypeFields, sAllPhoneData);
								}
							}
						}
					}
					else
					{
						SearchAll = 1;
						criteriaToSearch = BuildDefaultCriteria();
					}
				}
				return criteriaToSearch;
			}
			catch (Exception e)
			{
				if ((m_LogOutput != null))
					m_LogOutput.WriteEntry("[PxLookup:GetCriteriaToSearch] Exception: " + e.Message + ".");
				return null; // Error
			}
		}

		/// <summary>
		/// One StringContains criterion on the Phonex_Phonenumber column; as the only element it is
		/// also the last, so its operator is reset to End.
		/// </summary>
		protected Criteria[] BuildValueCriteria(String sPhone)
		{
			int iCriteriaCount = 1;
			Criteria[] criteriaToSearch = new Criteria[iCriteriaCount];		
					
			// Get the criteria column
			CriteriaColumn columnToSearch = m_PxManager.Lookups.GetCriteriaColumn("Phonex_Phonenumber", true);
			criteriaToSearch[0] = new Criteria(LogicalOperator.Or, 0, 0, columnToSearch, OperatorEnum.StringContains,
				sPhone);
			criteriaToSearch[(iCriteriaCount - 1)].LogicalOperator = LogicalOperator.End;

			return criteriaToSearch;
		}

		/// <summary>
		/// Three Contains criteria, one for each code in m_iPhoneField, each matching the literal
		/// text "NULL", joined with Or and closed with End. Any exception returns null without
		/// logging.
		/// </summary>
		protected Criteria[] BuildDefaultCriteria()
		{
			try
			{
				int iCriteriaCount = 3;
				Criteria[] criteriaToSearch = new Criteria[iCriteriaCount];
				m_iPhoneField = new int[]{ 4, 2, 39 };
				for (int i1=0; i1<iCriteriaCount; i1++ )
				{
					criteriaToSearch[i1] = this.BuildCriteria((byte) 0,
										   (byte) 0,
										   ConnectorKind.Inner,
										   ComparisonKind.Contains,
										   "NULL",
										   m_iPhoneField[i1]);
				}
				criteriaToSearch[iCriteriaCount - 1].LogicalOperator = LogicalOperator.End;
				return criteriaToSearch;
			}
			catch (Exception e)
			{
				return null;
			}
		}//BuildDefaultCriteria

		/// <summary>
		/// Makes one criterion per word and field code, word first: the index is word × field count
		/// + field. One word with codes {4, 2, 6} gives 3 StartsWith criteria joined with Or, and
		/// the last is closed with End.
		/// </summary>
		protected Criteria[] BuildCrossCriteria(int[] TypeFields, String[] sAllPhone)
		{
			try
			{
				int CriteriaCount = TypeFields.Length*sAllPhone.Length;
				Criteria[] criteriaToSearch = new Criteria[CriteriaCount];
				
				LogicalOperator la = LogicalOperator.End;
				int iCount = 0;
				for (int iPhoneNumber=0; iPhoneNumber < sAllPhone.Length; iPhoneNumber++ )
				{
					for (int iPhoneType=0; iPhoneType < TypeFields.Length; iPhoneType++ )
					{
						criteriaToSearch[iCount] = this.BuildCriteria((byte) 0,
											       (byte) 0,
											       ConnectorKind.Inner,
											       ComparisonKind.StartsWith,
											       sAllPhone[iPhoneNumber],
											       TypeFields[iPhoneType]);
						iCount++;
					}
				}
				criteriaToSearch[CriteriaCount - 1].LogicalOperator = la;
				return criteriaToSearch;
			}
			catch (Exception e)
			{
				if ((m_LogOutput != null))
					m_LogOutput.WriteEntry("[PxLookup:BuildCrossCriteria] Exception: " + e.Message + ".");
				return null;
			}
		}

		/// <summary>
		/// Like BuildCrossCriteria, but each field code gets its own flags and connector, using the
		/// codes {4, 2, 39} set at the start. For each word, code 4 gets the not flag and Or, code
		/// 2 gets Or, and code 39 gets the space flag and And. Two words thus yield Or, Or, And,
		/// Or, Or, End once the last one is forced to End.
		/// </summary>
		protected Criteria[] BuildFieldCriteria(int[] TypeFields, String[] sAllPhone)
		{
			try
			{
				TypeFields = new int[]{ 4, 2, 39 };

				int CriteriaCount = TypeFields.Length*sAllPhone.Length;
				Criteria[] criteriaToSearch = new Criteria[CriteriaCount];
				
				int iCount = 0;
				for (int iPhoneNumber=0; iPhoneNumber < sAllPhone.Length; iPhoneNumber++ )
				{
					for (int iPhoneType=0; iPhoneType < TypeFields.Length; iPhoneType++, iCount++ )
					{
						switch ( TypeFields[iPhoneType] )
						{
							case 4:
								criteriaToSearch[iCount] = this.BuildCriteria((byte) 1,
													       (byte) 0,
													       ConnectorKind.Inner,
													       ComparisonKind.StartsWith,
													       sAllPhone[iPhoneNumber],
													       TypeFields[iPhoneType]);
								break;												
							case 2:
								criteriaToSearch[iCount] = this.BuildCriteria((byte) 0,
													       (byte) 0,
													       ConnectorKind.Inner,
													       ComparisonKind.StartsWith,
													       sAllPhone[iPhoneNumber],
													       TypeFields[iPhoneType]);
								break;
							case 6:
							case 39:
								criteriaToSearch[iCount] = this.BuildCriteria((byte) 0,
												      (byte) 1,
												      ConnectorKind.Outer,
												      ComparisonKind.StartsWith,
												      sAllPhone[iPhoneNumber],
												      TypeFields[iPhoneType]);
								break;
							default:
								break;
						}
					}
				}
				criteriaToSearch[CriteriaCount - 1].LogicalOperator = LogicalOperator.End;

				return criteriaToSearch;
			}
			catch (Exception e)
			{
				if ((m_LogOutput != null))
					m_LogOutput.WriteEntry("[PxLookup:BuildFieldCriteria] Exception: " + e.Message + ".");
				return null;
			}
		}

		/// <summary>
		/// Reads the stored contact lookup directly, so it throws if no contact search has
		/// succeeded; check HasContacts first.
		/// </summary>
		public Act.Framework.Contacts.ContactList GetContacts()
		{
			return this.contactLookup.GetContacts(null);
		}
	}
}
