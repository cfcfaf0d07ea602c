// Stand-in for the Unity SQLite wrapper (global SQLiteDB and SQLiteQuery) over Microsoft.Data.Sqlite.
// The SQL is passed to SQLite as written, except that each bare `?` becomes `?1`, `?2`, ... (SQLite's
// numbered form; Microsoft.Data.Sqlite binds parameters only by name). Bind fills them in order.
// Step runs the statement on its first call and returns true while a row is available.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;

public class SQLiteDB
{
    internal SqliteConnection connection;
    internal readonly List<SQLiteQuery> open = new List<SQLiteQuery>();

    /// <summary>Opens the database file (created if missing); an open connection is closed first.</summary>
    public void Open(string filename)
    {
        Close();
        var csb = new SqliteConnectionStringBuilder { DataSource = filename, Pooling = false };
        connection = new SqliteConnection(csb.ToString());
        connection.Open();
    }

    /// <summary>Releases any query left open and closes the file.</summary>
    public void Close()
    {
        foreach (SQLiteQuery q in open.ToArray()) q.Release();
        if (connection != null) connection.Dispose();
        connection = null;
    }
}

public class SQLiteQuery
{
    readonly SQLiteDB db;
    SqliteCommand command;
    SqliteDataReader reader;
    int bound;

    public SQLiteQuery(SQLiteDB db, string query)
    {
        if (db.connection == null) throw new InvalidOperationException("SQLiteQuery: the database is not open");
        this.db = db;
        command = db.connection.CreateCommand();
        command.CommandText = Number(query);
        db.open.Add(this);
    }

    /// <summary>Numbers the bare `?` parameters outside quoted text.</summary>
    static string Number(string sql)
    {
        var sb = new StringBuilder(sql.Length + 8);
        char quote = '\0';
        int n = 0;
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            sb.Append(c);
            if (quote != '\0') { if (c == quote) quote = '\0'; }
            else if (c == '\'' || c == '"') quote = c;
            else if (c == '?' && (i + 1 >= sql.Length || !char.IsDigit(sql[i + 1]))) sb.Append(++n);
        }
        return sb.ToString();
    }

    public void Bind(int value) { Add(value); }
    public void Bind(string value) { Add((object)value ?? DBNull.Value); }
    void Add(object value) { command.Parameters.Add(new SqliteParameter("?" + (++bound), value)); }

    /// <summary>Runs the statement on the first call; true while a row is available.</summary>
    public bool Step()
    {
        if (command == null) throw new InvalidOperationException("SQLiteQuery: released");
        if (reader == null) reader = command.ExecuteReader();
        return reader.Read();
    }

    /// <summary>The column's integer value; 0 for NULL.</summary>
    public int GetInteger(string column)
    {
        int i = reader.GetOrdinal(column);
        return reader.IsDBNull(i) ? 0 : (int)reader.GetInt64(i);
    }

    /// <summary>The column's text (an integer as its digits); null for NULL.</summary>
    public string GetString(string column)
    {
        int i = reader.GetOrdinal(column);
        return reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
    }

    public void Release()
    {
        reader?.Dispose();
        command?.Dispose();
        reader = null;
        command = null;
        db.open.Remove(this);
    }
}
