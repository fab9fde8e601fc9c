/*
 * Part of the SQL Server stand-in: a reader over SQLite's that gives a computed column holding a
 * date and time (GETDATE(), CONVERT(datetime, ...)) back as DateTime, as SQL Server types it.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    internal sealed class TypedReader : DbDataReader
    {
        private static readonly Regex DateText = new Regex(@"^\d{4}-\d{2}-\d{2}[ T]\d{2}:\d{2}:\d{2}(\.\d+)?$");
        private readonly SqliteDataReader inner;
        private readonly SqliteCommand command;

        // the command goes with the reader, so that no statement outlives it and keeps the file locked
        public TypedReader(SqliteDataReader inner, SqliteCommand command)
        {
            this.inner = inner;
            this.command = command;
        }

        private bool IsDate(int i)
        {
            return inner.GetDataTypeName(i) == "" && !inner.IsDBNull(i) && inner.GetFieldType(i) == typeof(string) && DateText.IsMatch(inner.GetString(i));
        }

        public override object GetValue(int i) { return IsDate(i) ? GetDateTime(i) : inner.GetValue(i); }
        public override DateTime GetDateTime(int i) { return IsDate(i) ? DateTime.Parse(inner.GetString(i), CultureInfo.InvariantCulture) : inner.GetDateTime(i); }
        /// <summary>
        /// GetFieldType passes SQLite's answer through, so a date column that GetValue returns as
        /// DateTime still reports string here, whereas SqlDataReader reports DateTime for a
        /// datetime column.
        /// </summary>
        public override Type GetFieldType(int i) { return inner.GetFieldType(i); }
        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++) values[i] = GetValue(i);
            return count;
        }
        public override object this[int i] { get { return GetValue(i); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

        public override int Depth { get { return inner.Depth; } }
        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override void Close() { inner.Close(); command.Dispose(); }
        public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
        public override bool GetBoolean(int i) { return inner.GetBoolean(i); }
        public override byte GetByte(int i) { return inner.GetByte(i); }
        public override long GetBytes(int i, long offset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(i, offset, buffer, bufferOffset, length); }
        public override char GetChar(int i) { return inner.GetChar(i); }
        public override long GetChars(int i, long offset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(i, offset, buffer, bufferOffset, length); }
        /// <summary>
        /// Gives SQLite's declared type, empty for a computed column, where SqlDataReader gives the
        /// SQL Server type name such as datetime.
        /// </summary>
        public override string GetDataTypeName(int i) { return inner.GetDataTypeName(i); }
        public override decimal GetDecimal(int i) { return inner.GetDecimal(i); }
        public override double GetDouble(int i) { return inner.GetDouble(i); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override float GetFloat(int i) { return inner.GetFloat(i); }
        public override Guid GetGuid(int i) { return inner.GetGuid(i); }
        public override short GetInt16(int i) { return inner.GetInt16(i); }
        public override int GetInt32(int i) { return inner.GetInt32(i); }
        public override long GetInt64(int i) { return inner.GetInt64(i); }
        public override string GetName(int i) { return inner.GetName(i); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override string GetString(int i) { return inner.GetString(i); }
        public override bool IsDBNull(int i) { return inner.IsDBNull(i); }
        public override bool NextResult() { return inner.NextResult(); }
        public override bool Read() { return inner.Read(); }
        protected override void Dispose(bool disposing) { if (disposing) { inner.Dispose(); command.Dispose(); } base.Dispose(disposing); }
    }
}
