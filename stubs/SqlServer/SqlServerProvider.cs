/*
 * Stand-in for SQL Server (no SQL Server runs on these machines): an ADO.NET provider over SQLite
 * (Mono.Data.Sqlite). Register it in app.config under the invariant name "SqlServerStandIn" and
 * set appSetting RFIDDBProvider to that name; the connection string is "Data Source=<file>".
 * A new, empty database file gets its tables, views, the function and the procedures from
 * DBFiles/CreateDB.sql beside the program; TSql turns the T-SQL the code sends into SQLite SQL and
 * carries out the procedures. A real SQL Server is used instead with provider System.Data.SqlClient.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        public override DbConnection CreateConnection() { return new SqlServerConnection(); }
        public override DbCommand CreateCommand() { return new SqlServerCommand(); }
        public override DbParameter CreateParameter() { return new SqlServerParameter(); }
    }

    public sealed class SqlServerConnection : DbConnection
    {
        private string connectionString = "";
        internal SqliteConnection Inner;
        internal TSql Engine;

        public override string ConnectionString { get { return connectionString; } set { connectionString = value; } }
        /// <summary>
        /// This gives the file path from Data Source, unlike SqlClient, whose Database gives the
        /// current database name.
        /// </summary>
        public override string Database { get { return DataSource; } }
        public override string DataSource
        {
            get
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                object source;
                return builder.TryGetValue("Data Source", out source) ? source.ToString() : "";
            }
        }
        public override string ServerVersion { get { return "SQLite " + (Inner == null ? "" : Inner.ServerVersion); } }
        public override ConnectionState State { get { return Inner == null ? ConnectionState.Closed : Inner.State; } }

        public override void Open()
        {
            // not enlisted in an ambient transaction: Mono's WCF leaves one on pool threads
            Inner = new SqliteConnection("Data Source=" + DataSource + ";Version=3;Default Timeout=30;Enlist=N");
            Inner.Open();
            Engine = TSql.For(Inner);
        }

        public override void Close()
        {
            if (Inner != null) Inner.Close();
            Inner = null;
        }

        /// <summary>
        /// The call is ignored, unlike SqlClient, which switches the connection to the named
        /// database.
        /// </summary>
        public override void ChangeDatabase(string databaseName) { }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return Inner.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return new SqlServerCommand { Connection = this }; }
        protected override void Dispose(bool disposing) { if (disposing) Close(); base.Dispose(disposing); }
    }

    public sealed class SqlServerCommand : DbCommand
    {
        private readonly SqlServerParameterCollection parameters = new SqlServerParameterCollection();

        public override string CommandText { get; set; }
        /// <summary>
        /// The timeout is stored but never used, and it defaults to 0, whereas SqlCommand defaults
        /// to 30 seconds and enforces the limit.
        /// </summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbTransaction DbTransaction { get; set; }

        private TSql Engine
        {
            get
            {
                var connection = DbConnection as SqlServerConnection;
                if (connection == null || connection.Engine == null) throw new InvalidOperationException("Connection is not open.");
                return connection.Engine;
            }
        }

        private Dictionary<string, object> Values()
        {
            return parameters.Items.ToDictionary(p => TSql.VariableName(p.ParameterName), p => p.Value, StringComparer.OrdinalIgnoreCase);
        }

        private void WriteBack(Dictionary<string, object> values)
        {
            foreach (var p in parameters.Items.Where(p => p.Direction != ParameterDirection.Input))
            {
                object value;
                if (values.TryGetValue(TSql.VariableName(p.ParameterName), out value)) p.Value = value ?? DBNull.Value;
            }
        }

        public override int ExecuteNonQuery()
        {
            var values = Values();
            int result = CommandType == CommandType.StoredProcedure
                ? Engine.ExecuteProcedure(CommandText, values)
                : Engine.Execute(CommandText, values);
            WriteBack(values);
            return result;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            if (CommandType == CommandType.StoredProcedure || TSql.IsExec(CommandText))
            {
                ExecuteNonQuery();
                // Procedures and EXEC batches give an empty reader, so any rows they select are
                // lost, unlike SqlClient, which returns their result sets.
                return Engine.Query("SELECT 1 WHERE 0", null);
            }
            return Engine.Query(CommandText, Values());
        }

        public override object ExecuteScalar()
        {
            using (var reader = ExecuteDbDataReader(CommandBehavior.Default))
                return reader.Read() ? reader.GetValue(0) : null;
        }

        /// <summary>
        /// Cancel and Prepare do nothing here, unlike SqlClient.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new SqlServerParameter(); }
    }

    public sealed class SqlServerParameter : DbParameter
    {
        /// <summary>
        /// The default DbType is AnsiString, whereas SqlParameter defaults to String (nvarchar).
        /// </summary>
        public override DbType DbType { get; set; } = DbType.AnsiString;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; } = true;
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { DbType = DbType.AnsiString; }
    }

    public sealed class SqlServerParameterCollection : DbParameterCollection
    {
        internal readonly List<SqlServerParameter> Items = new List<SqlServerParameter>();

        public override int Count { get { return Items.Count; } }
        public override object SyncRoot { get { return Items; } }
        public override int Add(object value) { Items.Add((SqlServerParameter)value); return Items.Count - 1; }
        public override void AddRange(Array values) { foreach (object value in values) Add(value); }
        public override void Clear() { Items.Clear(); }
        public override bool Contains(object value) { return Items.Contains(value); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)Items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
        public override int IndexOf(object value) { return Items.IndexOf((SqlServerParameter)value); }
        public override int IndexOf(string parameterName) { return Items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase)); }
        public override void Insert(int index, object value) { Items.Insert(index, (SqlServerParameter)value); }
        public override void Remove(object value) { Items.Remove((SqlServerParameter)value); }
        public override void RemoveAt(int index) { Items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return Items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return Items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { Items[index] = (SqlServerParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { Items[IndexOf(parameterName)] = (SqlServerParameter)value; }
    }
}
