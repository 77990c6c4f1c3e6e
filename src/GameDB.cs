/*
 * Wraps one SQLite connection and builds SQL statements for it by joining the caller's table
 * names, columns and values into text. OpenDB must run first, since every query goes through
 * DoQueryForReader, which uses the connection that OpenDB creates and CloseDB releases. The
 * command and reader of the latest query are kept in shared fields, so each new query replaces the
 * ones before it, and CloseDB disposes whichever are held last. Values are pasted into statements
 * exactly as given, so a text value must already carry its SQL quotes.
 */
#define LOG

using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using System;

public class GameDB
{
	private IDbConnection _dbConnection;
	private IDbCommand _dbCommand;
	private IDataReader _dbReader;

    private string _connectionStr;

    /// <summary>
    /// True only between a successful OpenDB and the next CloseDB.
    /// </summary>
    private bool _opening;
    public bool m_opening
    {
        get { return _opening; }
    }

    //CONSTRUCTOR
    /// <summary>
    /// Constructor of GameDB.
    /// </summary>
    public GameDB(string connectionStr)
    {
        _connectionStr = connectionStr;
        GameLog.Glog(this, "数据库建立完成");
    }

    /// <summary>
    /// Open the connection of database.
    /// </summary>
    public void OpenDB()
    {
        // Calling OpenDB while open does nothing. If opening fails, the error is logged and
        // _opening stays false.
        if (!_opening)
        {
            try
            {
                _dbConnection = new SqliteConnection(_connectionStr);
                _dbConnection.Open();
                _opening = true;
                GameLog.Glog(this, "数据库连接成功: " + _connectionStr);
            }
            catch (Exception e)
            {
                GameLog.Glog(this, "本地数据连接异常: " + e.Message);
            }
        }
    }

    public void CloseDB()
    {
        // Does nothing when not open, so a second call has no effect.
        if (_opening)
        {
            // Clean up the command
            if (_dbCommand != null)
                _dbCommand.Dispose();
            _dbCommand = null;

            // Clean up the reader
            if (_dbReader != null)
                _dbReader.Dispose();
            _dbReader = null;

            // Clean up the connection
            if (_dbConnection != null)
                _dbConnection.Close();
            _dbConnection = null;

            _opening = false;

            GameLog.Glog(this, "数据库已关闭： " + _connectionStr);
        }
    }

    /// <summary>
    /// These methods are used to retrieve all the data
    /// from tables.
    /// Make sure to close the reader when you are done.
    /// </summary>
    /// <returns> Return a list of string list.</returns>
    /// <param name="tableName">Table name.</param>
    /// <param name="items">Items.</param>
    public List<List<string>> GetAllTable(string tableName, string[] items)
    {
        List<List<string>> result = new List<List<string>>();

        // For items {"id", "num"} on table item this builds SELECT id, num FROM item; items must
        // hold at least one column.
        string selectItems = "SELECT " + items[0];
        for (int i = 1; i < items.Length; i++)
        {
            selectItems = selectItems + ", " + items[i];
        }
        // Generate selection command
        selectItems = selectItems + " FROM " + tableName;

        _dbReader = DoQueryForReader(selectItems);

        while (_dbReader.Read())
        {
            List<string> allTableItems = new List<string>();
            foreach (string item in items)
            {
                // Each row is read by column name in the order of items, and every value becomes
                // its ToString text.
                string value = _dbReader[item].ToString();
                allTableItems.Add(value);
            }

            result.Add(allTableItems);
        }

        // The reader is left open in _dbReader until the next query or CloseDB.
        return result;
    }

    /// <summary>
    /// Evaluates the sql command and returns an IDataReader.
    /// Make sure to close the reader when you are done.
    /// </summary>
    /// <returns>The reader.</returns>
    /// <param name="sql">SQL string.</param>
    public IDataReader DoQueryForReader(string sql)
    {
        // Replaces the command and reader held from the previous query; the connection must
        // already be open.
        _dbCommand = _dbConnection.CreateCommand();
        _dbCommand.CommandText = sql;

        _dbReader = _dbCommand.ExecuteReader();

        return _dbReader;
    }

    public IDataReader SQLInsertInto(string tableName, string[] values)
    {
        try
        {
            // Values fill the table's columns by position, so the array must follow the table's
            // column order. For table hero and {"7", "-1", "1", "0"} this builds INSERT INTO hero
            // VALUES (7, -1, 1, 0).
            string sqlStatement = "INSERT INTO " + tableName +
                " VALUES (" + values[0];

            for (int i = 1; i < values.Length; i++)
            {
                sqlStatement = sqlStatement + ", " + values[i];
            }

            sqlStatement = sqlStatement + ")";

            IDataReader result = DoQueryForReader(sqlStatement);
            return result;
        }
        catch (System.Exception error)
        {
            GameLog.Glog(this, error.Message);
            // Failures are logged and turn into a null return instead of an exception.
            return null;
        }
    }

