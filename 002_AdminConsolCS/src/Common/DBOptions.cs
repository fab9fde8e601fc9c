/*
 * Holds SQL Server connection settings and keeps them in step with a connection string in both
 * directions. Reading DBConnectionString builds the string from the fields with
 * SqlConnectionStringBuilder, but only while no string is cached. Assigning DBConnectionString
 * parses the text back into the fields. BuildConnString always rebuilds from the fields and
 * assigns the result, so afterwards the cache and the fields agree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace AdminConsolCS.Common
{
	public class DBOptions : INotifyPropertyChanged
	{
		public string DBConnectionString
		{
			get
			{
				try
				{
					// The cache is filled once. Later changes to DBServer, DBName or the
					// credentials do not show here until BuildConnString or the setter replaces
					// the string.
					if (string.IsNullOrWhiteSpace(_DBConnectionString))
					{
						var strBuilder = new SqlConnectionStringBuilder();
						strBuilder.DataSource = DBServer;
						strBuilder.InitialCatalog = DBName;
						if (IsWinAuth)
							strBuilder.PersistSecurityInfo = false;
						else
						{
							strBuilder.PersistSecurityInfo = true;
							strBuilder.UserID = DBUser;
							strBuilder.Password = DBPassword;
						}
						_DBConnectionString = strBuilder.ToString();
					}
				}
				catch { }
				// Any failure while building is swallowed, and whatever is cached is returned,
				// possibly the empty initial value.
				return _DBConnectionString;
			}
			set
			{
				_DBConnectionString = value;
				lock (lockDBConnectionString)
				{
					if (!string.IsNullOrWhiteSpace(_DBConnectionString))
					{
						// The string is parsed with connection string rules. Each key maps to its
						// whole value, so "Data Source=srv" gives the pair ("Data Source", "srv").
						var parser = new DbConnectionStringBuilder { ConnectionString = _DBConnectionString };
						var parameters = parser.Keys.Cast<string>().Select(k => new KeyValuePair<string, string>(k, Convert.ToString(parser[k])));
						IsWinAuth = true;
						DBUser = null;
						DBPassword = null;
						foreach (var item in parameters)
						{
							// Keys are matched case-insensitively after trimming, and
							// unrecognised keys are ignored. IsWinAuth starts as true and
							// only a User ID entry sets it to false.
							switch (item.Key.ToLower().Trim())
							{
								case "data source":
									DBServer = item.Value;
									break;
								case "initial catalog":
									DBName = item.Value;
									break;
								case "persist security info":
									PersistSecurityInfo = item.Value;
									break;
								case "user id":
									IsWinAuth = false;
									DBUser = item.Value;
									break;
								case "password":
									DBPassword = item.Value;
									break;
							}
						}
					};
				}
			}
		}

		public string DBServer {get;set;}

		public string DBName {get;set;}

		public bool IsWinAuth {get;set;}

		public string DBUser{get;set;}

		public string DBPassword{get;set;}

		public bool WriteToDB {get;set;}

		public string PersistSecurityInfo { get; set; }

		public string BuildConnString()
		{
			var strBuilder = new SqlConnectionStringBuilder();
			strBuilder.InitialCatalog = DBName;
			strBuilder.DataSource = DBServer;
			if (!IsWinAuth)
			{
				strBuilder.UserID = DBUser;
				strBuilder.Password = DBPassword;
				strBuilder.PersistSecurityInfo = true;
			}
			else
				strBuilder.PersistSecurityInfo = false;
			// Assigning through the property runs the parser, so the fields are reloaded from the
			// string just generated.
			DBConnectionString = strBuilder.ToString();
			return strBuilder.ToString();
		}

		public event	 PropertyChangedEventHandler PropertyChanged;

		void OnPropertyChanged(string info)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(info));
		}
		private readonly object lockDBConnectionString = new object();
		private string _DBConnectionString = string.Empty;
	}
}
