using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.IO;
using System;

// This class exists to help with the serialisation of user data
// User data is also loaded through here

public class UserData
{
    #region Streamed Data

    // Reference to data saved on first use - This is were all the serialised save data is really stored
    public UserDataItem Data;

    #endregion


    #region Current Data

    public SessionData Session;
    public static UserData Current; // This is the current accesss for the save data in flight

    #endregion

    public UserData()
    {
        Current = this;
    }

    /// <summary>
    /// Save current users data onto a file in the platform specific location
    /// </summary>
    public void SaveData()
    {
        // This is not a pure container class so in order to serialise it we need a pure container class.

        BinaryFormatter bf = new BinaryFormatter();

        // Saving location depending on platform
        FileStream file = File.Create(Application.persistentDataPath + SAVE_PATH);

        // Convert to custom serialisable data item and serialise
        bf.Serialize(file, new UserSaveData(Data));

        // Close File
        file.Close();
    }

    /// <summary>
    /// Load Save data and deserialise into current data form from most recent save point.
    /// </summary>
    public void LoadData()
    {
        // Session data loads with each new launche
        Session = new SessionData();

        if (File.Exists(Application.persistentDataPath + SAVE_PATH))
        {
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new UserSaveDataBinder();

                // Read user data  - platform dependent location
                UserSaveData save;
                using (FileStream file = File.Open(Application.persistentDataPath + SAVE_PATH, FileMode.Open))
                {
                    // Deserialise class and cast to save data format; the file is closed even when this throws
                    save = bf.Deserialize(file) as UserSaveData;
                }


                Data = save.ToUserData();

                if (Data.IsNewUser)
                {
                    MonoSingletonPersistent<AppController>.Instance.SetState(AppState.NewUser);
                }
                else
                {
                    MonoSingletonPersistent<AppController>.Instance.SetState(AppState.ExsistingUser);
                    MonoSingletonPersistent<MannequinController>.Instance.SetMannequin(Data.GetActiveMannequin());
                }
            }
            catch (Exception e)
            {

#if !RELEASE
                // Logging exception for diagnostics

                Debug.LogError("Could not Load Data, File Corrupted : " + e.Message);
                UnityEngine.Analytics.Analytics.CustomEvent("loadFailed");
#endif
                // If load fails then file must correupted : Delete this file
                File.Delete(Application.persistentDataPath + SAVE_PATH);

                // Reload Save Data
                LoadData();
            }
        }
        else
        {
            // Save file does not exsist - create data belonging to a new user
            Data = new UserDataItem();
            Data.IsNewUser = true;

            // Create a Mannequin
            Data.Mannequins.Add(new MannequinDataItem());

            // Set tthe app controller into a new user mode
            MonoSingletonPersistent<AppController>.Instance.SetState(AppState.NewUser);
        }

        MonoSingletonPersistent<SoundEffectFiles>.Instance.SetAudioLevel(Data.SoundVolume / 100f);
        MonoSingletonPersistent<AudioManager>.Instance.SetAudioLevel(Data.VoiceVolume / 100f);
    }

    /// <summary>
    /// Delete the save file of the current user.
    /// </summary>
    public static void DeleteUserData()
    {
        File.Delete(Application.persistentDataPath + SAVE_PATH);
        Debug.Log("User Data Deleted");
    }

    private static string SAVE_PATH = "/UserData.dat";
}

// Restricts save file deserialisation to the save data types
public sealed class UserSaveDataBinder : SerializationBinder
{
    private static readonly Type[] AllowedTypes =
    {
        typeof(UserSaveData),
        typeof(UserLookDataSave),
        typeof(MannequinSaveData),
        typeof(string),
        typeof(DateTime)
    };

    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName, false);

        if (type == null || !IsAllowed(type))
        {
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }

        return type;
    }

    private static bool IsAllowed(Type type)
    {
        if (type.IsArray)
        {
            return IsAllowed(type.GetElementType());
        }

        if (type.IsGenericType)
        {
            if (type.GetGenericTypeDefinition() != typeof(List<>))
            {
                return false;
            }

            return IsAllowed(type.GetGenericArguments()[0]);
        }

        return type.IsPrimitive || Array.IndexOf(AllowedTypes, type) >= 0;
    }
}

#region Active Data Container

