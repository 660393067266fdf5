/*
 * Holds one address record as a flat set of private fields behind plain get/set properties, and
 * moves the whole record to and from a CsBinFile as one fixed sequence of values. ReadFromFile and
 * SaveToFile go through the fields in exactly the same order, and that order alone sets where each
 * value sits in the file, since this class writes no names or markers of its own. The order of the
 * properties in the class plays no part in the layout. Both methods return false instead of
 * throwing when the file is null or any read or write throws. Exceptions are logged through
 * CsDebug before the false result is returned.
 */
using System;
using PriteTia.Common;

namespace PriteTia.ACTCommon
{
	/// <summary>
	/// This class stores an ACT address record.
	/// </summary>
	public class ACTAddrRec
	{
		/// <summary>
		/// Each field here is read in ReadFromFile and written in SaveToFile, so adding, removing
		/// or retyping one means changing both methods at the same position. If only one side
		/// changes, every later value in the record and every later record in the file will be read
		/// from the wrong place.
		/// </summary>
		private int		m_nType;
		private int		m_nStatus;
		private string	m_sID;
		private string	m_sRecordCreator;
		private string	m_sLastEditedBy;
		private string	m_sRecordManager;
		private string	m_sCategory;
		private string	m_sNamePrefix;
		private string	m_sNameSuffix;
		private string	m_sFirstName;
		private string	m_sMiddleName;
		private string	m_sLastName;
		private string	m_sFullName;
		private string	m_sSalutation;
		private string	m_sReferredBy;
		private string	m_sCompany;
		private string	m_sDepartment;
		private string	m_sTitle;
		private string	m_sWorkCountry;
		private string	m_sWorkState;
		private string	m_sWorkCity;
		private string	m_sWorkAddr1;
		private string	m_sWorkAddr2;
		private string	m_sWorkAddr3;
		private string	m_sWorkPostal;
		private string	m_sHomeCountry;
		private string	m_sHomeState;
		private string	m_sHomeCity;
		private string	m_sHomeAddr1;
		private string	m_sHomeAddr2;
		private string	m_sHomeAddr3;
		private string	m_sHomePostal;
		private string	m_sWorkPhone;
		private string	m_sHomePhone;
		private string	m_sMobilePhone;
		private string	m_sPager;
		private string	m_sFax;
		private string	m_sAlternatePhone;
		private string	m_sWorkExt;
		private string	m_sHomeExt;
		private string	m_sMobileExt;
		private string	m_sPagerExt;
		private string	m_sFaxExt;
		private string	m_sAlternateExt;
		private string	m_sWorkEmail;
		private string	m_sPersonalEmail;
		private string	m_sWebsite;
		private string	m_sIM;
		private string	m_sSpouse;
		private string	m_sCustom1;
		private string	m_sCustom2;
		private string	m_sCustom3;
		private string	m_sCustom4;
		private string	m_sCustom5;
		private string	m_sCustom6;
		private string	m_sCustom7;
		private string	m_sCustom8;
		private string	m_sCustom9;
		private string	m_sCustom10;
		private string	m_sLastResults;
		private bool	m_bIsUser;
		private bool	m_bIsImported;
		private bool	m_bIsPrivate;
		/// <summary>
		/// The eight dates are kept as raw doubles and passed to and from the file unchanged.
		/// Nothing in this class converts, checks or clamps them, and a new instance holds 0.0 in
		/// each until a read fills it.
		/// </summary>
		private double	m_dblBirthday;
		private double	m_dblCreateDate;
		private double	m_dblEditDate;
		private double	m_dblLastAttemptDate;
		private double	m_dblLastEmailDate;
		private double	m_dblLastMeetDate;
		private double	m_dblLastReachDate;
		private double	m_dblLastLetterDate;
		/// <summary>
		/// The secondary block sits at the very end of each stored record, after the eight dates.
		/// Its last member, m_bSecondaryPrivate, is the final value of the record.
		/// </summary>
		private string	m_sSecondaryFirstName;
		private string	m_sSecondaryLastName;
		private string	m_sSecondaryContact;
		private string	m_sSecondaryCompany;
		private string	m_sSecondaryTitle;
		private string	m_sSecondaryCountry;
		private string	m_sSecondaryState;
		private string	m_sSecondaryCity;
		private string	m_sSecondaryAddr1;
		private string	m_sSecondaryAddr2;
		private string	m_sSecondaryAddr3;
		private string	m_sSecondaryPostal;
		private string	m_sSecondaryWorkPhone;
		private string	m_sSecondaryMobilePhone;
		private string	m_sSecondaryFax;
		private string	m_sSecondaryWorkExt;
		private string	m_sSecondaryEmail;
		private string	m_sSecondaryWebsite;
		private string	m_sSecondaryCategory;
		private bool	m_bSecondaryPrivate;
	
