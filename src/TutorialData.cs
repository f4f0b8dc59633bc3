/*
 * Loads makeup tutorial data from a database connection and links it into objects in memory:
 * colour groups for each skin tone, looks, stages with their question-and-answer flows, and step
 * groups with the facial features each step needs. StyleData.LoadData drives the load. It fills
 * looks, then stages and stage flows, then step groups, then styles, and each later loader indexes
 * dictionaries the earlier ones built, so this order is required. Each loader runs a SQL command,
 * reads rows by column position, closes its reader and disposes its command. Bad rows are mostly
 * reported through Unity's Debug log, while unknown keys in dictionary indexers, Enum.Parse and
 * bool.Parse throw and stop the load.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

#region Colour Data Classes
/// <summary>
/// Holds one colour entry for every makeup slot of a look; MakeupLookColours keeps four of these,
/// one per skin tone, and reads them by ColourProperty.
/// </summary>
public class MakeupColourGroup
{
	#region Private Members
	#endregion

	#region Constructor
	/// <summary>
	/// The parameter order differs from the enum order: eyeliner and mascara come before blusher
	/// here. Callers must pass arguments in this signature's order, not the enum's.
	/// </summary>
	public MakeupColourGroup( MakeupColour concealer, MakeupColour foundation, MakeupColour bronzer, MakeupColour tLPowder, MakeupColour eyeshadow1,
		MakeupColour eyeshadow2, MakeupColour eyeshadow3, MakeupColour eyeshadow4, MakeupColour eyeliner1, MakeupColour eyeliner2, MakeupColour mascara,
		MakeupColour blusher, MakeupColour blusherHighlight, MakeupColour lipstick, MakeupColour lGloss, MakeupColour contouring1, MakeupColour contouring2, MakeupColour contouring3 )
	{
		Concealer = concealer;
		Foundation = foundation;
		Bronzer = bronzer;
		TLPowder = tLPowder;
		EyeShadow1 = eyeshadow1;
		EyeShadow2 = eyeshadow2;
		EyeShadow3 = eyeshadow3;
		EyeShadow4 = eyeshadow4;
		Blusher = blusher;
		BlusherHightlight = blusherHighlight;
        Eyeliner1 = eyeliner1;
        Eyeliner2 = eyeliner2;
		Mascara = mascara;
        Lipstick = lipstick;
		LipGloss = lGloss;

		Contouring1 = contouring1;
		Contouring2 = contouring2;
		Contouring3 = contouring3;
	}
	#endregion

	#region Public Members
	/// <summary>
	/// None is the zero value, so it is the default of any unset ColourProperty field, and
	/// GetColour returns null for it. SetColourData parses ColourProperty text from the database
	/// with Enum.Parse, so stored names must match these members exactly, including case.
	/// </summary>
	public enum ColourProperty
	{
		None,
		Concealer,
		Foundation,
		Bronzer,
		TLPowder,
		EyeShadow_1,
		EyeShadow_2,
		EyeShadow_3,
		EyeShadow_4,
		Blusher,
		BlusherHighlight,
		Eyeliner_1,
		Eyeliner_2,
		Mascara,
		Lipstick,
		LipGloss,
		Contouring_1,
		Contouring_2,
		Contouring_3,
	}

	public MakeupColour Concealer
	{
		get;
		private set;
	}

	public MakeupColour Foundation
	{
		get;
		private set;
	}

	public MakeupColour Bronzer
	{
		get;
		private set;
	}

	public MakeupColour TLPowder
	{
		get;
		private set;
	}

	public MakeupColour EyeShadow1
	{
		get;
		private set;
	}

	public MakeupColour EyeShadow2
	{
		get;
		private set;
	}

	public MakeupColour EyeShadow3
	{
		get;
		private set;
	}

	public MakeupColour EyeShadow4
	{
		get;
		private set;
	}

	public MakeupColour Blusher
	{
		get;
		private set;
	}

	public MakeupColour BlusherHightlight
	{
		get;
		private set;
	}

	public MakeupColour EyebrowFill
	{
		get;
		private set;
	}

	public MakeupColour Eyeliner1
	{
		get;
		private set;
	}

	public MakeupColour Eyeliner2
	{
		get;
		private set;
	}

	public MakeupColour Mascara
	{
		get;
		private set;
	}

	public MakeupColour Lipstick
	{
		get;
		private set;
	}

	public MakeupColour LipGloss
	{
		get;
		private set;
	}

	public MakeupColour Contouring1
	{
		get;
		private set;
	}
	public MakeupColour Contouring2
	{
		get;
		private set;
	}
	public MakeupColour Contouring3
	{
		get;
		private set;
	}

	/// <summary>
	/// Maps each enum member except None to its property. None, or a value outside the enum, falls
	/// to default and returns null, which MakeupLookColours.GetColour turns into white.
	/// </summary>
	public MakeupColour GetColour( ColourProperty prop )
	{
		switch( prop )
		{
			case ColourProperty.Blusher:
				return Blusher;
			case ColourProperty.BlusherHighlight:
				return BlusherHightlight;
			case ColourProperty.Bronzer:
				return Bronzer;
			case ColourProperty.Concealer:
				return Concealer;
			case ColourProperty.TLPowder:
				return TLPowder;
			case ColourProperty.Eyeliner_1:
				return Eyeliner1;
			case ColourProperty.Eyeliner_2:
				return Eyeliner2;
            case ColourProperty.EyeShadow_1:
                return EyeShadow1;
            case ColourProperty.EyeShadow_2:
                return EyeShadow2;
            case ColourProperty.EyeShadow_3:
                return EyeShadow3;
            case ColourProperty.EyeShadow_4:
                return EyeShadow4;
			case ColourProperty.Mascara:
				return Mascara;
			case ColourProperty.Foundation:
				return Foundation;
			case ColourProperty.LipGloss:
				return LipGloss;
			case ColourProperty.Lipstick:
				return Lipstick;
			case ColourProperty.Contouring_1:
				return Contouring1;
			case ColourProperty.Contouring_2:
				return Contouring2;
			case ColourProperty.Contouring_3:
				return Contouring3;
			default:
				return null;
		}
	}
	#endregion
}
#endregion

#region Look Data Classes
/// <summary>
/// Collection of all Look Colours for all skintones in a given look
/// </summary>
public class MakeupLookColours
{
    /// <summary>
    /// Set once from the look's LookEffect text; GetIridescence returns it only for the four
    /// eye-shadow slots.
    /// </summary>
    private Iridescence._IridescenceType _iridescence;

    public MakeupLookColours( MakeupColourGroup light, MakeupColourGroup white,
        MakeupColourGroup medium, MakeupColourGroup olive, string iridescence )
    {
        Light = light;
        White = white;
        Medium = medium;
        Olive = olive;
        // Enum.Parse is case-sensitive here and throws ArgumentException for text that names no
        // _IridescenceType member, which aborts the TutorialLookData.LoadData loop.
        _iridescence = (Iridescence._IridescenceType)Enum.Parse( typeof( Iridescence._IridescenceType ), iridescence );
    }

    public MakeupColourGroup Light
    {
        get;
        private set;
    }

    public MakeupColourGroup White
    {
        get;
        private set;
    }

    public MakeupColourGroup Medium
    {
        get;
        private set;
    }

    public MakeupColourGroup Olive
    {
        get;
        private set;
    }

	/// <summary>
	/// Picks the group for the tone, then reads the channel of the same tone from the MakeupColour
	/// it returns, so the Light group pairs with colour.Light. A missing slot or an unknown tone
	/// gives opaque white instead of null. The group for the chosen tone must not be null.
	/// </summary>
	public Color GetColour( SkinTone tone, MakeupColourGroup.ColourProperty propertyID )
	{
		MakeupColour colour = null;

		switch( tone )
		{
			case SkinTone.Light:
				colour = Light.GetColour( propertyID );
				return colour != null ? colour.Light : UnityEngine.Color.white;

			case SkinTone.White:
				colour = White.GetColour( propertyID );
				return colour != null ? colour.White : UnityEngine.Color.white;

			case SkinTone.Medium:
				colour = Medium.GetColour( propertyID );
				return colour != null ? colour.Medium : UnityEngine.Color.white;

			case SkinTone.Olive:
				colour = Olive.GetColour( propertyID );
				return colour != null ? colour.Olive : UnityEngine.Color.white;

			default:
				return UnityEngine.Color.white;
		}	
	}

    /// <summary>
    /// Builds the six palette colours in a fixed order: eye shadows 1 to 4 at indices 0 to 3,
    /// blusher at 4 and lipstick at 5.
    /// </summary>
    public Color[] GetColours( SkinTone tone )
    {
        Color[] colourArray = new Color[6];
        colourArray[0] = GetColour( tone, MakeupColourGroup.ColourProperty.EyeShadow_1 );
        colourArray[1] = GetColour( tone, MakeupColourGroup.ColourProperty.EyeShadow_2 );
		colourArray[2] = GetColour( tone, MakeupColourGroup.ColourProperty.EyeShadow_3 );
		colourArray[3] = GetColour( tone, MakeupColourGroup.ColourProperty.EyeShadow_4 );
		colourArray[4] = GetColour( tone, MakeupColourGroup.ColourProperty.Blusher );
		colourArray[5] = GetColour( tone, MakeupColourGroup.ColourProperty.Lipstick );

        for( int i = 0; i < colourArray.Length; i++ )
        {
            // Color is a struct, but indexing the array yields the stored element itself, so
            // assigning .a changes the array. Only index 4, the blusher, gets BLUSHER_POT_ALPHA;
            // the others keep the alpha GetColour gave, which is 1 for the white fallback.
            colourArray[i].a = i == 4 ? MakeupColour.BLUSHER_POT_ALPHA : colourArray[i].a;
        }

        return colourArray;
    }

	/// <summary>
	/// Only the eye-shadow slots carry the look's iridescence. Every other slot, None included,
	/// reports Matte, so Lipstick returns Matte whatever the look's effect is.
	/// </summary>
	public Iridescence._IridescenceType GetIridescence( MakeupColourGroup.ColourProperty colourGr )
	{
        Iridescence._IridescenceType iri;
        switch (colourGr)
        {
            case MakeupColourGroup.ColourProperty.EyeShadow_1:
                iri = _iridescence;
                break;
            case MakeupColourGroup.ColourProperty.EyeShadow_2:
                iri = _iridescence;
                break;
            case MakeupColourGroup.ColourProperty.EyeShadow_3:
                iri = _iridescence;
                break;
            case MakeupColourGroup.ColourProperty.EyeShadow_4:
                iri = _iridescence;
                break;
            default:
                iri = Iridescence._IridescenceType.Matte;
                break;
        }

        return iri;
	}
}
#endregion

#region Look Data
/// <summary>
/// One row of the Looks table: its ID, display name and per-tone colours.
/// </summary>
public class LookDataItem
{
    public LookDataItem( string id, string name, MakeupLookColours colour )
    {
        LookID = id;
        LookName = name;
        LookColours = colour;
    }

    public string LookID
    {
        get;
        private set;
    }

    public string LookName
    {
        get;
        private set;
    }

    public string LookDescription
    {
        get;
        private set;
    }

    public MakeupLookColours LookColours
    {
        get;
        private set;
    }
}

/// <summary>
/// Indexes looks both by LookID and by StyleID. Both dictionaries exist only after LoadData, so
/// calling a getter first throws NullReferenceException.
/// </summary>
public class TutorialLookData
{
    private Dictionary<string, LookDataItem> _looks;
    private Dictionary<string, List<LookDataItem>> _looksInStyle;

    public TutorialLookData() { }

    /// <summary>
    /// Returns null for an unknown ID. A null lookID makes TryGetValue throw ArgumentNullException.
    /// </summary>
    public LookDataItem GetLookByID( string lookID )
    {
        LookDataItem look = null;
		_looks.TryGetValue( lookID, out look );
        return look;
    }

    /// <summary>
    /// On a hit, the list held in the index is returned itself, not a copy. Adding to or removing
    /// from it changes later results for that style.
    /// </summary>
    public List<LookDataItem> GetLooksByStyle( string styleID )
    {
        List<LookDataItem> compatibleLooks = new List<LookDataItem>();
        // TryGetValue sets the list to null on a miss, so a style with no looks is given an empty
        // list again.
        _looksInStyle.TryGetValue( styleID, out compatibleLooks );

        // On a miss the error is logged, and the empty list lets callers iterate without a null
        // check.
        if( compatibleLooks == null )
        {
            Debug.LogError( "Error :: Cannot find Any Looks for Style : " + styleID );
            compatibleLooks = new List<LookDataItem>();
        }

        return compatibleLooks;
    }

    /// <summary>
    /// Copies the values into a new array, so callers can change it without touching the index. The
    /// order follows dictionary enumeration, not the table.
    /// </summary>
    public LookDataItem[] GetLooks()
    {
        List<LookDataItem> looks = new List<LookDataItem>();
        foreach( var look in _looks.Values )
        {
            looks.Add( look );
        }

        return looks.ToArray();
    }

    /// <summary>
    /// Rebuilds both indexes on each call. Columns are read by position: 0 LookID, 1 StyleID, 2
    /// LookName, 3 to 6 the Light, White, Medium and Olive colour group IDs, 7 LookEffect for
    /// iridescence. colourData must already hold the groups, because each row resolves its four
    /// group IDs through it.
    /// </summary>
    public void LoadData( System.Data.IDbConnection dbConnection, MakeupColourData colourData )
    {
        //Load in the looks
        var dbCommandReadValues = dbConnection.CreateCommand();
        dbCommandReadValues.CommandText = "SELECT LookID, StyleID, LookName, LightCG_ID, WhiteCG_ID, MediumCG_ID, OliveCG_ID, LookEffect FROM Looks";
        var reader = dbCommandReadValues.ExecuteReader();
        _looks = new Dictionary<string, LookDataItem>();
        _looksInStyle = new Dictionary<string, List<LookDataItem>>();
        while( reader.Read() )
        {
            // Creates the style's list for the first look seen with that StyleID, so the add at
            // the end of the loop always has a target.
            if( !_looksInStyle.ContainsKey( reader.GetString( 1 ) ) )
            {
                _looksInStyle.Add( reader.GetString( 1 ), new List<LookDataItem>() );
            }

            LookDataItem look;
            // The four groups are passed in Light, White, Medium, Olive order to match the
            // MakeupLookColours constructor.
            MakeupLookColours lookData = new MakeupLookColours( colourData.GetColourGroup( reader.GetString( 3 ) ),
                colourData.GetColourGroup( reader.GetString( 4 ) ), colourData.GetColourGroup( reader.GetString( 5 ) ),
                colourData.GetColourGroup( reader.GetString( 6 ) ), reader.GetString( 7 ) );

            look = new LookDataItem( reader.GetString( 0 ), reader.GetString( 2 ), lookData );
            // A repeated LookID makes Dictionary.Add throw ArgumentException before the style list
            // gets that look.
            _looks.Add( look.LookID, look );
            _looksInStyle[reader.GetString( 1 )].Add( look );
        }
        reader.Close();
        reader = null;
        dbCommandReadValues.Dispose();
        dbCommandReadValues = null;
    }
}
#endregion

#region Stage Data
/// <summary>
/// A question-and-answer flow for one FlowID: nodes keyed by StageOrder, each holding one question
/// and the stage options that answer it.
/// </summary>
public class StageFlow
{
    /// <summary>
    /// Public and writable, so outside code can replace or edit nodes. Keys are StageOrder values
    /// and need not be contiguous.
    /// </summary>
    public Dictionary<int, StageFlowNode> Flow;

    public StageFlow()
    {
        Flow = new Dictionary<int, StageFlowNode>();
    }

    /// <summary>
    /// The first row for an order creates the node and sets its question. Later rows with that
    /// order only add options, and their question text is ignored. Example: rows (2, S1, 'Q',
    /// 'Yes') and (2, S2, 'Q2', 'No') give one node with question 'Q' and two options.
    /// </summary>
    public void AddFlowNode( int order, TutorialStageDataItem stage, string question, string answer, string goTo )
    {
        if( !Flow.ContainsKey( order ) )
        {
            Flow.Add( order, new StageFlowNode( order, question ) );
        }

        Flow[order].AddStageFlowData( stage, answer, goTo );
    }

    /// <summary>
    /// Builds a new list from the dictionary values in enumeration order, not sorted by Order.
    /// </summary>
    public List<StageFlowNode> GetAsList()
    {
        return Flow.Values.ToList();
    }

    /// <summary>
    /// Probes orders 0 to 49 upward and returns the stage of the first option of the lowest order
    /// found. For example, keys 3 and 7 give node 3's first option. Nodes keyed below 0 or above 49
    /// are never found, and then null is returned.
    /// </summary>
    public TutorialStageDataItem GetFirstStage()
    {
        StageFlowNode flow = null;
        if( Flow.Values.Count > 0 )
        {
            for( int i = 0 ; i < 50 ; i++ )
            {
                Flow.TryGetValue( i, out flow );
                if( flow != null )
                {
                    // Indexing [0] holds for nodes built by AddFlowNode, which adds an option
                    // right after creating a node.
                    return flow.GetOptions()[0].Stage;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Scans every option of every node and returns the first stage with a matching StageID, or
    /// null. String == compares ordinally and case-sensitively.
    /// </summary>
    public TutorialStageDataItem GetStageByID( string id )
    {
        List<StageFlowNode> flow = GetAsList();
        for( int i = 0; i < flow.Count; i++ )
        {
            for( int m = 0; m < flow[i].GetOptions().Count; m++ )
            {
                if( id == flow[i].GetOptions()[m].Stage.StageID )
                {
                    return flow[i].GetOptions()[m].Stage;
                }
            }
        }
        return null;
    }
}

/// <summary>
/// One point in a stage flow: a question and the options that can answer it.
/// </summary>
public class StageFlowNode
{
    public StageFlowNode( int order, string question )
    {
        Order = order;
        Question = question;
        _options = new List<StageFlowDataItem>();
    }

    #region Public Members
    /// <summary>
    /// Used to sort the ebatch into the correct order for flow and index taxt
    /// </summary>
    public int Order
    {
        get;
        private set;
    }

    /// <summary>
    /// The Stage Reveal Question for the given Stage
    /// </summary>
    public string Question
    {
        get;
        private set;
    }

    /// <summary>
    /// Becomes true only when a second option is added and is never reset, so a node with a single
    /// option reports false.
    /// </summary>
    public bool HasOptions
    {
        get;
        private set;
    }
    #endregion

    #region Private Members
    private List<StageFlowDataItem> _options;
    #endregion

    #region Public Methods
    /// <summary>
    /// Creates and adds a new stage option data item to a given stage
    /// </summary>
    public void AddStageFlowData( TutorialStageDataItem stage, string answer, string goTo )
    {
        _options.Add( new StageFlowDataItem( stage, answer, goTo ) );

        if( _options.Count > 1 )
        {
            HasOptions = true;
        }
    }

    /// <summary>
    /// Returns The Stage options for this given flow node
    /// </summary>
    public List<StageFlowDataItem> GetOptions()
    {
        // Returns the live list, so a caller's changes alter this node's options directly.
        return _options;
    }

    /// <summary>
    /// Returns the option whose stage has the given ID, or the first option when none matches. With
    /// no options at all, _options[0] throws ArgumentOutOfRangeException.
    /// </summary>
    public StageFlowDataItem GetStage( string id )
    {
        for( int i = 0; i < _options.Count; i++ )
        {
            if( _options[i].Stage.StageID == id )
            {
                return _options[i];
            }
        }

        return _options[0];
    }

    /// <summary>
    /// Stage IDs in option order, which is the order the rows were added; duplicates are kept.
    /// </summary>
    public List<string> GetStageIDs()
    {
        List<string> IDs = new List<string>();
        for( int i = 0; i < _options.Count; i++ )
        {
            IDs.Add( _options[i].Stage.StageID );
        }
        return IDs;
    }
    #endregion
}

/// <summary>
/// An answer option: the stage it leads to, the answer label and the GoTo text, stored as given.
/// </summary>
public class StageFlowDataItem
{
    public StageFlowDataItem( TutorialStageDataItem stage, string answer, string goTo )
    {
        Stage = stage;
        Answer = answer;
        GoTo = goTo;
    }

    /// <summary>
    /// The Stage Data Ref for this option
    /// </summary>
    public TutorialStageDataItem Stage
    {
        get;
        private set;
    }

    /// <summary>
    /// The Awnser / Switch Label Text Data for this option
    /// </summary>
    public string Answer
    {
        get;
        private set;
    }

    /// <summary>
    /// The Go To ID Which step in the flow to direct to when this option is hit
    /// this can be used to loop to a ealier batch also.
    /// </summary>
    public string GoTo
    {
        get;
        private set;
    }
}

/// <summary>
/// Holds all stages by StageID and all stage flows by FlowID. Both dictionaries are built by
/// LoadData.
/// </summary>
public class TutorialStageData
{
    #region Public Memebers
    /// <summary>
    /// Filled before StageFlow, because flow rows look their stages up here.
    /// </summary>
    public Dictionary<string, TutorialStageDataItem> Stages;
    public Dictionary<string, StageFlow> StageFlow;
    #endregion

    #region Public Mwethods
    public TutorialStageData()
    {
    }

    /// <summary>
    /// Stages must be read before the flows, because _loadFlows links each flow row to an entry
    /// already in Stages. Columns: 0 StageID, 1 StageName, 2 StageDescription, 3 an audio ID
    /// resolved through AudioData.Current.
    /// </summary>
    public void LoadData( System.Data.IDbConnection dbConnection )
    {
        var dbCommand = dbConnection.CreateCommand();
        dbCommand.CommandText = "SELECT StageID, StageName, StageDescription, StageAudioID FROM Stages";
        var reader = dbCommand.ExecuteReader();
        Stages = new Dictionary<string, TutorialStageDataItem>();
        while( reader.Read() )
        {
            TutorialStageDataItem stage;
            stage = new TutorialStageDataItem( reader.GetString( 0 ), reader.GetString( 1 ), reader.GetString( 2 ), 
                AudioData.Current.GetAudio( reader.GetString( 3 ) ) );

            // A duplicate StageID throws ArgumentException from Dictionary.Add.
            Stages.Add( reader.GetString( 0 ), stage );
        }
        reader.Close();
        reader = null;
        dbCommand.Dispose();
        dbCommand = null;

        //Load Flows
        _loadFlows( dbConnection );
    }
    #endregion

    #region Private Methods
    private void _loadFlows( System.Data.IDbConnection dbConnection )
    {
        var dbCommand = dbConnection.CreateCommand();
        // Columns: 0 FlowID, 1 StageID, 2 Question, 3 Answer, 4 GoTo, 5 StageOrder read as an
        // integer.
        dbCommand.CommandText = "SELECT FlowID, StageID, Question, Answer, GoTo, StageOrder FROM StageFlow";
        var reader = dbCommand.ExecuteReader();
        StageFlow = new Dictionary<string, StageFlow>();

        while( reader.Read() )
        {
            // The flow entry is created before the StageID is checked. A flow whose rows all name
            // unknown stages therefore still exists, with no nodes.
            if( !StageFlow.ContainsKey( reader.GetString( 0 ) ) )
            {
                StageFlow.Add( reader.GetString( 0 ), new StageFlow() );
            }

            if( Stages.ContainsKey( reader.GetString( 1 ) ) )
            {
                StageFlow[reader.GetString( 0 )].AddFlowNode( reader.GetInt32( 5 ), Stages[reader.GetString( 1 )], reader.GetString( 2 ), reader.GetString( 3 ), reader.GetString( 4 ) );
            }
            else
            {
                // After logging, the row is skipped and the rest of the table keeps loading.
                Debug.LogError( "Data Error :: Invalid StageID - " + reader.GetString( 1 ) + " found in Table StageFlow." );
            }
        }
        reader.Close();
        reader = null;
        dbCommand.Dispose();
        dbCommand = null;
    }
    #endregion
}

/// <summary>
/// A stage's ID, name, description and audio item; its properties are set only by this constructor.
/// </summary>
public class TutorialStageDataItem
{
    public TutorialStageDataItem( string id, string name, string desc, AudioDataItem audio )
    {
        StageID = id;
        StageName = name;
        StageDescription = desc;
        StageAudio = audio;
    }

    #region Public Members
    /// <summary>
    /// The Stage ID Ref
    /// </summary>
    public string StageID
    {
        get;
        private set;
    }

    /// <summary>
    /// Returns the Internal Name of the stage
    /// </summary>
    public string StageName
    {
        get;
        private set;
    }

    /// <summary>
    /// The Stage Description
    /// </summary>
    public string StageDescription
    {
        get;
        private set;
    }

    /// <summary>
    /// The Stage Audio Data
    /// </summary>
    public AudioDataItem StageAudio
    {
        get;
        private set;
    }
    #endregion
}
#endregion

#region Step Data
/// <summary>
/// Orders the step groups of one stage by StepOrder, keyed by order number, and checks that the
/// orders run without gaps.
/// </summary>
public class StepFlow
{
	#region Public Members
	public string StageID;
	#endregion

	#region Private Members
	/// <summary>
	/// Highest order added so far. It starts at 1, so Validate checks at least order 1.
	/// </summary>
	private int _lastStep;
	private Dictionary<int, StepFlowNode> _flow;
	private int _flowStageRevealIndex;
	#endregion

	#region Public Methods
	public StepFlow( string stageId )
    {
		StageID = stageId;
		_lastStep = 1;
		_flow = new Dictionary<int, StepFlowNode>();
	}

	/// <summary>
	/// The duplicate is logged before Dictionary.Add, which then throws ArgumentException for the
	/// same key, so the log message explains the exception.
	/// </summary>
	public void AddStep( TutorialStepDataGroup step, int order, int colourIndex, string colourProperty )
	{
		if( _flow.ContainsKey( order ) )
		{
			Debug.LogError( "Matching StepOrder found for step : '" + step.StepID + "' In Tutorials Table" );
		}

		_flow.Add( order, new StepFlowNode( order, step, colourIndex, colourProperty ) );

		// Keeps the maximum order; for example, orders 1, 4, 2 leave _lastStep at 4.
		if( order > _lastStep )
		{
			_lastStep = order;
		}
	}

	/// <summary>
	/// Returns null for an order with no node, such as one past the last step.
	/// </summary>
	public StepFlowNode GetAtStepNumber( int stepNumber )
	{
		StepFlowNode node = null;
		_flow.TryGetValue( stepNumber, out node );

		return node;
	}

	/// <summary>
	/// Checks every order from 1 up to the highest added. Example: orders 1, 2, 4 report a gap at
	/// 3, and orders 0 and below are never checked. Each missing order logs and calls Debug.Break,
	/// which pauses the editor but does not stop this loop.
	/// </summary>
	public void Validate()
	{
		for( int i = 1; i <= _lastStep; i++ )
		{
			if( !_flow.ContainsKey( i ) )
			{
				Debug.LogError( "ERROR : Missing Steps for Stage : '" + StageID + "' In Tutorials Table" );
				Debug.Break();
			}
		}
	}
	#endregion
}

/// <summary>
/// Pairs a step order with its own copy of a step group, which carries the colour slot for that
/// position in the flow.
/// </summary>
public class StepFlowNode
{
	public int Order;
	public TutorialStepDataGroup Step;

	public StepFlowNode( int order, TutorialStepDataGroup stepGrp, int colourIndex, string colourProperty )
	{
		Order = order;
		// Each node holds its own copy of the step group, so two flows that share a step keep
		// their own colour data.
		Step = stepGrp.Copy();
        // Runs on the copy, so the shared group in TutorialStepData.Steps keeps its own colour
        // fields.
        Step.SetColourData( colourIndex, colourProperty );
	}
}

/// <summary>
/// Loads step groups, their individual steps and the feature groups those steps require, and
/// exposes the groups by StepID in Steps.
/// </summary>
public class TutorialStepData
{
	#region Public Memebers
	/// <summary>
	/// Shared source groups; StepFlowNode copies a group before setting colour data on it.
	/// </summary>
	public Dictionary<string, TutorialStepDataGroup> Steps;
	#endregion

	#region Protected Methods
	public TutorialStepData()
    {
	}

    /// <summary>
    /// Loads in all the required data and links all the individual pieces of step data into a complete step Data group
    /// </summary>
    public void LoadData( System.Data.IDbConnection dbConnection, FeatureData features )
    {
        //Load in all the Features
        _loadShapes( dbConnection, features );

        //Read in all Basic Step Data
        var dbCommand = dbConnection.CreateCommand();
        // Feature groups are loaded first, because each step resolves its FeatureGroupID through
        // _shapes. Columns: 0 StepID, 1 StepDescription, 2 ToolID, 3 ConsumableID, 4 MorphID, 5
        // AnimationID, 6 IsMask as text for bool.Parse, 7 an audio ID.
        dbCommand.CommandText = "SELECT StepID, StepDescription, ToolID, ConsumableID, MorphID, AnimationID, IsMask, StepAudio FROM Steps";
        var reader = dbCommand.ExecuteReader();
        Steps = new Dictionary<string, TutorialStepDataGroup>();
        while( reader.Read() )
        {
            TutorialStepDataGroup step;
            // Tools and consumables are looked up in the persistent DataManager singleton during
            // this call.
            step = new TutorialStepDataGroup( reader.GetString( 0 ), reader.GetString( 1 ), MonoSingletonPersistent<DataManager>.Instance.Tools.GetTool( reader.GetString( 2 ) ),
                MonoSingletonPersistent<DataManager>.Instance.Consumables.GetConsumable( reader.GetString( 3 ) ), reader.GetString( 4 ), reader.GetString( 5 ), reader.GetString( 6 ), 
                AudioData.Current.GetAudio( reader.GetString( 7 ) ) );

            //Load in the Step Data
            step = _loadSteps( step, dbConnection );

            // A group with no StepsData rows is still stored after the warning, and
            // MatchingFeatures on it returns null.
            if( step.Steps.Count == 0 )
            {
                Debug.LogWarning( "No Steps Found for ID " + step.StepID );
            }

            // A repeated StepID throws ArgumentException.
            Steps.Add( step.StepID, step );
        }
        reader.Close();
        reader = null;
        dbCommand.Dispose();
        dbCommand = null;
    }

    /// <summary>
    /// read in Individual steps and link them Up for a given step group
    /// </summary>
    private TutorialStepDataGroup _loadSteps( TutorialStepDataGroup dataGroup, System.Data.IDbConnection dbConnection )
    {
        var dbCommand = dbConnection.CreateCommand();
        // Parameterised by the group's StepID. Columns: 0 StepID, 1 AnimationData, 2
        // FeatureGroupID, 3 TipID, 4 RevealStageID. The query runs once per group, while the outer
        // Steps reader is still open.
        dbCommand.CommandText = "SELECT StepID, AnimationData, FeatureGroupID, TipID, RevealStageID FROM StepsData WHERE StepID = @StepID";
        var stepIDParam = dbCommand.CreateParameter();
        stepIDParam.ParameterName = "@StepID";
        stepIDParam.Value = dataGroup.StepID;
        dbCommand.Parameters.Add( stepIDParam );
        var reader = dbCommand.ExecuteReader();
        while( reader.Read() )
        {
            TutorialStepDataItem step;

            // A group-level animation, when set, overrides every row's AnimationData. Only groups
            // without one look up the animation for each row.
            step = new TutorialStepDataItem( reader.GetString( 0 ), dataGroup.Animation == null ? MonoSingletonPersistent<DataManager>.Instance.Animations.Animations.GetAnimation( reader.GetString( 1 ) ) : dataGroup.Animation, 
                _getFeatures( reader.GetString( 2 ) ), MonoSingletonPersistent<DataManager>.Instance.TutorialTips.GetTip( reader.GetString( 3 ) ), reader.GetString( 4 ) );

            dataGroup.Steps.Add( step );
        }
        reader.Close();
        reader = null;
        dbCommand.Dispose();
        dbCommand = null;

        // Returns the same object it received, with its Steps list now filled.
        return dataGroup;
    }

    /// <summary>
    /// Loads in all the Shape features for every Feature Group ID
    /// </summary>
    private void _loadShapes( System.Data.IDbConnection dbConnection, FeatureData features )
    {
        var dbCommand = dbConnection.CreateCommand();
        // Columns: 0 FeatureGroupID, then one feature ID each for face, brow, eye, nose and mouth,
        // each looked up in its own FeatureData group.
        dbCommand.CommandText = "SELECT FeatureGroupID, Face, Brow, Eye, Nose, Mouth FROM FeatureGroups";
        var reader = dbCommand.ExecuteReader();
        _shapes = new Dictionary<string, List<FeatureDataItem>>();
        while( reader.Read() )
        {
            // Assigns by indexer, so a repeated FeatureGroupID replaces the earlier list instead
            // of throwing.
            _shapes[reader.GetString( 0 )] = new List<FeatureDataItem>();
            // Lookups that return null are skipped, so a group lists only the features it names,
            // zero to five; a row naming only Eye and Mouth yields two.
            var foundFeature = _findFeature( reader.GetString( 1 ), features.FaceShapes );
            if( foundFeature != null )
            {
                _shapes[reader.GetString( 0 )].Add( foundFeature );
            }

            foundFeature = _findFeature( reader.GetString( 2 ), features.BrowShapes );
            if( foundFeature != null )
            {
                _shapes[reader.GetString( 0 )].Add( foundFeature );
            }

            foundFeature = _findFeature( reader.GetString( 3 ), features.EyeShapes );
            if( foundFeature != null )
            {
                _shapes[reader.GetString( 0 )].Add( foundFeature );
            }

            foundFeature = _findFeature( reader.GetString( 4 ), features.NoseShapes );
            if( foundFeature != null )
            {
                _shapes[reader.GetString( 0 )].Add( foundFeature );
            }

            foundFeature = _findFeature( reader.GetString( 5 ), features.MouthShapes );
            if( foundFeature != null )
            {
                _shapes[reader.GetString( 0 )].Add( foundFeature );
            }
        }
        reader.Close();
        reader = null;
        dbCommand.Dispose();
        dbCommand = null;
    }

    /// <summary>
    /// The text 'NULL' and empty or null IDs mean no feature group and give an empty array. Any
    /// other ID must be in _shapes, or the indexer throws KeyNotFoundException.
    /// </summary>
    private FeatureDataItem[] _getFeatures( string id )
    {
        if( string.IsNullOrEmpty( id ) || id == "NULL" )
        {
            return new FeatureDataItem[0];
        }

        // ToArray copies the list, so each step gets its own array.
        return _shapes[id].ToArray();
    }

    /// <summary>
    /// Returns null both for an empty ID and for an ID the group cannot find. Only the second logs
    /// an error and pauses the editor.
    /// </summary>
    private FeatureDataItem _findFeature( string id, FeatureGroup grp )
    {
        if( !string.IsNullOrEmpty( id ) )
        {
            FeatureDataItem feat = grp.FindFeature( id, false );
            if( feat == null )
            {
                Debug.LogError( "Invalid Feature ID : '" + id + "' \nUpdate ShapeGroup Table with correct ID" );
                Debug.Break();
            }
            return feat;
        }

        return null;
    }
    #endregion

    #region Private Members
    /// <summary>
    /// Built by _loadShapes and read by _getFeatures; it maps a FeatureGroupID to the features its
    /// row names.
    /// </summary>
    private Dictionary<string, List<FeatureDataItem>> _shapes;
    private Dictionary<string, StepFlow> _flows;
    #endregion
}

/// <summary>
/// A step group: its tool, consumable, morph, animation, mask flag and audio, the step items that
/// vary by facial features, and the colour slot set by the flow position that uses it.
/// </summary>
public class TutorialStepDataGroup
{
    #region Public members
    public MakeupToolDataItem Tool;
    public MakeupConsumableDataItem Consumable;

    /// <summary>
    /// Public, and shared by reference between a group and every Copy of it.
    /// </summary>
    public List<TutorialStepDataItem> Steps;

    /// <summary>
    /// Set for each flow position through SetColourData on a copy.
    /// </summary>
    public int ColourIndex;
    public MakeupColourGroup.ColourProperty ColourPropertyID;
    #endregion

    #region Constructor
    public TutorialStepDataGroup( string id, string desc,
		MakeupToolDataItem tool, MakeupConsumableDataItem cons, string morphID, string animation, string isMask, AudioDataItem audio )
    {
        StepID = id;
        StepDescription = desc;

        Tool = tool;
        Consumable = cons;
        MorphID = morphID;

        Steps = new List<TutorialStepDataItem>();

        // The literal text 'NULL' from the database is treated like an empty ID and leaves
        // Animation null, so each step item uses its own AnimationData.
        if( !string.IsNullOrEmpty( animation ) && animation != "NULL" )
        {
            Animation = MonoSingletonPersistent<DataManager>.Instance.Animations.Animations.GetAnimation( animation );
        }
        else
        {
            Animation = null;
        }
        // bool.Parse accepts 'True' or 'False' in any case and throws FormatException for anything
        // else, including 'NULL', which ends the load.
        IsMask = bool.Parse( isMask );

        Audio = audio;
    }
    #endregion

    #region Public Members
    /// <summary>
    /// The step ID Ref
    /// </summary>
    public string StepID
    {
        get;
        private set;
    }

    /// <summary>
    /// The Step Description
    /// </summary>
    public string StepDescription
    {
        get;
        private set;
    }

    /// <summary>
    /// The Steps Morph ID Ref
    /// </summary>
    public string MorphID
    {
        get;
        private set;
    }

    /// <summary>
    /// The Step Animation Ref
    /// </summary>
    public TutorialAnimationAsset Animation
    {
        get;
        private set;
    }

    /// <summary>
    /// Is the current step a mask layer
    /// </summary>
    public bool IsMask
    {
        get;
        private set;
    }

    /// <summary>
    /// Reference to Step Audio Data
    /// </summary>
    public AudioDataItem Audio
    {
        get;
        private set;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// A copy sharing this group's steps, tool and consumable, for a flow to set its own colour data on.
    /// </summary>
    public TutorialStepDataGroup Copy()
    {
        // ColourIndex and ColourPropertyID are value fields, so the copy's values can change
        // without affecting the source. Animation and Audio references are shared as well.
        return (TutorialStepDataGroup)MemberwiseClone();
    }

    /// <summary>
    /// Sets the current Colour Data Ref for updates to Tool Colours
    /// </summary>
    public void SetColourData( int colourIndex, string colourProperty )
    {
        ColourIndex = colourIndex;
        // ColourIndex is set before the parse, so it keeps its new value even when the property
        // text fails to match.
        try
        {
            ColourPropertyID = (MakeupColourGroup.ColourProperty)Enum.Parse( typeof( MakeupColourGroup.ColourProperty ), colourProperty );
        }
        catch( Exception e )
        {
            // On failure, ColourPropertyID keeps the value copied from the source group, which is
            // None for a group never assigned one. MakeupLookColours.GetColour answers None with
            // white.
            Debug.LogError( "Cannot Match ColourProperty : " + colourProperty );
            Debug.Log( e.Message );
        }
    }

    /// <summary>
    /// Returns the first step whose required features all appear in the given array; extra given
    /// features are ignored. Example: a step needing {A, B} matches the input [A, B, C], because
    /// the count reaches 2. A step with no required features matches any input, so its position in
    /// Steps decides whether later steps are reached. Returns null when none match or Steps is
    /// empty.
    /// </summary>
    public TutorialStepDataItem MatchingFeatures( FeatureDataItem[] features )
    {
        int stepFeaturesFound = 0;

        for( int i = 0; i < Steps.Count; i++ )
        {
            //Clear the Counter for a new Check
            stepFeaturesFound = 0;

            for( int k = 0; k < features.Length; k++ )
            {
                if( Steps[i].Features.ContainsKey( features[k].FeatureID ) )
                {
                    stepFeaturesFound++;
                }
            }

            // Compares against the step's own requirement count, not the length of the input.
            if( stepFeaturesFound == Steps[i].Features.Keys.Count )
            {
                //We Found a Match
                return Steps[i];
            }
        }

        return null;
    }
    #endregion
}

/// <summary>
/// One feature-specific variant of a step: its animation, tip, required features keyed by
/// FeatureID, and an optional stage reveal.
/// </summary>
public class TutorialStepDataItem
{
    public TutorialStepDataItem( string id, TutorialAnimationAsset anim, FeatureDataItem[] feat, TutorialTipDataItem tip, string stageRevealID )
    {
        StepID = id;
        Animation = anim;
        StepTips = tip;

        Features = new Dictionary<string, FeatureDataItem>();
        // Features is created first because _setFeatures adds to it.
        _setFeatures( feat );

        // Empty or 'NULL' leaves StageReveal null.
        if( !string.IsNullOrEmpty( stageRevealID ) && stageRevealID != "NULL" )
        {
            StageReveal = MonoSingletonPersistent<DataManager>.Instance.Animations.StageReveals.GetStageReveal( stageRevealID );
        }
    }

    #region Public Members
    /// <summary>
    /// The Step ID Ref
    /// </summary>
    public string StepID
    {
        get;
        private set;
    }

    /// <summary>
    /// The Step Animation Ref
    /// </summary>
    public TutorialAnimationAsset Animation
    {
        get;
        private set;
    }

    /// <summary>
    /// The Step Tip Data
    /// </summary>
    public TutorialTipDataItem StepTips
    {
        get;
        private set;
    }

    /// <summary>
    /// The the list of required features for a given step
    /// </summary>
    public Dictionary<string, FeatureDataItem> Features
    {
        get;
        private set;
    }

    /// <summary>
    /// The Face Data Change Ref at the end of the given step
    /// </summary>
    public StageData StageReveal
    {
        get;
        private set;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Each FeatureID may appear once; a repeat throws ArgumentException from Dictionary.Add. A
    /// null array throws as well; _getFeatures returns an empty array rather than null.
    /// </summary>
    public void _setFeatures( FeatureDataItem[] feat )
    {
        for( int i = 0; i < feat.Length; i++ )
        {
            Features.Add( feat[i].FeatureID, feat[i] );
        }
    }
    #endregion
}
#endregion

#region Stlye Data
/// <summary>
/// Top of the tutorial data: it loads looks, stages and steps, then builds the styles that link
/// them.
/// </summary>
public class StyleData
{
    #region Public Members
    /// <summary>
    /// Filled in table order by _loadStyles; GetStyle searches it linearly.
    /// </summary>
    public List<StyleDataItem> Styles;
    public TutorialLookData Looks;
    #endregion

    #region Private Members
    private TutorialStageData _stageData;
    private TutorialStepData _stepData;
    #endregion

    #region Public Methods
    public StyleData()
    {

    }

    /// <summary>
    /// Loads and Links all the required Styling data together from a given database connection
    /// </summary>
    public void LoadData( System.Data.IDbConnection dbConnection )
    {
        // The order of these calls is required: _loadStyles reads Looks, _stageData.StageFlow and
        // _stepData.Steps, so all three must be loaded first.
        Looks = new TutorialLookData();
        Looks.LoadData( dbConnection, MonoSingletonPersistent<DataManager>.Instance.Colours );

        _stageData = new TutorialStageData();
        _stageData.LoadData( dbConnection );

        _stepData = new TutorialStepData();
        _stepData.LoadData( dbConnection, MonoSingletonPersistent<DataManager>.Instance.Features );


        _loadStyles( dbConnection );
    }

    /// <summary>
    /// Returns the style element from the style ID
    /// </summary>
    public StyleDataItem GetStyle( string id )
    {
        // Linear search by StyleID that returns the first match, or null.
        for( int i = 0; i < Styles.Count; i++ )
        {
            if( Styles[i].StyleID == id )
            {
                return Styles[i];
            }
        }

        return null;
    }

    public TutorialStageDataItem GetStage( string id )
    {
        TutorialStageDataItem stageDataItem = null;
        // Gives null for an unknown ID, and throws if LoadData has not run, because _stageData is
        // then still null.
        _stageData.Stages.TryGetValue( id, out stageDataItem );
        return stageDataItem;
    }
    #endregion

    #region Private Methods
    private void _loadStyles( System.Data.IDbConnection dbConnection )
    {
        var dbCommand = dbConnection.CreateCommand();
        // Columns: 0 StyleID, 1 StyleName, 2 StyleDescription, 3 StageFlowID, 4 StepFlowID. Looks
        // are matched by StyleID, so a style without looks logs an error and gets an empty array.
        dbCommand.CommandText = "SELECT StyleID, StyleName, StyleDescription, StageFlowID, StepFlowID FROM Styles";
        var reader = dbCommand.ExecuteReader();
        Styles = new List<StyleDataItem>();
        while( reader.Read() )
        {
            // An unknown StageFlowID throws from the dictionary indexer.
            StyleDataItem style = new StyleDataItem( reader.GetString( 0 ), reader.GetString( 1 ), 
				reader.GetString( 2 ), Looks.GetLooksByStyle( reader.GetString( 0 ) ).ToArray(), 
                _stageData.StageFlow[reader.GetString( 3 )], _linkStepFlow( reader.GetString( 4 ), dbConnection ) );
            Styles.Add( style );
        }
        reader.Close();
        reader = null;
        dbCommand.Dispose();
        dbCommand = null;
    }

    /// <summary>
    /// Builds a new dictionary for one StepFlowID on each call, so two styles that share an ID get
    /// separate StepFlow objects. Columns: 0 StageID, 1 StepID, 2 StepOrder, 3 ColourIndex, 4
    /// ColourProperty.
    /// </summary>
    private Dictionary<string, StepFlow> _linkStepFlow( string stepFlowID, System.Data.IDbConnection dbConnection )
	{
		Dictionary<string, StepFlow> stepFlow = new Dictionary<string, StepFlow>();

		var dbCommand = dbConnection.CreateCommand();
		dbCommand.CommandText = "SELECT StageID, StepID, StepOrder, ColourIndex, ColourProperty FROM StepFlow WHERE StepFlowID = @StepFlowID";
		var stepFlowIDParam = dbCommand.CreateParameter();
		stepFlowIDParam.ParameterName = "@StepFlowID";
		stepFlowIDParam.Value = stepFlowID;
		dbCommand.Parameters.Add( stepFlowIDParam );
		var reader = dbCommand.ExecuteReader();

		// Records stages in the order first seen, which sets the order of validation.
		List<string> stageOrder = new List<string>();

		while( reader.Read() )
		{
			// The first row for a stage creates its StepFlow; later rows for that stage only add
			// steps.
			if( !stepFlow.ContainsKey( reader.GetString( 0 ) ) )
			{
				//Add the Missing Stage node
				stepFlow.Add( reader.GetString( 0 ), new StepFlow( reader.GetString( 0 ) ) );
				stageOrder.Add( reader.GetString( 0 ) );
			}

			// Each row's node copies the step group, so its colour index and property stay its own.
			stepFlow[reader.GetString( 0 )].AddStep( _stepData.Steps[reader.GetString( 1 )], reader.GetInt32( 2 ), reader.GetInt32( 3 ), reader.GetString( 4 ) );
		}

		// Validation waits until every row is read, because a gap can only be judged once the
		// highest order for the stage is known. For example, rows with orders 3, 1, 2 arriving in
		// that order are complete.
		for( int i = 0; i < stageOrder.Count; i++ )
		{
			stepFlow[stageOrder[i]].Validate();
		}

		reader.Close();
		reader = null;
		dbCommand.Dispose();
		dbCommand = null;

		return stepFlow;
	}
    #endregion
}
#endregion
