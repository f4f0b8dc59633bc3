/*
 * Loads makeup tools from the database into a public dictionary keyed by tool ID, resolving each
 * tool's price data through the Octer product table. Tools are served by ID or, as a base-type
 * list, for code that handles tools and consumables together.
 */
using UnityEngine;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;
using System.Linq;

public class MakeupToolData
{

    public Dictionary<string, MakeupToolDataItem> Tools;

    public MakeupToolData(){}

    /// <summary>
    /// OcterProducts on the DataManager singleton must be loaded before this runs; otherwise every
    /// GetOcterData lookup fails.
    /// </summary>
    public void LoadData(IDbConnection dbConnection)
    {
        IDbCommand cmnd = dbConnection.CreateCommand();
        cmnd.CommandText = "SELECT ToolID, ToolName, ToolDescription, Required, OcterData FROM Tools";

        IDataReader rdr = cmnd.ExecuteReader();
        Tools = new Dictionary<string, MakeupToolDataItem>();

        while (rdr.Read())
        {
            // Only the exact string "true" marks a tool as required; the OcterData column is an
            // Octer product ID, and an unmatched ID gives null price data.
            MakeupToolDataItem toolItem = new MakeupToolDataItem(
                    rdr.GetString(0), // id
                    rdr.GetString(1), // name
                    rdr.GetString(2), // description
                    rdr.GetString(3) == "true", // required
                    MonoSingletonPersistent<DataManager>.Instance.OcterProducts.GetOcterData(rdr.GetString(4)) // octer data
                );
            

            // Tool IDs must be unique, because Add throws on a duplicate key.
            Tools.Add(toolItem.ID, toolItem);
        }

        rdr.Close();
        rdr = null;
        cmnd.Dispose();
        cmnd = null;
    }

    /// <summary>
    /// Returns null for an unknown ID.
    /// </summary>
    public MakeupToolDataItem GetTool(string id)
    {
        MakeupToolDataItem tool;
        Tools.TryGetValue(id,out tool);
        return tool;
    }


    // Mostly used in shopping list
    public List<ProductDataItem> GetAsProductList()
    {
        // Each call returns a new list, so changes to the list do not touch Tools, though the
        // items themselves are shared.
        return Tools.Values.Cast<ProductDataItem>().ToList();
    }


}

public class MakeupToolDataItem : ProductDataItem
{
    public MakeupToolDataItem(string id, string name, string desc, bool required, OcterCatagoryDataItem octer)
        : base(id, name, desc, required, octer)
    {

    }
}