		/// <summary>
		/// Every property only reads or assigns its field, with no checks, so null or empty strings
		/// go straight through. Setting a property has no effect on any file until SaveToFile is
		/// called.
		/// </summary>
		public int		Type					{ get { return m_nType; }						set { m_nType = value; }					}
		public int		Status					{ get { return m_nStatus;  }					set { m_nStatus = value;  }					}
		public string	ID						{ get { return m_sID;  }						set { m_sID = value;  }						}
		public string	RecordCreator			{ get { return m_sRecordCreator;  }				set { m_sRecordCreator = value;  }				}
		public string	LastEditedBy			{ get { return m_sLastEditedBy;  }				set { m_sLastEditedBy = value;  }				}
		public string	RecordManager			{ get { return m_sRecordManager;  }				set { m_sRecordManager = value;  }				}
		public string	Category				{ get { return m_sCategory;  }					set { m_sCategory = value;  }					}
		public string	NamePrefix				{ get { return m_sNamePrefix;  }				set { m_sNamePrefix = value;  }					}
		public string	NameSuffix				{ get { return m_sNameSuffix;  }				set { m_sNameSuffix = value;  }					}
		public string	FirstName				{ get { return m_sFirstName;  }					set { m_sFirstName = value;  }					}
		public string	MiddleName				{ get { return m_sMiddleName;  }				set { m_sMiddleName = value;  }					}
		public string	LastName				{ get { return m_sLastName;  }					set { m_sLastName = value;  }					}
		public string	FullName				{ get { return m_sFullName;  }					set { m_sFullName = value;  }					}
		public string	Salutation				{ get { return m_sSalutation;  }				set { m_sSalutation = value;  }					}
		public string	ReferredBy				{ get { return m_sReferredBy;  }				set { m_sReferredBy = value;  }					}
		public string	Company					{ get { return m_sCompany;  }					set { m_sCompany = value;  }					}
		public string	Department				{ get { return m_sDepartment;  }				set { m_sDepartment = value;  }					}
		public string	Title					{ get { return m_sTitle;  }						set { m_sTitle = value;  }						}
		public string	WorkCountry				{ get { return m_sWorkCountry;  }				set { m_sWorkCountry = value;  }				}
		public string	WorkState				{ get { return m_sWorkState;  }					set { m_sWorkState = value;  }					}
		public string	WorkCity				{ get { return m_sWorkCity;  }					set { m_sWorkCity = value;  }					}
		public string	WorkAddr1				{ get { return m_sWorkAddr1;  }					set { m_sWorkAddr1 = value;  }					}
		public string	WorkAddr2				{ get { return m_sWorkAddr2;  }					set { m_sWorkAddr2 = value;  }					}
		public string	WorkAddr3				{ get { return m_sWorkAddr3;  }					set { m_sWorkAddr3 = value;  }					}
		public string	WorkPostal				{ get { return m_sWorkPostal;  }				set { m_sWorkPostal = value;  }				}
		public string	HomeCountry				{ get { return m_sHomeCountry;  }				set { m_sHomeCountry = value;  }				}
		public string	HomeState				{ get { return m_sHomeState;  }					set { m_sHomeState = value;  }					}
		public string	HomeCity				{ get { return m_sHomeCity;  }					set { m_sHomeCity = value;  }					}
		public string	HomeAddr1				{ get { return m_sHomeAddr1;  }					set { m_sHomeAddr1 = value;  }					}
		public string	HomeAddr2				{ get { return m_sHomeAddr2;  }					set { m_sHomeAddr2 = value;  }					}
		public string	HomeAddr3				{ get { return m_sHomeAddr3;  }					set { m_sHomeAddr3 = value;  }					}
		public string	HomePostal				{ get { return m_sHomePostal;  }				set { m_sHomePostal = value;  }				}
		public string	WorkPhone				{ get { return m_sWorkPhone; }					set { m_sWorkPhone = value; }					}
		public string	HomePhone				{ get { return m_sHomePhone; }					set { m_sHomePhone = value; }					}
		public string	MobilePhone				{ get { return m_sMobilePhone; }				set { m_sMobilePhone = value; }					}
		public string	Pager					{ get { return m_sPager; }						set { m_sPager = value; }						}
		public string	Fax						{ get { return m_sFax; }						set { m_sFax = value; }							}
		public string	AlternatePhone			{ get { return m_sAlternatePhone;  }			set { m_sAlternatePhone = value;  }				}
		public string	WorkExt					{ get { return m_sWorkExt;  }					set { m_sWorkExt = value;  }					}
		public string	HomeExt					{ get { return m_sHomeExt;  }					set { m_sHomeExt = value;  }					}
		public string	MobileExt				{ get { return m_sMobileExt;  }					set { m_sMobileExt = value;  }					}
		public string	FaxExt					{ get { return m_sFaxExt;  }					set { m_sFaxExt = value;  }						}
		public string	PagerExt				{ get { return m_sPagerExt;  }					set { m_sPagerExt = value;  }					}
		public string	AlternateExt			{ get { return m_sAlternateExt;  }				set { m_sAlternateExt = value;  }				}
		public string	WorkEmail				{ get { return m_sWorkEmail;  }					set { m_sWorkEmail = value;  }					}
		public string	PersonalEmail			{ get { return m_sPersonalEmail;  }				set { m_sPersonalEmail = value;  }				}
		public string	Website					{ get { return m_sWebsite;  }					set { m_sWebsite = value;  }					}
		public string	IM						{ get { return m_sIM;  }						set { m_sIM = value;  }							}
		public string	Spouse					{ get { return m_sSpouse;  }					set { m_sSpouse = value;  }						}
		public string	Custom1					{ get { return m_sCustom1;  }					set { m_sCustom1 = value;  }					}
		public string	Custom2					{ get { return m_sCustom2;  }					set { m_sCustom2 = value;  }					}
		public string	Custom3					{ get { return m_sCustom3;  }					set { m_sCustom3 = value;  }					}
		public string	Custom4					{ get { return m_sCustom4;  }					set { m_sCustom4 = value;  }					}
		public string	Custom5					{ get { return m_sCustom5;  }					set { m_sCustom5 = value;  }					}
		public string	Custom6					{ get { return m_sCustom6;  }					set { m_sCustom6 = value;  }					}
		public string	Custom7					{ get { return m_sCustom7;  }					set { m_sCustom7 = value;  }					}
		public string	Custom8					{ get { return m_sCustom8;  }					set { m_sCustom8 = value;  }					}
		public string	Custom9					{ get { return m_sCustom9;  }					set { m_sCustom9 = value;  }					}
		public string	Custom10				{ get { return m_sCustom10;  }					set { m_sCustom10 = value;  }					}
		public string	LastResults				{ get { return m_sLastResults;  }				set { m_sLastResults = value;  }				}
		public bool		IsUser					{ get { return m_bIsUser;  }					set { m_bIsUser = value;  }						}
		public bool		IsImported				{ get { return m_bIsImported;  }				set { m_bIsImported = value;  }					}
		public bool		IsPrivate				{ get { return m_bIsPrivate;  }					set { m_bIsPrivate = value;  }					}
		public double	Birthday				{ get { return m_dblBirthday;  }				set { m_dblBirthday = value;  }					}
		public double	CreateDate				{ get { return m_dblCreateDate;  }				set { m_dblCreateDate = value;  }				}
		public double	EditDate				{ get { return m_dblEditDate;  }				set { m_dblEditDate = value;  }					}
		public double	LastAttemptDate			{ get { return m_dblLastAttemptDate;  }			set { m_dblLastAttemptDate = value;  }			}
		public double	LastEmailDate			{ get { return m_dblLastEmailDate;  }			set { m_dblLastEmailDate = value;  }			}
		public double	LastMeetDate			{ get { return m_dblLastMeetDate;  }			set { m_dblLastMeetDate = value;  }				}
		public double	LastReachDate			{ get { return m_dblLastReachDate;  }			set { m_dblLastReachDate = value;  }			}
		public double	LastLetterDate			{ get { return m_dblLastLetterDate;  }			set { m_dblLastLetterDate = value;  }			}
		public string	SecondaryFirstName		{ get { return m_sSecondaryFirstName;  }		set { m_sSecondaryFirstName = value;  }			}
		public string	SecondaryLastName		{ get { return m_sSecondaryLastName;  }			set { m_sSecondaryLastName = value;  }			}
		public string	SecondaryContact		{ get { return m_sSecondaryContact; }			set { m_sSecondaryContact = value; }			}
		public string	SecondaryCompany		{ get { return m_sSecondaryCompany;  }			set { m_sSecondaryCompany = value;  }			}
		public string	SecondaryTitle			{ get { return m_sSecondaryTitle;  }			set { m_sSecondaryTitle = value;  }				}
		public string	SecondaryCountry		{ get { return m_sSecondaryCountry;  }			set { m_sSecondaryCountry = value;  }			}
		public string	SecondaryState			{ get { return m_sSecondaryState;  }			set { m_sSecondaryState = value;  }				}
		public string	SecondaryCity			{ get { return m_sSecondaryCity;  }				set { m_sSecondaryCity = value;  }				}
		public string	SecondaryAddr1			{ get { return m_sSecondaryAddr1;  }			set { m_sSecondaryAddr1 = value;  }				}
		public string	SecondaryAddr2			{ get { return m_sSecondaryAddr2;  }			set { m_sSecondaryAddr2 = value;  }				}
		public string	SecondaryAddr3			{ get { return m_sSecondaryAddr3;  }			set { m_sSecondaryAddr3 = value;  }				}
		public string	SecondaryPostal			{ get { return m_sSecondaryPostal;  }			set { m_sSecondaryPostal = value;  }			}
		public string	SecondaryWorkPhone		{ get { return m_sSecondaryWorkPhone;  }		set { m_sSecondaryWorkPhone = value;  }			}
		public string	SecondaryMobilePhone	{ get { return m_sSecondaryMobilePhone;  }		set { m_sSecondaryMobilePhone = value;  }		}
		public string	SecondaryFax			{ get { return m_sSecondaryFax;  }				set { m_sSecondaryFax = value;  }				}
		public string	SecondaryWorkExt		{ get { return m_sSecondaryWorkExt;  }			set { m_sSecondaryWorkExt = value; }			}
		public string	SecondaryEmail			{ get { return m_sSecondaryEmail;  }			set { m_sSecondaryEmail = value;  }				}
		public string	SecondaryWebsite		{ get { return m_sSecondaryWebsite;  }			set { m_sSecondaryWebsite = value;  }			}
		public string	SecondaryCategory		{ get { return m_sSecondaryCategory;  }			set { m_sSecondaryCategory = value;  }			}
		public bool		IsSecondaryPrivate		{ get { return m_bSecondaryPrivate;  }			set { m_bSecondaryPrivate = value;  }			}

