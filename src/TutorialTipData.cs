/*
 * Loads tutorial step tips from the database, keyed by tip ID. Each row holds up to three tip
 * strings. Each non-empty string is split on a <break> marker into an upper-cased title and a
 * body.
 */
using UnityEngine;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;
using System;

public class TutorialTipData
{

    private Dictionary<string, TutorialTipDataItem> _tips;

    public TutorialTipData() { }

    public void LoadTips(IDbConnection dbConnection)
    {
        _tips = new Dictionary<string, TutorialTipDataItem>();

        IDbCommand cmnd = dbConnection.CreateCommand();
        cmnd.CommandText = "SELECT TipID, Tip1, Tip2, Tip3 FROM StepTips";

        IDataReader rdr = cmnd.ExecuteReader();

        while (rdr.Read())
        {
            TutorialTipDataItem item = new TutorialTipDataItem(  
                    rdr.GetString(0), // ID
                    rdr.GetString(1), // Tip 1
                    rdr.GetString(2), // Tip 2
                    rdr.GetString(3) // Tip 3
                );


            // A repeated TipID throws.
            _tips.Add(item.TipID, item);
        }

        rdr.Close();
        rdr = null;
        cmnd.Dispose();
        cmnd = null;
    }

    public TutorialTipDataItem GetTip(string id)
    {
        // Unknown IDs give null.
        if(_tips.ContainsKey(id))
        {
            return _tips[id];
        }

        return null;
    }

}


public class TutorialTipDataItem
{
    public TutorialTipDataItem(string id, string tip1, string tip2, string tip3)
    {
        TipID = id;
        Tips = new List<TutorialTip>();
        _createTip(tip1);
        _createTip(tip2);
        _createTip(tip3);
    }

    public string TipID { get; private set; }

    public List<TutorialTip> Tips { get; private set; }

    private void _createTip(string tip) 
    {
        // Null or empty columns are skipped, so an item may hold anywhere from zero to three tips.
        if(!string.IsNullOrEmpty(tip))
        {
            string[] sortedTip = tip.Split(new string[] { "<break>" }, StringSplitOptions.None);
            // Exactly one <break> is required: "Blend<break>Use small circles" gives the title
            // "BLEND" and the body "Use small circles". Zero markers, or more than one, log an
            // error, call Debug.DebugBreak and drop the tip.
            if(sortedTip.Length != 2)
            {
                Debug.LogError("Error : Invalid <break> Count in Tip : " + tip);
                Debug.DebugBreak();
            }
            else
            {
                Tips.Add(new TutorialTip(sortedTip[0], sortedTip[1]));
            }
        }
    }

}

public class TutorialTip
{
    public TutorialTip(string title, string body)
    {
        Title = title.ToUpper();
        Body = body;
    }

    public string Title { get; private set; }
    public string Body { get; private set; }
}
