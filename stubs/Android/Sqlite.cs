// Stands in for the Android platform: Android.Database (ICursor) and Android.Database.Sqlite,
// handing on to a real SQLite through sqlite-net's connection (the package 002 uses).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Runtime;
using SQLite;

namespace Android.Database
{
	public interface ICursor : IJavaObject
	{
		int Count { get; }
		int Position { get; }
		string[] GetColumnNames();
		int GetColumnIndex(string columnName);
		bool MoveToFirst();
		bool MoveToNext();
		bool MoveToPosition(int position);
		bool IsNull(int columnIndex);
		string GetString(int columnIndex);
		int GetInt(int columnIndex);
		long GetLong(int columnIndex);
		byte[] GetBlob(int columnIndex);
		void Close();
	}

	// Rows held in memory, each an array of column values (null, long, double, string, byte[]),
	// read as SQLite's own conversions read them.
	public class MemoryCursor : Java.Lang.Object, ICursor
	{
		readonly string[] m_columns;
		readonly List<object[]> m_rows;

		public MemoryCursor(string[] columns, List<object[]> rows)
		{
			m_columns = columns;
			m_rows = rows;
		}

		public int Count => m_rows.Count;
		public int Position { get; private set; } = -1;
		public string[] GetColumnNames() => (string[]) m_columns.Clone();
		public int GetColumnIndex(string columnName) => Array.IndexOf(m_columns, columnName);

		public bool MoveToPosition(int position)
		{
			Position = Math.Clamp(position, -1, Count);
			return Position >= 0 && Position < Count;
		}

		public bool MoveToFirst() => MoveToPosition(0);
		public bool MoveToNext() => MoveToPosition(Position + 1);

		object Value(int i) => Position >= 0 && Position < Count ? m_rows[Position][i] : throw new InvalidOperationException($"Index {Position} requested, with a size of {Count}");

		public bool IsNull(int columnIndex) => Value(columnIndex) == null;
		public string GetString(int columnIndex) => Value(columnIndex) is byte[] b ? Encoding.UTF8.GetString(b) : Convert.ToString(Value(columnIndex), CultureInfo.InvariantCulture);
		/// <summary>
		/// In this stub a double column is rounded (2.7 gives 3), where SQLite truncates it (2);
		/// text that is not wholly an integer gives 0, where SQLite reads its leading number
		/// ("12abc" gives 12).
		/// </summary>
		public long GetLong(int columnIndex) => Value(columnIndex) switch
		{
			null => 0,
			string s => long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long n) ? n : 0,
			byte[] => 0,
			var v => Convert.ToInt64(v, CultureInfo.InvariantCulture),
		};
		public int GetInt(int columnIndex) => (int) GetLong(columnIndex);
		public byte[] GetBlob(int columnIndex) => Value(columnIndex) switch
		{
			null => null,
			byte[] b => b,
			var v => Encoding.UTF8.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture)),
		};

		/// <summary>
		/// Does nothing in this stub, so rows stay readable after Close; an Android cursor can no
		/// longer be read once closed.
		/// </summary>
		public void Close() { }
	}
}

namespace Android.Database.Sqlite
{
	public class SQLiteException : Exception
	{
		public SQLiteException(string message, Exception inner) : base(message, inner) { }
	}

	// One open database file. Nested transactions join the outermost one, which commits only if
	// every level was marked successful.
	public sealed class SQLiteDatabase : Java.Lang.Object
	{
		public interface ICursorFactory : IJavaObject { }

		readonly SQLiteConnection m_conn;
		int m_depth;
		bool m_failed, m_successful;

		internal SQLiteDatabase(string path) { m_conn = new SQLiteConnection(path); }

		internal int Version
		{
			get => m_conn.ExecuteScalar<int>("PRAGMA user_version");
			set => m_conn.Execute("PRAGMA user_version=" + value.ToString(CultureInfo.InvariantCulture));
		}

		public string Path => m_conn.DatabasePath;

		public void ExecSQL(string sql) => ExecSQL(sql, new Java.Lang.Object[0]);

		// The arguments bind to the ? placeholders: strings as text, byte arrays as blobs.
		public void ExecSQL(string sql, Java.Lang.Object[] bindArgs)
		{
			try
			{
				m_conn.Execute(sql, bindArgs.Select(a => a?.m_value).ToArray());
			}
			catch (SQLite.SQLiteException x)
			{
				throw new SQLiteException(x.Message + ", while compiling: " + sql, x);
			}
		}