    public IDataReader SQLInsertIntoByName(string tableName, string[] fieldName, string[] values)
    {
        string sqlStatement = "INSERT INTO " + tableName +
            " (" + fieldName[0];
        // This loop is bounded by values.Length, so fieldName needs at least as many entries as
        // values.
        for(int i = 1; i < values.Length ; i++)
        {
            sqlStatement = sqlStatement + ", " + fieldName[i];
        }
        sqlStatement = sqlStatement + " )";

        // Example: table gift with fields {"id", "startTime"} and values {"3", "'a'"} gives INSERT
        // INTO gift (id, startTime ) VALUES (3, 'a' ). Unlike in SQLInsertInto, errors here are
        // not caught.
        sqlStatement = sqlStatement + " VALUES (" + values[0];
        for (int i = 1; i < values.Length; i++)
        {
            sqlStatement = sqlStatement + ", " + values[i];
        }
        sqlStatement = sqlStatement + " )";

        IDataReader result = DoQueryForReader(sqlStatement);
        return result;
    }

    public IDataReader SQLReadFullTable(string tableName)
    {
        string sqlStatement = "SELECT * FROM " + tableName;

        return DoQueryForReader(sqlStatement);
    }

    /// <summary>
    /// Updates the table with only one selection item.
    /// </summary>
    /// <returns>The table with only one selection item.</returns>
    /// <param name="tableName">Table name.</param>
    /// <param name="cols">Cols.</param>
    /// <param name="colsvalues">Colsvalues.</param>
    /// <param name="selectkey">Selectkey.</param>
    /// <param name="selectvalue">Selectvalue.</param>
    public IDataReader SQLUpdateInto(string tableName, string[] cols, string[] colsvalues,
                          string selectkey, string selectvalue)
    {
        String sqlStatement;
        // For table item, cols {"num"}, values {"12"}, key itemId and value 4 this builds UPDATE
        // item SET num = 12 WHERE itemId = 4. Every row matching the key is changed.
        sqlStatement = "UPDATE " + tableName
                                             + " SET " + cols[0]
                                             + " = " + colsvalues[0];

        for (int i = 1; i < colsvalues.Length; ++i)
        {
            sqlStatement = sqlStatement
                                                     + ", " + cols[i]
                                                     + " =" + colsvalues[i];
        }

        sqlStatement = sqlStatement
                                             + " WHERE " + selectkey
                                             + " = " + selectvalue + " ";

        return DoQueryForReader(sqlStatement);
    }

    public bool CreateTable(string name, string[] col, string[] colType)
    {
        // col and colType are paired by index, so colType needs at least as many entries as col.
        string sql = "CREATE TABLE " + name + "(" + col[0] + " " + colType[0];
        for (int i = 1; i < col.Length; i++)
        {
            sql += ", " + col[i] + " " + colType[i];
        }
        sql += ")";

        try
        {
            _dbCommand = _dbConnection.CreateCommand();
            _dbCommand.CommandText = sql;
            _dbReader = _dbCommand.ExecuteReader();
        }
        catch (System.Exception error)
        {
            GameLog.Glog(this, error.Message);
            // Returns false after logging if the statement fails, for instance when the table
            // already exists.
            return false;
        }

        return true;
    }


    public List<string> SQLReadSingle(string tableName, string[] col, string[] colValue)
    {
        List<string> items = new List<string>();

        // Conditions are joined with AND: col {"id"} and value {"7"} on hero give SELECT * FROM
        // hero WHERE id=7.
        string selectItems = "SELECT * FROM " + tableName +
            " WHERE " + col[0] + "=" + colValue[0];

        for (int i = 1; i < col.Length; i++)
        {
            selectItems = selectItems + " AND " + col[i]
                + "=" + colValue[i];
        }

        _dbReader = DoQueryForReader(selectItems);

        // All columns of every matching row go into one flat list, so two matches give twice
        // FieldCount entries and no match gives an empty list.
        while (_dbReader.Read())
        {
            for (int j = 0; j < _dbReader.FieldCount; j++)
            {
                string item = _dbReader[j].ToString();

                items.Add(item);
            }
        }

        return items;
    }

    public List<string> SQLReadTopSingle(string tableName)
    {
        List<string> items = new List<string>();

        // Returns the row with the largest id, so the table needs an id column; an empty table
        // gives an empty list.
        string selectItems = "SELECT * FROM " + tableName + " order by id desc limit 1";

        _dbReader = DoQueryForReader(selectItems);

        while (_dbReader.Read())
        {
            for (int j = 0; j < _dbReader.FieldCount; j++)
            {
                string item = _dbReader[j].ToString();

                items.Add(item);
            }
        }

        return items;
    }

    /// <summary>
    /// Deletes the specified cols with colsvalues in the table.
    /// This can be used if you want to clean up doubled items.
    /// </summary>
    /// <returns>The delete.</returns>
    /// <param name="tableName">Table name.</param>
    /// <param name="cols">Cols.</param>
    /// <param name="colsvalues">Colsvalues.</param>
    public IDataReader SQLDelete(string tableName, string[] cols,
                                          string[] colsvalues)
    {
        String sqlStatement;
        // Extra pairs are joined with OR, unlike the AND in SQLReadSingle, so a row matching any
        // one pair is deleted.
        sqlStatement = "DELETE FROM " + tableName
                                             + " WHERE " + cols[0]
                                             + " = " + colsvalues[0];

        for (int i = 1; i < colsvalues.Length; ++i)
        {
            sqlStatement = sqlStatement
                                                     + " or " + cols[i]
                                                     + " = " + colsvalues[i];
        }

        return DoQueryForReader(sqlStatement);
    }
}
