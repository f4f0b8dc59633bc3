/*
 * Holds one started look in two forms: a live form and a save form. The save form keeps only the
 * style, look and current stage IDs, plus the completed stage list and creation date.
 * ToUserLookData resolves those IDs through DataManager and falls back to the style's first stage
 * when the saved stage no longer exists. Reading tolerates files that lack the completed stages or
 * the creation date.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

// Active Data Container for User save data instances
public class UserLookDataItem
{
    public StyleDataItem Style;
    public LookDataItem Look;

    public TutorialStageDataItem CurrentStage;

    public DateTime CreationDate;

    public string[] CompletedStages;
}

// Serializable Container for User save data instances
[Serializable]
public class UserLookDataSave : ISerializable
{
    public string StyleID;
    public string LookID;

    public string StageID;

    public string[] CompletedStages;

    public DateTime CreationDate;

    public UserLookDataSave(UserLookDataItem data)
    {
        StyleID = data.Style.StyleID;
        LookID = data.Look.LookID;

        StageID = data.CurrentStage.StageID;

        // The array is not copied, so the live look and this save share the same array object.
        CompletedStages = data.CompletedStages;

        CreationDate = data.CreationDate;
    }

    protected UserLookDataSave(SerializationInfo info, StreamingContext context)
    {
        StyleID = info.GetString("StyleID");
        LookID = info.GetString("LookID");

        StageID = info.GetString("StageID");

        try
        {
            // A missing key throws SerializationException, caught below, and a stored null is
            // replaced too, so CompletedStages is never null once construction succeeds.
            CompletedStages = (string[])info.GetValue("CompletedStages", typeof(string[]));
            if (CompletedStages == null) CompletedStages = new string[0];
        }
        catch (SerializationException e)
        {
            Debug.Log(e.Message);
            CompletedStages = new string[0];
        }

        try
        {
            // Files without a creation date get the time of loading instead.
            CreationDate = info.GetDateTime("CreationDate");
        }
        catch (SerializationException e)
        {
            Debug.Log(e.Message);
            CreationDate = DateTime.Now;
        }
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("StyleID", StyleID);
        info.AddValue("LookID", LookID);

        info.AddValue("StageID", StageID);

        info.AddValue("CompletedStages", CompletedStages);

        info.AddValue("CreationDate", CreationDate);
    }

    /// <summary>
    /// Return the most recent active data representation of this saved instance.
    /// </summary>
    public UserLookDataItem ToUserLookData()
    {
        UserLookDataItem data = new UserLookDataItem();

        data.Style = MonoSingletonPersistent<DataManager>.Instance.Styles.GetStyle(StyleID);
        data.Look = MonoSingletonPersistent<DataManager>.Instance.Styles.Looks.GetLookByID(LookID);

        data.CurrentStage = MonoSingletonPersistent<DataManager>.Instance.Styles.GetStage(StageID);

        // Fail safe for situation where we remove a stage that an exsisting user was on then remove all progress (Stage to restart at is gone)
        if (data.CurrentStage == null)
        {
            // Only the current stage falls back to the first stage. CompletedStages is still
            // copied from the save below.
            data.CurrentStage = data.Style.StageFlowData.GetFirstStage();
        }

        data.CompletedStages = this.CompletedStages;

        data.CreationDate = CreationDate;

        return data;
    }
}