		/// <summary>
		/// This method reads a single record from the file new format
		/// </summary>
		/// <param name="pFile">This is the file to read from</param>
		/// <returns>True if successful, false on an error</returns>
		public bool	ReadFromFile(CsBinFile pFile)
		{
			// A null file gives false at once, without logging, and leaves every field as it was.
			if(pFile==null) return false;
			// Each read writes straight into its field through ref. If a read throws part way, the
			// fields read before it already hold new values while later fields keep their old
			// ones, so a false result can leave the object holding a mix of two records.
			try
			{
				// The record opens with the two 32-bit integers Type and Status. Every string
				// field follows them.
				pFile.ReadInt32(ref m_nType);
				pFile.ReadInt32(ref m_nStatus);
				pFile.ReadString(ref m_sID);
				pFile.ReadString(ref m_sRecordCreator);
				pFile.ReadString(ref m_sLastEditedBy);
				pFile.ReadString(ref m_sRecordManager);
				pFile.ReadString(ref m_sCategory);
				pFile.ReadString(ref m_sNamePrefix);
				pFile.ReadString(ref m_sNameSuffix);
				pFile.ReadString(ref m_sFirstName);
				pFile.ReadString(ref m_sMiddleName);
				pFile.ReadString(ref m_sLastName);
				pFile.ReadString(ref m_sFullName);
				pFile.ReadString(ref m_sSalutation);
				pFile.ReadString(ref m_sReferredBy);
				pFile.ReadString(ref m_sCompany);
				pFile.ReadString(ref m_sDepartment);
				pFile.ReadString(ref m_sTitle);
				pFile.ReadString(ref m_sWorkCountry);
				pFile.ReadString(ref m_sWorkState);
				pFile.ReadString(ref m_sWorkCity);
				pFile.ReadString(ref m_sWorkAddr1);
				pFile.ReadString(ref m_sWorkAddr2);
				pFile.ReadString(ref m_sWorkAddr3);
				pFile.ReadString(ref m_sWorkPostal);
				pFile.ReadString(ref m_sHomeCountry);
				pFile.ReadString(ref m_sHomeState);
				pFile.ReadString(ref m_sHomeCity);
				pFile.ReadString(ref m_sHomeAddr1);
				pFile.ReadString(ref m_sHomeAddr2);
				pFile.ReadString(ref m_sHomeAddr3);
				pFile.ReadString(ref m_sHomePostal);
				pFile.ReadString(ref m_sWorkPhone);
				pFile.ReadString(ref m_sHomePhone);
				pFile.ReadString(ref m_sMobilePhone);
				pFile.ReadString(ref m_sPager);
				pFile.ReadString(ref m_sFax);
				pFile.ReadString(ref m_sAlternatePhone);
				// In the file the extensions come in the order fax, pager, work, home, mobile,
				// alternate, which is not the order the properties are declared in. SaveToFile
				// writes them in this same order, so the two lists must be kept matched.
				pFile.ReadString(ref m_sFaxExt);
				pFile.ReadString(ref m_sPagerExt);
				pFile.ReadString(ref m_sWorkExt);
				pFile.ReadString(ref m_sHomeExt);
				pFile.ReadString(ref m_sMobileExt);
				pFile.ReadString(ref m_sAlternateExt);
				pFile.ReadString(ref m_sWorkEmail);
				pFile.ReadString(ref m_sPersonalEmail);
				pFile.ReadString(ref m_sWebsite);
				pFile.ReadString(ref m_sIM);
				pFile.ReadString(ref m_sSpouse);
				pFile.ReadString(ref m_sCustom1);
				pFile.ReadString(ref m_sCustom2);
				pFile.ReadString(ref m_sCustom3);
				pFile.ReadString(ref m_sCustom4);
				pFile.ReadString(ref m_sCustom5);
				pFile.ReadString(ref m_sCustom6);
				pFile.ReadString(ref m_sCustom7);
				pFile.ReadString(ref m_sCustom8);
				pFile.ReadString(ref m_sCustom9);
				pFile.ReadString(ref m_sCustom10);
				// LastResults is the last of the 63 strings between Status and the three flags
				// below.
				pFile.ReadString(ref m_sLastResults);
				// Three booleans follow the strings: IsUser, IsImported, then IsPrivate.
				pFile.ReadBool(ref m_bIsUser);
				pFile.ReadBool(ref m_bIsImported);
				pFile.ReadBool(ref m_bIsPrivate);
				// Eight doubles follow the flags. They start with Birthday, CreateDate and
				// EditDate, then the five last-contact dates in the order shown.
				pFile.ReadDouble(ref m_dblBirthday);
				pFile.ReadDouble(ref m_dblCreateDate);
				pFile.ReadDouble(ref m_dblEditDate);
				pFile.ReadDouble(ref m_dblLastAttemptDate);
				pFile.ReadDouble(ref m_dblLastEmailDate);
				pFile.ReadDouble(ref m_dblLastMeetDate);
				pFile.ReadDouble(ref m_dblLastReachDate);
				pFile.ReadDouble(ref m_dblLastLetterDate);
				// From here to m_sSecondaryCategory are the 19 secondary strings. Only the closing
				// flag below them has its read result checked.
				pFile.ReadString(ref m_sSecondaryFirstName);
				pFile.ReadString(ref m_sSecondaryLastName);
				pFile.ReadString(ref m_sSecondaryContact);
				pFile.ReadString(ref m_sSecondaryCompany);
				pFile.ReadString(ref m_sSecondaryTitle);
				pFile.ReadString(ref m_sSecondaryCountry);
				pFile.ReadString(ref m_sSecondaryState);
				pFile.ReadString(ref m_sSecondaryCity);
				pFile.ReadString(ref m_sSecondaryAddr1);
				pFile.ReadString(ref m_sSecondaryAddr2);
				pFile.ReadString(ref m_sSecondaryAddr3);
				pFile.ReadString(ref m_sSecondaryPostal);
				pFile.ReadString(ref m_sSecondaryWorkPhone);
				pFile.ReadString(ref m_sSecondaryMobilePhone);
				pFile.ReadString(ref m_sSecondaryFax);
				pFile.ReadString(ref m_sSecondaryWorkExt);
				pFile.ReadString(ref m_sSecondaryEmail);
				pFile.ReadString(ref m_sSecondaryWebsite);
				pFile.ReadString(ref m_sSecondaryCategory);
				// This flag is the last value in a record. Reading several records from one file
				// depends on each read stopping exactly here. A failed read leaves the file at its
				// end, so a record that fails part way fails this read too.
				if(pFile.ReadBool(ref m_bSecondaryPrivate) == false)
				{
					// The read calls above throw or complete; their return values are not
					// inspected. Only this final flag read turns a failure that does not throw
					// into a false result. A caller reading a run of records can stop at the first
					// false.
					return false;
				}
			}
			catch (Exception eIn)
			{
				// The exception is logged with the tag "Aborted" and this method's name, then
				// swallowed. Callers only ever see the bool and cannot tell a null file, a failed
				// final read and an exception apart.
				CsDebug.LogExceptionAndStackTrace(eIn, "Aborted", "ACTAddrRec.ReadFromFile");	
				return false;
			}
			// True means every field was read. It does not check that the values make sense.
			return true;
		}

