// Stand-in for the SQLite kit's result set (DataTable, DataRow): rows of boxed column values by name.
using System;
using System.Collections.Generic;

public class DataTable {
	public List<string> Columns = new List<string>();
	public List<DataRow> Rows = new List<DataRow>();
}

public class DataRow {
	readonly DataTable table;
	readonly object[] values;

	public DataRow(DataTable table, object[] values) { this.table = table; this.values = values; }

	// Column names are matched as declared first, then ignoring case; an unknown name throws.
	public object this[string column] {
		get {
			int i = table.Columns.IndexOf(column);
			if (i < 0) i = table.Columns.FindIndex(c => string.Equals(c, column, StringComparison.OrdinalIgnoreCase));
			if (i < 0) throw new ArgumentException("Column '" + column + "' does not belong to the table.");
			return values[i];
		}
	}
}
