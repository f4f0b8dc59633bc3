/*
 * Loads glossary entries from the database into memory and serves them as one list ordered by
 * their Order column.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;
using System;

public class GlossaryDataItem
{
    public string ID { get; private set; }
    public int Order { get; private set; }
    public string Title { get; private set; }
    public string Descripition { get; private set; }

    public GlossaryDataItem(string iD, int order, string title, string des)
    {
        ID = iD;
        Order = order;
        Title = title;
        Descripition = des;
    }
}

public class GlossoryToolData
{
    private List<GlossaryDataItem> _glossaryList;

    public GlossoryToolData() { }

    public void LoadData(IDbConnection dbConnection)
    {
        IDbCommand cmnd = dbConnection.CreateCommand();
        // SELECT * is read by column position, so the Glosory table's first four columns must be
        // ID, order, title and text, in that order.
        cmnd.CommandText = "SELECT * FROM Glosory";

        IDataReader rdr = cmnd.ExecuteReader();
        // A new list replaces any earlier one, so calling LoadData again reloads the entries
        // rather than appending to them.
        _glossaryList = new List<GlossaryDataItem>();
        while (rdr.Read())
        {
            GlossaryDataItem item = new GlossaryDataItem(
                rdr.GetString(0), // ID
                rdr.GetInt32(1),//Order
                rdr.GetString(2), // Title
                rdr.GetString(3) // Text
                );

            _glossaryList.Add(item);
        }

        rdr.Close();
        rdr = null;
        cmnd.Dispose();
        cmnd = null;

        // Orders entries by Order ascending. List.Sort is not stable, so entries with equal Order
        // come out in no fixed order.
        _glossaryList.Sort((x, y) => x.Order.CompareTo(y.Order));
    }


    public List<GlossaryDataItem> GetItems()
    {
        // Returns the stored list itself, so any change a caller makes alters the glossary for
        // every later caller.
        return _glossaryList;
    }
}