// Active Data Container
public class UserDataItem
{
    // - User Settings - Data saved between sessions
    private bool _leftHanded;
    public bool LeftHanded
    {
        get { return _leftHanded; }
        set { _leftHanded = value; MonoSingletonPersistent<CameraController>.Instance.SetHandedness(_leftHanded); }
    }

    // Container for the volume settings of this device
    public int SoundVolume;
    public int MusicVolume;
    public int VoiceVolume;

    #region Custom Collections

    // Container for User Looks
    public List<UserLookDataItem> Looks;

    /// <summary>
    /// User Mannequins - the first one is the active mannequin
    /// </summary>
    public List<MannequinDataItem> Mannequins;
    public List<MakeupToolDataItem> Tools;
    public List<MakeupConsumableDataItem> Consumables;

    #endregion

    public bool IsNewUser = true;

    // Constructor for Serialisable Container
    public UserDataItem()
    {
        Looks = new List<UserLookDataItem>();
        Mannequins = new List<MannequinDataItem>();
        Tools = new List<MakeupToolDataItem>();
        Consumables = new List<MakeupConsumableDataItem>();

        SoundVolume = 80;
        MusicVolume = 80;
        VoiceVolume = 80;
    }

    /// <summary>
    /// Looks consist of a combination of a makeup style and a look. This method loads a new stage from this look selection for the tutorial sequence to start.
    /// </summary>
    public void NewLook(StyleDataItem style, LookDataItem look)
    {
        // Check if has look
        for (int i = 0; i < Looks.Count; i++)
        {
            if (Looks[i].Style.StyleID == style.StyleID && Looks[i].Look.LookID == look.LookID)
            {
                // Already has Style and Look so return
                return;
            }
        }

        // New Look
        UserLookDataItem newLook = new UserLookDataItem();
        newLook.Style = style;
        newLook.Look = look;

        // Returns First Stage
        newLook.CurrentStage = style.StageFlowData.GetFirstStage();
        newLook.CreationDate = System.DateTime.Now;

        // Add to looks for the current user
        Looks.Add(newLook);
    }

    /// <summary>
    /// Update look progress - Uncompleted stages
    /// </summary>
    public void UpdateLookProgress(string lookID, TutorialStageDataItem stage, string[] completedStages)
    {
        // Find look
        for (int i = 0; i < Looks.Count; i++)
        {
            if (Looks[i].Look.LookID == lookID)
            {
                // Update data item model
                Looks[i].CurrentStage = stage;
                Looks[i].CompletedStages = completedStages;
                break;
            }
        }
    }

    /// <summary>
    /// Returns the active mannequin of the user
    /// </summary>
    public MannequinDataItem GetActiveMannequin()
    {
        return Mannequins[0];
    }

    //**********************
    // ProductWishList Logic
    //**********************

    #region Product WishList Logic
    /// <summary>
    /// Add removes makeup product from wishlist for current user.
    /// </summary>
    public void UpdateWishList(ProductDataItem product, bool addItem)
    {
        //Tools
        if (product.GetType() == typeof(MakeupToolDataItem))
        {
            if (addItem)
            {
                if (!Tools.Contains((MakeupToolDataItem)product))
                {
                    Tools.Add((MakeupToolDataItem)product);
                }

            }
            else
            {
                Tools.Remove((MakeupToolDataItem)product);
            }
        }
        else if (product.GetType() == typeof(MakeupConsumableDataItem))
        {
            //Consumables
            if (addItem)
            {
                if (!Consumables.Contains((MakeupConsumableDataItem)product))
                {
                    Consumables.Add((MakeupConsumableDataItem)product);
                }
            }
            else
            {
                Consumables.Remove((MakeupConsumableDataItem)product);
            }
        }
    }

    /// <summary>
    /// Get the current wishlist as a list of product data
    /// </summary>
    public List<ProductDataItem> GetWishList()
    {
        List<ProductDataItem> list = new List<ProductDataItem>();

        // Add tools
        for (int i = 0; i < Tools.Count; i++)
        {
            list.Add(Tools[i]);
        }

        // Add consumables
        for (int i = 0; i < Consumables.Count; i++)
        {
            list.Add(Consumables[i]);
        }

        return list;
    }

    #endregion

