// Stand-in for SQL Server CE (System.Data.SqlServerCe), a Windows-only engine.
// It hands the work on to SQLite through Mono.Data.Sqlite, with only the members that the project calls.
// Where the two engines differ in what the project relies on, it does what SQL CE does: dates are kept in a
// sortable form ('yyyy-MM-dd HH:mm:ss') and date literals in the SQL, such as '12/10/2026', are turned into
// that form, so that BETWEEN and = compare dates as dates.
using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>Error raised by the database engine</summary>
	public class SqlCeException : Exception
	{
		public SqlCeException(string message, Exception inner) : base(message, inner) {}
	}

	/// <summary>Creates the database file named by a connection string</summary>
	public class SqlCeEngine : IDisposable
	{
		private string m_connectionString;

		public SqlCeEngine(string connectionString)
		{
			m_connectionString = connectionString;
		}

		public void CreateDatabase()
		{
			string file = new SqliteConnectionStringBuilder(m_connectionString).DataSource;
			if (System.IO.File.Exists(file))
				throw new SqlCeException("The database file already exists: " + file, null);
			SqliteConnection.CreateFile(file);
		}

		public void Dispose() {}
	}

	/// <summary>Connection to a database file</summary>
	public class SqlCeConnection : IDisposable
	{
		internal SqliteConnection m_con;

		/// <summary>Connection to an existing database file: as with SQL CE, a missing file is not created</summary>
		public SqlCeConnection(string connectionString)
		{
			m_con = new SqliteConnection(connectionString + ";FailIfMissing=True");
		}

		public ConnectionState State { get { return m_con.State; } }

		public void Open()
		{
			m_con.Open();
		}

		public void Close()
		{
			m_con.Close();
		}

		public void Dispose()
		{
			m_con.Dispose();
		}
	}

	/// <summary>SQL statement against a connection</summary>
	public class SqlCeCommand : IDisposable
	{
		internal SqliteCommand m_cmd;
		private static Regex m_dateLiteral = new Regex(@"'(\d{1,4}[/.-]\d{1,2}[/.-]\d{1,4}( \d{1,2}:\d{2}(:\d{2})?( ?[AP]M)?)?)'");

		public SqlCeCommand(string commandText, SqlCeConnection connection)
		{
			m_cmd = new SqliteCommand(Translate(commandText), connection.m_con);
		}

		public string CommandText
		{
			get { return m_cmd.CommandText; }
			set { m_cmd.CommandText = Translate(value); }
		}

		public SqlCeParameterCollection Parameters { get { return new SqlCeParameterCollection(m_cmd.Parameters); } }

		public int ExecuteNonQuery()
		{
			try { return m_cmd.ExecuteNonQuery(); }
			catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
		}

		public object ExecuteScalar()
		{
			try { return m_cmd.ExecuteScalar(); }
			catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
		}

		public SqlCeDataReader ExecuteReader()
		{
			try { return new SqlCeDataReader(m_cmd.ExecuteReader()); }
			catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
		}

		public void Dispose()
		{
			m_cmd.Dispose();
		}

		internal static string ToStored(DateTime value)
		{
			return value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		/// <summary>Turns date literals in the current culture's form into the stored form</summary>
		internal static string Translate(string sql)
		{
			if (sql == null)
				return null;
			return m_dateLiteral.Replace(sql, delegate(Match m)
			{
				DateTime value;
				if (DateTime.TryParse(m.Groups[1].Value, CultureInfo.CurrentCulture, DateTimeStyles.None, out value))
					return "'" + ToStored(value) + "'";
				return m.Value;
			});
		}
	}

	/// <summary>Parameters of a command</summary>
	public class SqlCeParameterCollection
	{
		private SqliteParameterCollection m_params;

		internal SqlCeParameterCollection(SqliteParameterCollection parameters)
		{
			m_params = parameters;
		}

		/// <summary>Adds a parameter; dates are stored in the sortable form</summary>
		public void AddWithValue(string name, object value)
		{
			if (value is DateTime)
				value = SqlCeCommand.ToStored((DateTime)value);
			m_params.Add(new SqliteParameter(name, value));
		}
	}

	/// <summary>Forward-only reader over a query's rows</summary>
	public class SqlCeDataReader : IDisposable
	{
		private SqliteDataReader m_reader;

		internal SqlCeDataReader(SqliteDataReader reader)
		{
			m_reader = reader;
		}

		public bool Read()
		{
			return m_reader.Read();
		}

		public object this[int index] { get { return m_reader[index]; } }

		public object this[string name] { get { return m_reader[name]; } }

		public int FieldCount { get { return m_reader.FieldCount; } }

		public string GetName(int index)
		{
			return m_reader.GetName(index);
		}

		public void Close()
		{
			m_reader.Close();
		}

		public void Dispose()
		{
			m_reader.Dispose();
		}
	}

	/// <summary>Fills a DataSet from a query</summary>
	public class SqlCeDataAdapter : IDisposable
	{
		private SqlCeCommand m_cmd;

		public SqlCeDataAdapter(SqlCeCommand selectCommand)
		{
			m_cmd = selectCommand;
		}

		public int Fill(DataSet dataSet, string srcTable)
		{
			try { return new SqliteDataAdapter(m_cmd.m_cmd).Fill(dataSet, srcTable); }
			catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
		}

		public void Dispose() {}
	}
}
