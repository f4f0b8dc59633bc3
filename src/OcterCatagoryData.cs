/*
 * Loads product price data from the Octer table and hands it out by product ID. Each row becomes
 * an item holding category and group identifiers, a name and four price ranges: low, mid, high,
 * and an all-prices range that runs from zero up to the high maximum. Tool and consumable
 * products, built on ProductDataItem, keep a reference to one of these items for their price and
 * collect the colours they are used with.
 */
using UnityEngine;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;
using System.Linq;
using System;
using System.Globalization;

public class OcterCatagoryData
{
    private Dictionary<string, OcterCatagoryDataItem> _data;

    public OcterCatagoryData(){}

    /// <summary>
    /// Each call builds a new dictionary, replacing any earlier data.
    /// </summary>
    public void LoadData(IDbConnection dbConnection)
    {
        IDbCommand cmnd = dbConnection.CreateCommand();
        cmnd.CommandText = "SELECT ProductID, CategoryID, CategoryGroup, ProductName, LowRangeMin, LowRangeMax, MidRangeMin, MidRangeMax, " +
                                   "HighRangeMin, HighRangeMax FROM Octer";

        IDataReader rdr = cmnd.ExecuteReader();
        _data = new Dictionary<string, OcterCatagoryDataItem>();

        while (rdr.Read())
        {
            // For example, a HighRangeMax of "49.99" gives High.Max 49.99 and an All range of 0 to
            // 49.99; the All minimum is 0 whatever LowRangeMin holds.
            OcterCatagoryDataItem item = new OcterCatagoryDataItem(
                rdr.GetString(0), // ID
                rdr.GetString(1), // Category ID
                rdr.GetString(2), // Group ID
                rdr.GetString(3), // Name
                new OcterPriceRange(rdr.GetString(4),rdr.GetString(5)), // Low
                new OcterPriceRange(rdr.GetString(6), rdr.GetString(7)), // Mid
                new OcterPriceRange(rdr.GetString(8), rdr.GetString(9)), // High
                new OcterPriceRange("0",rdr.GetString(9)) // All (0 -> High Max)
            );


            // A repeated ProductID throws.
            _data.Add(item.ID, item);
        }

        rdr.Close();
        rdr = null;
        cmnd.Dispose();
        cmnd = null;
    }


    /// <summary>
    /// Unknown IDs yield null, and tool and consumable items then carry that null as their
    /// OcterData.
    /// </summary>
    public OcterCatagoryDataItem GetOcterData(string id)
    {
        OcterCatagoryDataItem item;
        _data.TryGetValue(id, out item);
        return item;
    }
}


public class OcterCatagoryDataItem
{
    public OcterCatagoryDataItem(string id, string catID, string grp, string name, OcterPriceRange low, OcterPriceRange mid, OcterPriceRange high, OcterPriceRange all)
    {
        ID = id;
        CatatoryID = catID;
        GroupName = grp;
        Name = name;
        Low = low;
        Mid = mid;
        High = high;
        All = all;
    }    

    public string ID { get; private set; }
    public string CatatoryID { get; private set; }
    public string GroupName { get; private set; }
    public string Name {get; private set; }
    public OcterPriceRange Low { get; private set; }
    public OcterPriceRange Mid { get; private set; }
    public OcterPriceRange High { get; private set; }
    public OcterPriceRange All { get; private set; }
}
public class OcterPriceRange
{
    /// <summary>
    /// Unparsable or empty price text becomes 0 without any error. Parsing uses the invariant
    /// culture, so "12.5" reads the same whatever the device locale is.
    /// </summary>
    public OcterPriceRange(string min, string max)
    {
        float parsedMin = 0.0f;
        // The style flags accept a thousands separator, so "1,250.50" reads as 1250.5.
        float.TryParse(min, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedMin);
        Min = parsedMin;

        float parsedMax = 0.0f;
        float.TryParse(max, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedMax);
        Max = parsedMax;
    }

    public float Min { get; private set; }
    public float Max { get; private set; }
}

/// <summary>
/// Common base for tools and consumables, holding identity text, a required flag, price data and a
/// colour list that is filled through AddColour after loading.
/// </summary>
public class ProductDataItem
{

    public ProductDataItem(string id, string name, string desc, bool req, OcterCatagoryDataItem octer)
    {
        ID = id;
        Name = name;
        Description = desc;
        Required = req;
        OcterData = octer;

        Colors = new List<Color>();
    }

    public List<Color> Colors;

    public string ID { get; private set; }
    public string Name { get; private set; }
    public string Description { get; private set; }
    public bool Required { get; private set; }

    public OcterCatagoryDataItem OcterData { get; private set; } // value for price

    /// <summary>
    /// Adds a colour only if an equal one is not already in the list, so repeated calls with the
    /// same colour keep a single entry.
    /// </summary>
    public void AddColour(Color c)
    {
        if (!Colors.Contains(c))
        {
            Colors.Add(c);
        }
    }
}
