// Stand-in for the Sqlite3Plugin native wrapper (DBProxy, Query, PreparedQuery), over SQLitePCLRaw's e_sqlite3:
// SQL keeps its bare `?` placeholders, bound by 1-based index; result columns are read by 0-based index.
// One file still names the plugin's older namespace DataBaseSystem.Sqlite3Plugin: the query classes live there and the
// Sqlite3Plugin ones derive from them, so a query is usable under both names.
using System;
using SQLitePCL;

namespace Sqlite3Plugin
{
	public class DBProxy
	{
		static bool s_init;
		sqlite3 m_Db;

		public DBProxy()
		{
			if (!s_init) { Batteries_V2.Init(); s_init = true; }
		}

		// Opens an existing database file for reading and writing; false when it is missing or unreadable.
		public bool Open(string path)
		{
			CloseDB();
			sqlite3 db;
			if (raw.sqlite3_open_v2(path, out db, raw.SQLITE_OPEN_READWRITE, null) != raw.SQLITE_OK)
			{
				if (db != null) db.Dispose();
				return false;
			}
			m_Db = db;
			return true;
		}

		public void CloseDB()
		{
			if (m_Db == null) return;
			raw.sqlite3_close_v2(m_Db);
			m_Db.Dispose();
			m_Db = null;
		}

		public Query Query(string sql) { return new Query(Prepare(sql)); }

		public PreparedQuery PreparedQuery(string sql) { return new PreparedQuery(Prepare(sql)); }

		sqlite3_stmt Prepare(string sql)
		{
			if (m_Db == null) throw new InvalidOperationException("Sqlite3Plugin: database is not open");
			sqlite3_stmt stmt;
			if (raw.sqlite3_prepare_v2(m_Db, sql, out stmt) != raw.SQLITE_OK)
				throw new InvalidOperationException("Sqlite3Plugin: " + raw.sqlite3_errmsg(m_Db).utf8_to_string() + " in: " + sql);
			return stmt;
		}
	}

	public class Query : DataBaseSystem.Sqlite3Plugin.Query
	{
		internal Query(sqlite3_stmt stmt) : base(stmt) { }
	}

	public class PreparedQuery : DataBaseSystem.Sqlite3Plugin.PreparedQuery
	{
		internal PreparedQuery(sqlite3_stmt stmt) : base(stmt) { }
	}
}

namespace DataBaseSystem.Sqlite3Plugin
{
	public class Query : IDisposable
	{
		protected sqlite3_stmt stmt;

		internal Query(sqlite3_stmt stmt) { this.stmt = stmt; }

		// Moves to the next row; false when there is none (or on an error, which is logged).
		public bool Step()
		{
			int rc = raw.sqlite3_step(stmt);
			if (rc == raw.SQLITE_ROW) return true;
			if (rc != raw.SQLITE_DONE) UnityEngine.Debug.LogError("Sqlite3Plugin: step failed (" + rc + ")");
			return false;
		}

		public bool IsNull(int column) { return raw.sqlite3_column_type(stmt, column) == raw.SQLITE_NULL; }

		public string GetText(int column) { return raw.sqlite3_column_text(stmt, column).utf8_to_string(); }

		public int GetInt(int column) { return raw.sqlite3_column_int(stmt, column); }

		public double GetDouble(int column) { return raw.sqlite3_column_double(stmt, column); }

		public void Dispose()
		{
			if (stmt == null) return;
			stmt.Dispose();
			stmt = null;
		}
	}

	public class PreparedQuery : Query
	{
		internal PreparedQuery(sqlite3_stmt stmt) : base(stmt) { }

		public bool BindInt(int index, int value) { return raw.sqlite3_bind_int(stmt, index, value) == raw.SQLITE_OK; }

		public bool BindText(int index, string value) { return raw.sqlite3_bind_text(stmt, index, value) == raw.SQLITE_OK; }

		// Rewinds for another run; bound values stay until bound again.
		public void Reset() { raw.sqlite3_reset(stmt); }
	}
}
