/*
 * SQL helpers of the DB objects and the byte helpers of TagSign. Connections come from the ADO.NET
 * provider named by appSettings "RFIDDBProvider" (default System.Data.SqlClient) with
 * RFIDEnvironment.DBConnectionString. Every call returns RFIDEnvironment.CommonStatusOK or the
 * error text; parameters are passed by name (a leading @ is added when missing).
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace RFIDTools
{
    public static class CommonTools
    {
        private static DbConnection OpenConnection()
        {
            string provider = ConfigurationManager.AppSettings["RFIDDBProvider"];
            // An unregistered provider name makes GetFactory throw; since OpenConnection runs
            // inside Run's try, the caller gets the exception message.
            DbConnection connection = DbProviderFactories.GetFactory(string.IsNullOrWhiteSpace(provider) ? "System.Data.SqlClient" : provider).CreateConnection();
            connection.ConnectionString = RFIDEnvironment.DBConnectionString;
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Each call opens its own connection, adds the named parameters, runs the action and
        /// disposes everything. Any exception, including one from opening the connection, is
        /// returned as its message; otherwise the result is CommonStatusOK.
        /// </summary>
        private static string Run(string sql, Dictionary<string, object> parameters, Action<DbCommand> action)
        {
            try
            {
                using (DbConnection connection = OpenConnection())
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    if (parameters != null)
                        foreach (var item in parameters)
                        {
                            DbParameter parameter = command.CreateParameter();
                            // A key of "id" becomes "@id"; a key that already starts with "@" is
                            // kept.
                            parameter.ParameterName = item.Key.StartsWith("@") ? item.Key : "@" + item.Key;
                            // Null values are sent as DBNull.
                            parameter.Value = item.Value ?? DBNull.Value;
                            command.Parameters.Add(parameter);
                        }
                    action(command);
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return RFIDEnvironment.CommonStatusOK;
        }

        public static string execSQL(string sql, Dictionary<string, object> parameters, ref List<Dictionary<string, object>> result)
        {
            // The caller's list is cleared and reused, or a new one is made. It is assigned back
            // before the query runs, so after an error it can hold rows read before the failure.
            var rows = result ?? new List<Dictionary<string, object>>();
            rows.Clear();
            result = rows;
            return Run(sql, parameters, command =>
            {
                using (DbDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        rows.Add(Enumerable.Range(0, reader.FieldCount).ToDictionary(i => reader.GetName(i), i => reader.GetValue(i)));
            });
        }

        public static string execSQL(string sql, ref List<Dictionary<string, object>> result)
        {
            return execSQL(sql, null, ref result);
        }

        public static string execSQL(string sql, Dictionary<string, object> parameters)
        {
            // The affected-row count is discarded; only the status text is returned.
            return Run(sql, parameters, command => command.ExecuteNonQuery());
        }

        public static string execSQL(string sql, ref DataTable result)
        {
            // An existing table is not cleared; Load adds the result into whatever it already
            // holds.
            var table = result ?? new DataTable();
            result = table;
            return Run(sql, null, command =>
            {
                using (DbDataReader reader = command.ExecuteReader())
                    table.Load(reader);
            });
        }

        /// <summary>
        /// Выполняет хранимую процедуру; выходные значения возвращаются в переданные параметры
        /// </summary>
        public static string execSQLProcedure(string procedureName, int timeout, ref List<SqlParameter> parameters)
        {
            var sqlParameters = parameters ?? new List<SqlParameter>();
            var used = new List<KeyValuePair<SqlParameter, DbParameter>>();
            // Run receives no dictionary parameters here; the SqlParameter list is copied into
            // provider parameters inside the action.
            return Run(procedureName, null, command =>
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandTimeout = timeout;
                foreach (SqlParameter source in sqlParameters)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = source.ParameterName;
                    parameter.DbType = source.DbType;
                    parameter.Size = source.Size;
                    parameter.Direction = source.Direction;
                    parameter.Value = source.Value ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                    used.Add(new KeyValuePair<SqlParameter, DbParameter>(source, parameter));
                }
                command.ExecuteNonQuery();
                // After execution, values of Output, InputOutput and ReturnValue parameters are
                // copied back into the caller's SqlParameter objects.
                foreach (var pair in used.Where(item => item.Key.Direction != ParameterDirection.Input))
                    pair.Key.Value = pair.Value.Value;
            });
        }

        /// <summary>
        /// Дата как число дней от 01.01.2006 (2 байта, старший первым)
        /// </summary>
        public static byte[] GetDateAsBytes(DateTime date)
        {
            // The time of day is dropped before counting. 2007-01-01 is 365 days = 0x016D, giving
            // {0x01, 0x6D}; only the low 16 bits are kept.
            int days = (int)(date.Date - new DateTime(2006, 01, 01)).TotalDays;
            return new[] { (byte)(days >> 8), (byte)days };
        }

        public static string ByteArrayToHexString(byte[] data)
        {
            // Upper-case, two digits per byte: {0x0A, 0xFF} gives "0AFF".
            return string.Concat(data.Select(b => b.ToString("X2")));
        }

        public static byte[] HexStringToByteArray(string hex)
        {
            // Reads hex digit pairs, so an odd final digit is ignored ("ABC" gives {0xAB});
            // non-hex characters make Convert.ToByte throw.
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        public static byte XOR(byte a, byte b)
        {
            return (byte)(a ^ b);
        }
    }
}