    /// <summary>
    /// Checks if user selected the look ID
    /// </summary>
    public bool HasLook(string lookID)
    {
        foreach (var item in Looks)
        {
            if(item.Look.LookID == lookID)
            {
                return true;
            }
        }

        return false;
    }
}

#endregion

#region Serializable Data Container

/// <summary>
/// Serialiser Object bound towards saes
/// </summary>
[System.Serializable]
public class UserSaveData : ISerializable
{
    public bool LeftHanded;

    public int SoundVol;
    public int MusicVol;
    public int VoiceVol;

    public List<UserLookDataSave> LookSaves;
    public List<MannequinSaveData> MannequinSaves;
    public List<string> ToolIDs;
    public List<string> ConsumableIDs;

    // Beauty Perception 
    public string AgeAnswerID;
    public string SkinToneAnswerID;

    public bool IsNewUser;

    // Serialise User Container
    public UserSaveData(UserDataItem data)
    {
        this.LeftHanded = data.LeftHanded;

        this.SoundVol = data.SoundVolume;
        this.MusicVol = data.MusicVolume;
        this.VoiceVol = data.VoiceVolume;

        LookSaves = new List<UserLookDataSave>();
        foreach (var item in data.Looks)
        {
            LookSaves.Add(new UserLookDataSave(item));
        }

        MannequinSaves = new List<MannequinSaveData>();
        foreach (var item in data.Mannequins)
        {
            MannequinSaves.Add(new MannequinSaveData(item));
        }

        ToolIDs = new List<string>();
        foreach (var item in data.Tools)
        {
            ToolIDs.Add(item.ID);
        }

        ConsumableIDs = new List<string>();
        foreach (var item in data.Consumables)
        {
            ConsumableIDs.Add(item.ID);
        }

        IsNewUser = data.IsNewUser;
    }

    // Deserialise Data Handler
    protected UserSaveData(SerializationInfo info, StreamingContext context)
    {
        this.LeftHanded = info.GetBoolean("LeftHanded");

        this.SoundVol = info.GetInt32("SoundVol");
        this.MusicVol = info.GetInt32("MusicVol");
        this.VoiceVol = info.GetInt32("VoiceVol");

        this.LookSaves = (List<UserLookDataSave>)info.GetValue("LookSaves", typeof(List<UserLookDataSave>));
        this.MannequinSaves = (List<MannequinSaveData>)info.GetValue("MannequinSaves", typeof(List<MannequinSaveData>));
        this.ToolIDs = ((List<string>)info.GetValue("ToolIDs", typeof(List<string>)));
        this.ConsumableIDs = ((List<string>)info.GetValue("ConsumableIDs", typeof(List<string>)));

        this.IsNewUser = info.GetBoolean("IsNewUser");
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("LeftHanded", this.LeftHanded);

        info.AddValue("SoundVol", this.SoundVol);
        info.AddValue("MusicVol", this.MusicVol);
        info.AddValue("VoiceVol", this.VoiceVol);

        info.AddValue("LookSaves", this.LookSaves);
        info.AddValue("MannequinSaves", this.MannequinSaves);
        info.AddValue("ToolIDs", ToolIDs);
        info.AddValue("ConsumableIDs", ConsumableIDs);

        info.AddValue("IsNewUser", IsNewUser);
    }

    // Rebuild the active user data from this save
    public UserDataItem ToUserData()
    {
        UserDataItem data = new UserDataItem();

        data.LeftHanded = this.LeftHanded;

        data.SoundVolume = this.SoundVol;
        data.MusicVolume = this.MusicVol;
        data.VoiceVolume = this.VoiceVol;

        DataManager manager = MonoSingletonPersistent<DataManager>.Instance;

        foreach (var look in LookSaves)
        {
            data.Looks.Add(look.ToUserLookData());
        }

        foreach (var mannequin in MannequinSaves)
        {
            data.Mannequins.Add(mannequin.ToMannequinData());
        }

        foreach (var toolid in ToolIDs)
        {
            data.Tools.Add(manager.Tools.GetTool(toolid));
        }

        foreach (var id in ConsumableIDs)
        {
            data.Consumables.Add(manager.Consumables.GetConsumable(id));
        }

        data.IsNewUser = IsNewUser;

        return data;
    }
}
#endregion