		/// <summary>
		/// This method writes a single record to the file new format
		/// </summary>
		/// <param name="pFile">This is the file to save to</param>
		/// <returns>True if successful, false on an error</returns>
		public bool	SaveToFile(CsBinFile pFile)
		{
			// A null file gives false without logging. Nothing is written in that case.
			if(pFile==null) return false;
			// A throw part way through leaves the values written before it in the file. This
			// method does not undo them, so the file can end with a partial record that a later
			// ReadFromFile would read out of step.
			try
			{
				// The writes follow ReadFromFile field for field, starting with the two integers.
				// For example, a record saved with Type 3 and Status 1 reads back with those
				// numbers in the same two fields only because both methods begin with these two
				// Int32 values.
				pFile.WriteInt32(m_nType);
				pFile.WriteInt32(m_nStatus);
				pFile.WriteString(m_sID);
				pFile.WriteString(m_sRecordCreator);
				pFile.WriteString(m_sLastEditedBy);
				pFile.WriteString(m_sRecordManager);
				pFile.WriteString(m_sCategory);
				pFile.WriteString(m_sNamePrefix);
				pFile.WriteString(m_sNameSuffix);
				pFile.WriteString(m_sFirstName);
				pFile.WriteString(m_sMiddleName);
				pFile.WriteString(m_sLastName);
				pFile.WriteString(m_sFullName);
				pFile.WriteString(m_sSalutation);
				pFile.WriteString(m_sReferredBy);
				pFile.WriteString(m_sCompany);
				pFile.WriteString(m_sDepartment);
				pFile.WriteString(m_sTitle);
				pFile.WriteString(m_sWorkCountry);
				pFile.WriteString(m_sWorkState);
				pFile.WriteString(m_sWorkCity);
				pFile.WriteString(m_sWorkAddr1);
				pFile.WriteString(m_sWorkAddr2);
				pFile.WriteString(m_sWorkAddr3);
				pFile.WriteString(m_sWorkPostal);
				pFile.WriteString(m_sHomeCountry);
				pFile.WriteString(m_sHomeState);
				pFile.WriteString(m_sHomeCity);
				pFile.WriteString(m_sHomeAddr1);
				pFile.WriteString(m_sHomeAddr2);
				pFile.WriteString(m_sHomeAddr3);
				pFile.WriteString(m_sHomePostal);
				// The six phone numbers are written after the home address. They appear in the
				// same sequence as in ReadFromFile: work, home, mobile, pager, fax, alternate.
				pFile.WriteString(m_sWorkPhone);
				pFile.WriteString(m_sHomePhone);
				pFile.WriteString(m_sMobilePhone);
				pFile.WriteString(m_sPager);
				pFile.WriteString(m_sFax);
				pFile.WriteString(m_sAlternatePhone);
				// The extensions go fax, pager, work, home, mobile, alternate, matching the read
				// order in ReadFromFile rather than the property order.
				pFile.WriteString(m_sFaxExt);
				pFile.WriteString(m_sPagerExt);
				pFile.WriteString(m_sWorkExt);
				pFile.WriteString(m_sHomeExt);
				pFile.WriteString(m_sMobileExt);
				pFile.WriteString(m_sAlternateExt);
				pFile.WriteString(m_sWorkEmail);
				pFile.WriteString(m_sPersonalEmail);
				pFile.WriteString(m_sWebsite);
				pFile.WriteString(m_sIM);
				pFile.WriteString(m_sSpouse);
				// The ten custom strings are written in numeric order, Custom1 through Custom10.
				// That order must match the reads, or custom values will land in the wrong slots
				// when loaded.
				pFile.WriteString(m_sCustom1);
				pFile.WriteString(m_sCustom2);
				pFile.WriteString(m_sCustom3);
				pFile.WriteString(m_sCustom4);
				pFile.WriteString(m_sCustom5);
				pFile.WriteString(m_sCustom6);
				pFile.WriteString(m_sCustom7);
				pFile.WriteString(m_sCustom8);
				pFile.WriteString(m_sCustom9);
				pFile.WriteString(m_sCustom10);
				pFile.WriteString(m_sLastResults);
				// The three flags are written here, between the last string and the first date.
				// The reader expects exactly three booleans at this point.
				pFile.WriteBool(m_bIsUser);
				pFile.WriteBool(m_bIsImported);
				pFile.WriteBool(m_bIsPrivate);
				// The eight dates are written as doubles in the same order the reader expects,
				// from Birthday to LastLetterDate.
				pFile.WriteDouble(m_dblBirthday);
				pFile.WriteDouble(m_dblCreateDate);
				pFile.WriteDouble(m_dblEditDate);
				pFile.WriteDouble(m_dblLastAttemptDate);
				pFile.WriteDouble(m_dblLastEmailDate);
				pFile.WriteDouble(m_dblLastMeetDate);
				pFile.WriteDouble(m_dblLastReachDate);
				pFile.WriteDouble(m_dblLastLetterDate);
				// The secondary block starts here, after the dates. Inserting a new field before
				// this point moves every secondary value and the final flag.
				pFile.WriteString(m_sSecondaryFirstName);
				pFile.WriteString(m_sSecondaryLastName);
				pFile.WriteString(m_sSecondaryContact);
				pFile.WriteString(m_sSecondaryCompany);
				pFile.WriteString(m_sSecondaryTitle);
				pFile.WriteString(m_sSecondaryCountry);
				pFile.WriteString(m_sSecondaryState);
				pFile.WriteString(m_sSecondaryCity);
				pFile.WriteString(m_sSecondaryAddr1);
				pFile.WriteString(m_sSecondaryAddr2);
				pFile.WriteString(m_sSecondaryAddr3);
				pFile.WriteString(m_sSecondaryPostal);
				pFile.WriteString(m_sSecondaryWorkPhone);
				pFile.WriteString(m_sSecondaryMobilePhone);
				pFile.WriteString(m_sSecondaryFax);
				pFile.WriteString(m_sSecondaryWorkExt);
				pFile.WriteString(m_sSecondaryEmail);
				pFile.WriteString(m_sSecondaryWebsite);
				pFile.WriteString(m_sSecondaryCategory);
				// This flag ends the record. It is the value whose read result decides
				// ReadFromFile's answer when the record is loaded again.
				pFile.WriteBool(m_bSecondaryPrivate);
			}
			catch (Exception eIn)
			{
				// Same handling as in ReadFromFile: the exception is logged with the method's name
				// and not rethrown. The caller learns only that the save returned false.
				CsDebug.LogExceptionAndStackTrace(eIn, "Aborted", "ACTAddrRec.SaveToFile");	
				return false;
			}
			// The write calls' return values are not inspected, so true here means only that none
			// of them threw. It says nothing about whether the bytes reached the disk or how
			// CsBinFile stored each value.
			return true;
		}
	}
}
