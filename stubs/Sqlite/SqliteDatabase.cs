// Stand-in for the SQLite kit (SqliteDatabase): hands on to Microsoft.Data.Sqlite, a connection per call.
// bundled = true: <streamingAssets>/<dbName> read-only if it exists, else <persistent>/<dbName> built once from
// <streamingAssets>/<name>.sql. bundled = false: <persistent>/<dbName>, its tables made from <streamingAssets>/<name>.sql
// (CREATE TABLE IF NOT EXISTS) when that file is first opened. Paths are read at each call (the settings may change).
// Values: INTEGER -> int (long when out of int range), REAL -> double, TEXT -> string, BLOB -> byte[], NULL -> null.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

public class SqliteDatabase {
	static readonly HashSet<string> schemaDone = new HashSet<string>();
	static readonly object gate = new object();

	readonly string dbName;
	readonly bool isBundled;

	public SqliteDatabase(string dbName, bool isBundled) {
		this.dbName = dbName;
		this.isBundled = isBundled;
	}

	public DataTable ExecuteQuery(string sql) {
		using (SqliteConnection con = Open()) {
			using (SqliteCommand cmd = Command(con, sql)) {
				using (SqliteDataReader rd = cmd.ExecuteReader()) {
					DataTable dt = new DataTable();
					for (int i = 0; i < rd.FieldCount; i++) dt.Columns.Add(rd.GetName(i));
					while (rd.Read()) {
						object[] values = new object[rd.FieldCount];
						for (int i = 0; i < values.Length; i++) values[i] = Box(rd.GetValue(i));
						dt.Rows.Add(new DataRow(dt, values));
					}
					return dt;
				}
			}
		}
	}

	public int ExecuteNonQuery(string sql) {
		using (SqliteConnection con = Open()) {
			using (SqliteCommand cmd = Command(con, sql)) {
				return cmd.ExecuteNonQuery();
			}
		}
	}

	static SqliteCommand Command(SqliteConnection con, string sql) {
		SqliteCommand cmd = con.CreateCommand();
		cmd.CommandText = sql;
		return cmd;
	}

	static object Box(object v) {
		if (v == null || v is DBNull) return null;
		if (v is long l) return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
		return v;
	}

	string SchemaPath() {
		return Path.Combine(Application.streamingAssetsPath, Path.GetFileNameWithoutExtension(dbName) + ".sql");
	}

	SqliteConnection Open() {
		string streaming = Path.Combine(Application.streamingAssetsPath, dbName);
		if (isBundled && File.Exists(streaming)) return Connect(streaming, SqliteOpenMode.ReadOnly);
		string dir = Application.persistentDataPath;
		Directory.CreateDirectory(dir);
		string path = Path.GetFullPath(Path.Combine(dir, dbName));
		lock (gate) {
			if (isBundled) {
				if (!File.Exists(path)) Build(path);
				return Connect(path, SqliteOpenMode.ReadOnly);
			}
			bool fresh = !File.Exists(path) || !schemaDone.Contains(path);
			SqliteConnection con = Connect(path, SqliteOpenMode.ReadWriteCreate);
			if (fresh) {
				try {
					string schema = SchemaPath();
					if (File.Exists(schema)) Run(con, File.ReadAllText(schema));
					schemaDone.Add(path);
				} catch {
					con.Dispose();
					throw;
				}
			}
			return con;
		}
	}

	// Builds the bundled database into a temporary file first, so a failed build leaves nothing behind.
	void Build(string path) {
		string sql = File.ReadAllText(SchemaPath());
		string tmp = path + ".tmp";
		if (File.Exists(tmp)) File.Delete(tmp);
		using (SqliteConnection con = Connect(tmp, SqliteOpenMode.ReadWriteCreate)) {
			// A temporary file needs no journal; the SQL text may hold its own transaction.
			Run(con, "PRAGMA journal_mode=OFF; PRAGMA synchronous=OFF;");
			Run(con, sql);
		}
		File.Move(tmp, path, true);
	}

	static void Run(SqliteConnection con, string sql) {
		using (SqliteCommand cmd = con.CreateCommand()) {
			cmd.CommandText = sql;
			cmd.ExecuteNonQuery();
		}
	}

	// No pooling: a pooled handle would keep a deleted file open when a test removes its folder.
	static SqliteConnection Connect(string path, SqliteOpenMode mode) {
		SqliteConnectionStringBuilder b = new SqliteConnectionStringBuilder();
		b.DataSource = path;
		b.Mode = mode;
		b.Pooling = false;
		SqliteConnection con = new SqliteConnection(b.ToString());
		con.Open();
		return con;
	}
}
