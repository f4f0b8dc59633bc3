/*
 * Loads consumable makeup products from the database into a dictionary keyed by ID, each linked to
 * its Octer price data. Callers get them either one at a time or as a general product list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;
using System.Data;

public class MakeupConsumableData
{
    public Dictionary<string,MakeupConsumableDataItem> Consumables;

    public MakeupConsumableData(){}

    /// <summary>
    /// DataManager's OcterProducts must already be loaded, because each row's OcterData ID is
    /// resolved through it; an unknown ID leaves the item's price data null.
    /// </summary>
    public void LoadData(IDbConnection dbConnection)
    {
        IDbCommand cmnd = dbConnection.CreateCommand();
        cmnd.CommandText = "SELECT ConsumableID, ConsumableName, ConsumableDescription, Required, OcterData FROM Consumables";

        IDataReader rdr = cmnd.ExecuteReader();
        Consumables = new Dictionary<string,MakeupConsumableDataItem>();

        while (rdr.Read())
        {
            // Required is true only when the column holds exactly "true"; values such as "True" or
            // "1" read as false.
            MakeupConsumableDataItem item = new MakeupConsumableDataItem(
                    rdr.GetString(0), // id
                    rdr.GetString(1), // name
                    rdr.GetString(2), // description
                    rdr.GetString(3) == "true", // required
                    MonoSingletonPersistent<DataManager>.Instance.OcterProducts.GetOcterData(rdr.GetString(4)) // octer data
                );


            // A repeated ConsumableID throws.
            Consumables.Add(item.ID, item);
        }

        rdr.Close();
        rdr = null;
        cmnd.Dispose();
        cmnd = null;
    }


    public MakeupConsumableDataItem GetConsumable(string id)
    {
        MakeupConsumableDataItem item;
        // TryGetValue leaves item null when the ID is unknown.
        Consumables.TryGetValue(id,out item);
        return item;
    }

    public List<ProductDataItem> GetAsProductList()
    {
        // Builds a fresh list on each call, upcast to the base product type, in no guaranteed
        // order.
        return Consumables.Values.Cast<ProductDataItem>().ToList();
    }

}
public class MakeupConsumableDataItem : ProductDataItem
{
    public MakeupConsumableDataItem(string id, string name, string desc, bool req, OcterCatagoryDataItem octer)
        : base(id,name,desc,req,octer)
    {

    }
}
