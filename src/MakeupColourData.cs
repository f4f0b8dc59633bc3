/*
 * Loads makeup colours, and the colour groups that reference them, from the database. Each colour
 * row carries one hex colour per skin tone (light, white, medium, olive) plus an effect name. Each
 * group row names a colour for every makeup slot, from concealer through contouring. LoadColours
 * fills the colour table first and then builds the groups by resolving their colour IDs against
 * it, so groups share references to the same MakeupColour objects. A missing reference is logged
 * and stored as null rather than stopping the load.
 */
using UnityEngine;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;
using System.Globalization;

public class MakeupColour
{

    /// <summary>
    /// All four tone strings are converted at construction, so one malformed hex value throws and
    /// stops the whole read.
    /// </summary>
    public MakeupColour(string id, string name, string light, string white, string medium, string olive, string effect)
    {
        ID = id;
        Name = name;
        Light = _hexToColour(light, name, "light"); 
        White = _hexToColour(white, name, "white");
        Medium = _hexToColour(medium, name, "medium");
        Olive = _hexToColour(olive, name, "olive"); 

        // Enum.Parse is case-sensitive here, so the Effects column must hold exactly none,
        // shimmer, sparkle or glitter; anything else, including an empty string, throws.
        Effect = (ColourEffect)System.Enum.Parse(typeof(ColourEffect),effect);
    }

    public enum ColourEffect
    {
        none,
        shimmer,
        sparkle,
        glitter
    }

    public const float BLUSHER_POT_ALPHA = 0.8f;

    public string ID { get; private set; }
    public string Name { get; private set; }
    public Color32 Light { get; private set; }
    public Color32 White { get; private set; }
    public Color32 Medium { get; private set; }
    public Color32 Olive { get; private set; }
    public ColourEffect Effect { get; private set; }

    // Helpers

