/*
 * Holds one row of the baggage-link table and turns it to and from database form. Four static maps
 * drive that mapping: they give, for each field key, the view, procedure and ID column names, the
 * stored-procedure parameter, the SQL type and size, and the column name. Every property finds its
 * own key by reflection on the accessor's name, then reads or writes the value through the
 * InfoRFID base helpers under the mapped column name. The GUID constructor loads the row straight
 * away when autoUpdateEnable is set. The other two constructors only pass their arguments to the
 * base.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
//------------------------------------------------------------------------------
// Info class
// Object: dbo.[TB_BAGLINK_DETAILS]
//------------------------------------------------------------------------------
namespace RFIDTools.DBObjects
{
// Class for TABLE: dbo.[TB_BAGLINK_DETAILS].
public class InfoBaglinkDetails : InfoRFID
{
	#region Class_variables
	// Database object to Info fields connection section
	static Dictionary<RefDBFieldType, string> _RefDBFieldLink = new Dictionary<RefDBFieldType, string>() 
		{	{RefDBFieldType.ModMethod, "dbo.[MOD_BAGLINK_DETAILS]"},
			{RefDBFieldType.ViewDBObject, "dbo.[VO_BAGLINK_DETAILS]"},
			{RefDBFieldType.DBObjectID, "GUID"},
			{RefDBFieldType.ObjectID, "GUID"} };
	/// <summary>
	/// Pairs each field key with its stored-procedure parameter name. The keys must be the same in
	/// all three per-field maps, so that one key finds a field's parameter, type and column
	/// together.
	/// </summary>
	static Dictionary<string, string> _ObjDBParamLink = new Dictionary<string, string>() 
		{	{ "GUID", "@GUID" },
			{ "AIRPORT", "@AIRPORT" },
			{ "TAGNUMBER", "@TAGNUMBER" },
			{ "INBOUND", "@INBOUND" },
			{ "INBOUNDAIRLINE", "@INBOUNDAIRLINE" },
			{ "INBOUNDFLIGHT", "@INBOUNDFLIGHT" },
			{ "INBOUNDDATE", "@INBOUNDDATE" },
			{ "OUTBOUND", "@OUTBOUND" },
			{ "OUTBOUNDAIRLINE", "@OUTBOUNDAIRLINE" },
			{ "OUTBOUNDFLIGHT", "@OUTBOUNDFLIGHT" },
			{ "OUTBOUNDDATE", "@OUTBOUNDDATE" },
			{ "PASSANGER", "@PASSANGER" },
			{ "WEIGHT", "@WEIGHT" },
			{ "STATUS", "@STATUS" },
			{ "MODIFYDATE", "@MODIFYDATE" },
			{ "MODIFYBY", "@MODIFYBY" },
			{ "DETAILS", "@DETAILS" } };
	/// <summary>
	/// Gives the SQL type and size of each field. Strings are VarChar of 50, except PASSANGER at
	/// 100 and DETAILS at 1000. Dates are DateTime, and WEIGHT and STATUS are Int.
	/// </summary>
	static Dictionary<string, ObjDBType> _ObjFldType = new Dictionary<string, ObjDBType>() 
		{	{ "GUID", new ObjDBType(SqlDbType.VarChar, 50) },
			{ "AIRPORT", new ObjDBType(SqlDbType.VarChar, 50) },
			{ "TAGNUMBER", new ObjDBType(SqlDbType.VarChar, 50) },
			{ "INBOUND", new ObjDBType(SqlDbType.VarChar, 50) },
			{ "INBOUNDAIRLINE", new ObjDBType(SqlDbType.VarChar, 50) },
			{ "INBOUNDFLIGHT", new ObjDBType(SqlDbType.VarChar, 50) },
			{ "INBOUNDDATE", new ObjDBType(SqlDbType.DateTime) },
			{ "OUTBOUND", new ObjDBType(SqlDbType.VarChar, 50) },
			{ "OUTBOUNDAIRLINE", new ObjDBType(SqlDbType.VarChar, 50) },
			{ "OUTBOUNDFLIGHT", new ObjDBType(SqlDbType.VarChar, 50) },
			{ "OUTBOUNDDATE", new ObjDBType(SqlDbType.DateTime) },
			{ "PASSANGER", new ObjDBType(SqlDbType.VarChar, 100) },
			{ "WEIGHT", new ObjDBType(SqlDbType.Int) },
			{ "STATUS", new ObjDBType(SqlDbType.Int) },
			{ "MODIFYDATE", new ObjDBType(SqlDbType.DateTime) },
			{ "MODIFYBY", new ObjDBType(SqlDbType.VarChar, 50) },
			{ "DETAILS", new ObjDBType(SqlDbType.VarChar, 1000) } };
	/// <summary>
	/// Maps each property key to its column name. Every accessor below indexes this map with its
	/// own property name, so that name must stay a key here. Renaming a property without renaming
	/// its key makes the indexer throw KeyNotFoundException.
	/// </summary>
	static Dictionary<string, string> _ObjDBFieldLink = new Dictionary<string, string>() 
		{	{ "GUID", "GUID" },
			{ "AIRPORT", "AIRPORT" },
			{ "TAGNUMBER", "TAGNUMBER" },
			{ "INBOUND", "INBOUND" },
			{ "INBOUNDAIRLINE", "INBOUNDAIRLINE" },
			{ "INBOUNDFLIGHT", "INBOUNDFLIGHT" },
			{ "INBOUNDDATE", "INBOUNDDATE" },
			{ "OUTBOUND", "OUTBOUND" },
			{ "OUTBOUNDAIRLINE", "OUTBOUNDAIRLINE" },
			{ "OUTBOUNDFLIGHT", "OUTBOUNDFLIGHT" },
			{ "OUTBOUNDDATE", "OUTBOUNDDATE" },
			{ "PASSANGER", "PASSANGER" },
			{ "WEIGHT", "WEIGHT" },
			{ "STATUS", "STATUS" },
			{ "MODIFYDATE", "MODIFYDATE" },
			{ "MODIFYBY", "MODIFYBY" },
			{ "DETAILS", "DETAILS" } };
	#endregion

	#region Class_Specific_code
	/// <summary>
	/// Turns a stored status code into the enum. A null code, or one that matches none of the four
	/// enum values, gives SynchExisted, so a caller never sees an unknown status.
	/// </summary>
	public static BaglinkDetailsStatus GetStatusByCode(
		int? StatusID)
	{
		// Any exception during the mapping also falls back to SynchExisted instead of reaching the
		// caller.
		try
		{
			if (!StatusID.HasValue) return BaglinkDetailsStatus.SynchExisted;
			// The switch on the nullable code runs only after the null check above, so each int
			// case compares against a real value.
			switch(StatusID){

				case (int)BaglinkDetailsStatus.NotSynchDeleted:  return BaglinkDetailsStatus.NotSynchDeleted;
				case (int)BaglinkDetailsStatus.NotSynchExisted:  return BaglinkDetailsStatus.NotSynchExisted;
				case (int)BaglinkDetailsStatus.SynchDeleted:  return BaglinkDetailsStatus.SynchDeleted;
				case (int)BaglinkDetailsStatus.SynchExisted:  return BaglinkDetailsStatus.SynchExisted;
				// Codes outside the four cases land here. For example, a row holding a code that
				// no enum member has is read back as SynchExisted.
				default:  return BaglinkDetailsStatus.SynchExisted;
			}
		
		}catch {return BaglinkDetailsStatus.SynchExisted;}
	}
	#endregion

	#region Class_properties

	// STATUS
	public BaglinkDetailsStatus STATUS
	{
		get
		{
			// GetCurrentMethod().Name is "get_STATUS" here, and Substring(4) strips the
			// four-character "get_" prefix to leave "STATUS". That key picks the column, whose
			// nullable int goes through GetStatusByCode.
			return GetStatusByCode(
				GetNullIntField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]));
		}
		set
		{
		// The setter's method name is "set_STATUS", and the same Substring(4) gives the key
		// "STATUS".
		string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			// Stores the enum as its int code. The default case catches values cast from ints that
			// match no member and stores the SynchExisted code, so only the four known codes are
			// ever written.
			switch (value)
			{
				case BaglinkDetailsStatus.NotSynchDeleted:
					SetFieldValue(_ObjDBFieldLink[key], (int)BaglinkDetailsStatus.NotSynchDeleted, key); 
					break;
				case BaglinkDetailsStatus.NotSynchExisted:
					SetFieldValue(_ObjDBFieldLink[key], (int)BaglinkDetailsStatus.NotSynchExisted, key); 
					break;
				case BaglinkDetailsStatus.SynchDeleted:
					SetFieldValue(_ObjDBFieldLink[key], (int)BaglinkDetailsStatus.SynchDeleted, key); 
					break;
				case BaglinkDetailsStatus.SynchExisted:
					SetFieldValue(_ObjDBFieldLink[key], (int)BaglinkDetailsStatus.SynchExisted, key); 
					break;
				default:
					SetFieldValue(_ObjDBFieldLink[key], (int)BaglinkDetailsStatus.SynchExisted, key); 
					break;
			}
		}
	}

	// AIRPORT
	public string AIRPORT
	{
		get
		{
			// Same pattern as STATUS: "get_AIRPORT" becomes the key "AIRPORT", which maps to the
			// column read as a string.
			return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			// SetFieldValue gets both the column name and the property key. While the two maps are
			// identities, these are the same string.
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}

	// TAGNUMBER
	public string TAGNUMBER
	{
		get
		{
			return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}

	// INBOUND
	public string INBOUND
	{
		get
		{
			return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}

	// INBOUNDAIRLINE
	public string INBOUNDAIRLINE
	{
		get
		{
			return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}

	// INBOUNDFLIGHT
	public string INBOUNDFLIGHT
	{
		get
		{
			return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}

	// INBOUNDDATE
	public DateTime? INBOUNDDATE
	{
		get
		{
			// Read through the nullable date helper, so a missing date comes back as null, and
			// null can be assigned to clear it.
			return GetNullDTimeField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}

	// OUTBOUND
	public string OUTBOUND
	{
		get
		{
			return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}

	// OUTBOUNDAIRLINE
	public string OUTBOUNDAIRLINE
	{
		get
		{
			return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}

	// OUTBOUNDFLIGHT
	public string OUTBOUNDFLIGHT
	{
		get
		{
			return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}

	// OUTBOUNDDATE
	public DateTime? OUTBOUNDDATE
	{
		get
		{
			return GetNullDTimeField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}

	// PASSANGER
	public string PASSANGER
	{
		get
		{
			return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}

	// WEIGHT
	public int? WEIGHT
	{
		get
		{
			// WEIGHT is a nullable int, matching the Int entry in the type map, so a bag with no
			// weight stays null instead of 0.
			return GetNullIntField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}

	// MODIFYDATE
	public DateTime? MODIFYDATE
	{
		get
		{
			// MODIFYDATE and MODIFYBY are ordinary settable fields. Nothing in this class fills
			// them in on its own.
			return GetNullDTimeField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}

	// MODIFYBY
	public string MODIFYBY
	{
		get
		{
			return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}

	// DETAILS
	public string DETAILS
	{
		get
		{
			return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
		}
		set
		{
			string key = MethodInfo.GetCurrentMethod().Name.Substring(4);
			SetFieldValue(_ObjDBFieldLink[key], value, key);
		}
	}
	#endregion
	#region Class_Methods
		/// <summary>
		/// These static getters hand out the same dictionary instances that all records share. A
		/// change made through them affects every InfoBaglinkDetails.
		/// </summary>
		public static Dictionary<RefDBFieldType, string> RefDBFieldLink {get{return _RefDBFieldLink;}}
		public static Dictionary<string, string> ObjDBParamLink {get{return _ObjDBParamLink;}}
		public static Dictionary<string, ObjDBType> ObjFldType {get{return _ObjFldType;}}
		public static Dictionary<string, string> ObjDBFieldLink {get{return _ObjDBFieldLink;}}

//---------------- constructor -------------------//
public InfoBaglinkDetails()  : base(){}

//---------------- constructor -------------------//
public InfoBaglinkDetails(string GUID) : base(GUID) {if (autoUpdateEnable) GetInfoByGUID();}

//---------------- constructor -------------------//
public InfoBaglinkDetails(Dictionary<string, object> FieldsData)  : base(FieldsData){}

//----------------------------------//
// check CheckSavedInfo function    //
// override in class implementation //
//----------------------------------//
protected override bool CheckSavedInfo()
{
	// Adds no record-specific check: every record of this type passes, whatever its field values.
	return true;
}
	#endregion
}
}