		// The arguments bind as text, as on Android.
		public ICursor RawQuery(string sql, string[] selectionArgs)
		{
			var stmt = SQLite3.Prepare2(m_conn.Handle, sql);
			try
			{
				for (int i = 0; i < (selectionArgs?.Length ?? 0); i++)
				{
					if (selectionArgs[i] == null)
						SQLite3.BindNull(stmt, i + 1);
					else
						SQLite3.BindText(stmt, i + 1, selectionArgs[i], -1, new IntPtr(-1));
				}
				var columns = Enumerable.Range(0, SQLite3.ColumnCount(stmt)).Select(i => SQLite3.ColumnName16(stmt, i)).ToArray();
				var rows = new List<object[]>();
				SQLite3.Result res;
				while ((res = SQLite3.Step(stmt)) == SQLite3.Result.Row)
				{
					rows.Add(Enumerable.Range(0, columns.Length).Select(i => SQLite3.ColumnType(stmt, i) switch
					{
						SQLite3.ColType.Integer => (object) SQLite3.ColumnInt64(stmt, i),
						SQLite3.ColType.Float => SQLite3.ColumnDouble(stmt, i),
						SQLite3.ColType.Text => SQLite3.ColumnString(stmt, i),
						SQLite3.ColType.Blob => SQLite3.ColumnBlob(stmt, i),
						_ => null,
					}).ToArray());
				}
				if (res != SQLite3.Result.Done)
					throw new SQLiteException(SQLite3.GetErrmsg(m_conn.Handle) + ", while running: " + sql, null);
				return new MemoryCursor(columns, rows);
			}
			finally
			{
				SQLite3.Finalize(stmt);
			}
		}

		public void BeginTransaction()
		{
			if (m_depth++ == 0)
			{
				m_failed = false;
				m_conn.Execute("BEGIN EXCLUSIVE");
			}
			m_successful = false;
		}

		public void SetTransactionSuccessful() => m_successful = true;

		public void EndTransaction()
		{
			if (m_depth == 0)
				throw new InvalidOperationException("no transaction pending");
			m_failed |= !m_successful;
			m_successful = true;
			if (--m_depth == 0)
				m_conn.Execute(m_failed ? "ROLLBACK" : "COMMIT");
		}

		public void Close() => m_conn.Close();

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_conn.Dispose();
		}
	}

	// The database <DataDir>/databases/<name>, opened on first use: OnCreate when new, OnUpgrade
	// when its version is below the helper's, in one transaction, as Android does.
	public abstract class SQLiteOpenHelper : Java.Lang.Object
	{
		readonly string m_name;
		readonly int m_version;
		SQLiteDatabase m_db;

		/// <summary>
		/// The context and the cursor factory are ignored in this stub; on Android the factory
		/// makes the cursors that queries return.
		/// </summary>
		protected SQLiteOpenHelper(Context context, string name, SQLiteDatabase.ICursorFactory factory, int version)
		{
			m_name = name;
			m_version = version;
		}

		public abstract void OnCreate(SQLiteDatabase db);
		public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);
		public virtual void OnOpen(SQLiteDatabase db) { }

		/// <summary>
		/// Always the writable database in this stub, where Android falls back to a read-only one
		/// when the database cannot be opened for writing.
		/// </summary>
		public SQLiteDatabase ReadableDatabase => WritableDatabase;

		public SQLiteDatabase WritableDatabase
		{
			get
			{
				lock (this)
				{
					if (m_db != null)
						return m_db;
					string dir = Directory.CreateDirectory(System.IO.Path.Combine(Runtime.Platform.DataDir, "databases")).FullName;
					var db = new SQLiteDatabase(System.IO.Path.Combine(dir, m_name));
					int version = db.Version;
					if (version != m_version)
					{
						db.BeginTransaction();
						if (version == 0)
							OnCreate(db);
						else if (version < m_version)
							OnUpgrade(db, version, m_version);
						else
							throw new SQLiteException($"Can't downgrade database from version {version} to {m_version}", null);
						db.Version = m_version;
						db.SetTransactionSuccessful();
						db.EndTransaction();
					}
					OnOpen(db);
					return m_db = db;
				}
			}
		}

		public void Close()
		{
			lock (this)
			{
				m_db?.Close();
				m_db = null;
			}
		}
	}
}