    private Color32 _hexToColour(string hex, string name, string tone)
    {
        // Expects "#RRGGBB" or "#RRGGBBAA"; character 0 is skipped.
        byte r = byte.Parse(hex.Substring(1, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(3, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(5, 2), NumberStyles.HexNumber);

        // Alpha is read only when the string is longer than 8 characters. For example, "#FF8000"
        // gives (255, 128, 0, 255) and "#FF800080" gives an alpha of 128.
        byte a = (hex.Length > 8) ? byte.Parse(hex.Substring(7, 2), NumberStyles.HexNumber) : byte.Parse("FF", NumberStyles.HexNumber); 

        // Strings longer than nine characters still produce a colour from their first nine
        // characters; the extra characters only trigger this warning.
        if(hex.Length > 9)
        {
            Debug.LogWarning("Colour : " + name + " has invalid hex value for tone : " + tone);
        }

        return new Color32(r,g,b,a);
    }
}
public class MakeupColourData
{

    /// <summary>
    /// Keyed by ColourGroupID and filled by _loadColourGroups; it stays null until LoadColours has
    /// run, so GetColourGroup must not be called before then.
    /// </summary>
    private Dictionary<string, MakeupColourGroup> _colourGroups;
    /// <summary>
    /// Keyed by ColourID; it must be filled before groups are built, because _tryGetColour reads
    /// it.
    /// </summary>
    private Dictionary<string, MakeupColour> _colours;

    public MakeupColourData(){}

    public void LoadColours(IDbConnection dbConnection)
    {
        IDbCommand cmnd = dbConnection.CreateCommand();
        cmnd.CommandText = "SELECT ColourID, ColourName, ToneLight, ToneWhite, ToneMedium, ToneOlive, Effects FROM Colours";


        IDataReader rdr = cmnd.ExecuteReader();

        _colours = new Dictionary<string, MakeupColour>();

        while (rdr.Read())
        {
            MakeupColour  colour = new MakeupColour(
                    rdr.GetString(0), // id
                    rdr.GetString(1), // name
                    rdr.GetString(2), // Light
                    rdr.GetString(3), // White
                    rdr.GetString(4), // Medium
                    rdr.GetString(5), // Olive
                    rdr.GetString(6) // effect
                );

            // Dictionary.Add throws on a repeated ColourID, so IDs must be unique in the Colours
            // table.
            _colours.Add(colour.ID, colour);
        }

        rdr.Close();
        rdr = null;
        cmnd.Dispose();
        cmnd = null;


        // Runs last because every group looks up its colours in the _colours table just built.
        _loadColourGroups(dbConnection);
    }

    /// <summary>
    /// Logs the problem and returns null when no group has this ID.
    /// </summary>
    public MakeupColourGroup GetColourGroup(string id)
    {
        MakeupColourGroup res;
        _colourGroups.TryGetValue(id, out res);

        if(res == null)
        {
            Debug.LogError("Data Error : Cannot find ColourGroup with ID : " + id + " Please Check LookColours Table");
        }

        return res;
    }


    private void _loadColourGroups(IDbConnection dbConnection)
    {
        IDbCommand cmnd = dbConnection.CreateCommand();
        cmnd.CommandText = "SELECT ColourGroupID, Concealer, Foundation, Bronzer, TLPowder, " +
                                    "EyeShadow_1, EyeShadow_2, EyeShadow_3, EyeShadow_4, " +
                                    "Eyeliner_1, Eyeliner_2, Mascara, Blusher, BlusherHighlight, " +
                                    "Lipstick, LipGloss, Contouring_1, Contouring_2, Contouring_AR_Dark FROM ColourGroup";
        

        IDataReader rdr = cmnd.ExecuteReader();

        _colourGroups = new Dictionary<string, MakeupColourGroup>();

        while (rdr.Read())
        {
            // Column 0 is the group ID and is skipped here. Columns 1 to 18 map in order onto the
            // constructor's eighteen slots, so reordering the SELECT list would put colours into
            // the wrong slots.
            MakeupColourGroup  colourGroup = new MakeupColourGroup(
                    _tryGetColour(rdr.GetString(1)), // Concealer,
                    _tryGetColour(rdr.GetString(2)), // Foundation,
                    _tryGetColour(rdr.GetString(3)), // Bronzer,
                    _tryGetColour(rdr.GetString(4)), // TLPowder,
                    _tryGetColour(rdr.GetString(5)), // EyeShadow_1,
                    _tryGetColour(rdr.GetString(6)), // EyeShadow_2,
                    _tryGetColour(rdr.GetString(7)), // EyeShadow_3,
                    _tryGetColour(rdr.GetString(8)), // EyeShadow_4,
                    _tryGetColour(rdr.GetString(9)), // Eyeliner_1,
                    _tryGetColour(rdr.GetString(10)), // Eyeliner_2,
                    _tryGetColour(rdr.GetString(11)), // Mascara,
                    _tryGetColour(rdr.GetString(12)), // Blusher,
                    _tryGetColour(rdr.GetString(13)), // BlusherHighlight,
                    _tryGetColour(rdr.GetString(14)), // Lipstick,
                    _tryGetColour(rdr.GetString(15)), // LipGloss,
                    _tryGetColour(rdr.GetString(16)), // Contouring_1,
                    _tryGetColour(rdr.GetString(17)), // Contouring_2,
                    _tryGetColour(rdr.GetString(18)) // Contouring_AR_Dark
                );

            // A repeated ColourGroupID throws here.
            _colourGroups.Add(rdr.GetString(0), colourGroup);
        }

        rdr.Close();
        rdr = null;
        cmnd.Dispose();
        cmnd = null;
    }


    private MakeupColour _tryGetColour(string id)
    {
        // A null or empty slot yields null silently; only a non-empty ID that matches no colour is
        // logged.
        if(string.IsNullOrEmpty(id))
            return null;

        MakeupColour colour;
        _colours.TryGetValue(id,out colour);

        if(colour == null)
        {
            Debug.LogError("Data Error : Cannot find Colour with ID : " + id + " Please Check ColourGroup Table");
        }

        return colour;
    }
}
