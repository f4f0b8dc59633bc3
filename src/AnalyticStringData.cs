/// <summary>
/// Final Analytic String Data
/// </summary>
public class AnalyticStringData
{
#region - Constants

    #region - Event IDs

    // Custom Event IDs

    // Tutorial Events
    public const string EVENT_ID_TUTORIAL_UPDATE = "Tutorial Update";
    /// <summary>
    /// The milestone event has its own name, separate from the tutorial update event above, so the
    /// two can be counted apart.
    /// </summary>
    public const string EVENT_ID_TUTORIAL_MILESTONE = "Tutorial Milestone";

    /// <summary>
    /// The text "Mannequin Created" is also the value of TUTORIAL_UPDATE_MANNEQUIN_COMPLETE further
    /// down. The two constants are independent, so editing one text leaves the other unchanged.
    /// </summary>
    public const string EVENT_ID_MANNEQUIN_CREATED = "Mannequin Created";
    public const string EVENT_ID_SKIN_TONE_SELECTED = "Skin Tone Selected";
    public const string EVENT_ID_STYLE_SELECTED = "Style Selected";
    /// <summary>
    /// The text "Look Selected" is also the value of TUTORIAL_UPDATE_LOOK_SELECTED. Here it serves
    /// as an event name, and there as a tutorial state value.
    /// </summary>
    public const string EVENT_ID_LOOK_SELECTED = "Look Selected";

    public const string EVENT_ID_AR_INSTRUCTIONS = "AR Instructions";

    // Purchase Events  
    public const string EVENT_ID_PURCHASE_STAGE = "Purchase Stage";
    public const string EVENT_ID_PURCHASE_FAILED = "Purchase Failed";
    public const string EVENT_ID_TRIAL_PROGRESS = "Trial Progress";

    // Button Pressed
    public const string EVENT_ID_BUTTON_PRESSED = "Button Pressed";
    /// <summary>
    /// The constant name says update but its text is "Makeup Tutorial Progress". Callers get the
    /// text, not the name, so any lookup of recorded events must use the text.
    /// </summary>
    public const string EVENT_ID_MAKEUP_TUTORIAL_UPDATE = "Makeup Tutorial Progress";

    #endregion

    #region - Event Parameter IDs
    // Event Parameter IDs

    public const string PARAM_UI_NAME = "UI Name";
    /// <summary>
    /// Parameter keys are plain strings compared by exact text, spaces and case included. Changing
    /// a key's text starts a new key rather than renaming the old one.
    /// </summary>
    public const string PARAM_BUTTON_ID = "Button ID";

    public const string PARAM_ID_SKIN_TONE = "Skin Tone Name";
    public const string PARAM_ID_STYLE_NAME = "Style Name";
    public const string PARAM_ID_STAGE_NAME = "Stage Name";
    public const string PARAM_ID_LOOK_NAME = "Look Name";

    /// <summary>
    /// Unlike the other parameter keys, which name their subject, this key's text is the bare word
    /// "State".
    /// </summary>
    public const string PARAM_ID_AR_POPUP_STATE = "State";

    public const string PARAM_ID_PURCHASE_PROGRESS = "Purchase Progress";
    public const string PARAM_ID_PURCHASE_NAME = "Purchase Name";
    public const string PARAM_ID_PURCHASE_FAILED = "Failure Reason";

    public const string PARAM_ID_TRIAL_STAGE = "Trial Stage";
    public const string PARAM_ID_TRIAL_INFO = "Trial Information";

    // Tutorial Analytics
    public const string PARAM_TUTORIAL_TIME = "Time Elapsed";
    /// <summary>
    /// The tutorial state key pairs with the TUTORIAL_UPDATE_ values just below, which are state
    /// texts rather than event names.
    /// </summary>
    public const string PARAM_TUTORIAL_UPDATE = "Tutorial State";
    public const string PARAM_MAKEUP_STEP_INFO = "Makeup Step";

    public const string TUTORIAL_UPDATE_LOOK_SELECTED = "Look Selected";
    public const string TUTORIAL_UPDATE_MANNEQUIN_COMPLETE = "Mannequin Created";

    #endregion

    #region - Screen Names

    //Screen Name Data:

    // Shared
    public const string SCREEN_NAME_INTODUCTION = "Intro Screen";
    /// <summary>
    /// Screen names are grouped by comment only. The groups have no effect on the values.
    /// </summary>
    public const string SCREEN_WELCOME_BACK = "Welcome Back";

    public const string SCREEN_MAIN_MENU = "Main Menu";

    // Tutorial Screens
    public const string SCREEN_NAME_QUESTIONS = "Questions Screen";

    /// <summary>
    /// Each screen constant holds display-style text with spaces, not a type name, so renaming a
    /// screen class does not change what is recorded.
    /// </summary>
    public const string SCREEN_HOW_TO_USE = "How to Use";
    public const string SCREEN_LOOK_BOOK = "Look Book";
    public const string SCREEN_MANNEQUIN = "Mannequin Builder";


    // Secondary Screens
    public const string SCRREN_PERSONAL_SETTINGS = "Personal Settings";
    public const string SCREEN_WISHLIST = "Wishlist";
    public const string SCREEN_TIPS_AND_TRICKS = "Tips & Ticks";
    public const string SCREEN_GLOSSARY = "Glossary";
    public const string SCREEN_ABOUT = "About";

    // Shopping Screen
    public const string SCREEN_PRODUCT_INFO = "Product Info";
    /// <summary>
    /// The shopping screen and the shopping focus screen have distinct texts, so each is counted
    /// separately.
    /// </summary>
    public const string SCREEN_SHOPPING = "Shopping";
    public const string SCREEN_SHOPPING_FOCUS = "Shopping Focus";

    // Application Screen
    public const string SCREEN_BROWSE_LOOKS = "Browse Looks";
    public const string SCREEN_STAGE_OVERVIEW = "Makeup Stage Overview";
    public const string SCREEN_REQUIRED_PRODUCTS = "Required Products";
    public const string SCREEN_MAKEUP_TUTORIAL = "Makeup Tutorial";

    #endregion

    #region - Button IDs

    // Button Pressed

    // Navigation Buttons
    public const string BUTTON_ID_NEXT = "Next";
    /// <summary>
    /// Navigation button IDs are short, generic words. The screen they are pressed on has to come
    /// from another parameter to tell them apart.
    /// </summary>
    public const string BUTTON_ID_PREVIOUS = "Previous";
    public const string BUTTON_ID_MAIN_MENU = "Menu";

    public const string BUTTON_ID_CONTINUE_LOOk = "Continue Look";
    public const string BUTTON_ID_NEW_LOOK = "New Look";

    public const string BUTTON_ID_CONTOUR_ME = "Contour Me";

    /// <summary>
    /// The constant name and its text both read "Trail" as they stand. The text is what callers
    /// receive.
    /// </summary>
    public const string BUTTON_ID_TRAIL_LOOK = "Trail Look";
    public const string BUTTON_ID_BUY_LOOK = "Buy Look";

    public const string BUTTON_ID_NEXT_FEATURE = "Next Feature";
    public const string BUTTON_ID_PREVIOUS_FEATURE = "Previous Feature";

    /// <summary>
    /// These two texts are distinct values for the two choices offered after building a mannequin.
    /// </summary>
    public const string BUTTON_REFINE_MANNEQUIN = "Refine Mannequin";
    public const string BUTTON_HAPPY_WITH_MANNEQUIN = "Happy with Mannequin";

    // Slider Analytics
    public const string SLIDER_EFFECT_VOLUME = "Effect Volume Changed";
    /// <summary>
    /// The slider entries sit among the button IDs but their texts end in "Changed", marking a
    /// value change rather than a press.
    /// </summary>
    public const string SLIDER_VOICE_VOLUME = "Voice Volume Changed";

    public const string BUTTON_ID_CLEAR_DATA = "Clear User Data";
    public const string BUTTON_ID_RESTORE_PURCHASES = "Restore Purchases";

    // Changes in Styles will be {StyleName} + {Event Name}

    public const string BUTTON_ID_TOGGLE_TIP = "View Tip";
    /// <summary>
    /// The tip and more-info texts are separate, so each action is recorded under its own ID.
    /// </summary>
    public const string BUTTON_ID_MORE_INFO = "More Information";

    public const string BUTTON_ID_CONTACT = "Contact";
    public const string BUTTON_ID_PRIVACY = "Privacy Policy";


    // Shopping Specific
    public const string BUTTON_ID_OCTER = "Shop for Products";
    /// <summary>
    /// "Product Information" differs from the screen text "Product Info", so pressing the button
    /// and viewing the screen are recorded under different values.
    /// </summary>
    public const string BUTTON_ID_PRODUCT_INFO = "Product Information";

    public const string BUTTON_ID_DISPLAY_WISHLIST = "Display Wishlist Items";
    public const string BUTTON_ID_DISPLAY_ALL = "Display All Items";
    public const string BUTTON_ID_PRICE_POINT = "Price Point";

    /// <summary>
    /// Its text carries the word Octer as it stands, unlike BUTTON_ID_OCTER, whose text is "Shop
    /// for Products".
    /// </summary>
    public const string BUTTON_ID_SHOW_OCTER_FOCUS = "Octer Product Information";
    public const string BUTTON_ID_PURCHASE_PRODUCT = "Purchase Product";
    public const string BUTTON_ID_SHOW_SHOPPING_DESC = "Show Product Description";


    public const string BUTTON_ID_SKIP_STAGE = "Skip Stage";
    public const string BUTTON_ID_SHOW_STAGE = "Show Stage";

    /// <summary>
    /// The add and remove texts are separate values, so a wishlist toggle records which way it
    /// went.
    /// </summary>
    public const string BUTTON_ID_ADD_TO_WISHLIST = "Add to Wishist";
    public const string BUTTON_ID_REMOVE_FROM_WISHLIST = "Remove from Wishlist";

    public const string BUTTON_ID_PLAY_MAKEUP_ANIMATION = "Play Makeup Animation";
    public const string BUTTON_ID_HIDE_MIRROR = "Hide Mirror";
    public const string BUTTON_ID_SHOW_MIRROR = "Show Mirror";

    /// <summary>
    /// The button text "Tips &amp; Tricks" is its own string and shares no value with
    /// SCREEN_TIPS_AND_TRICKS.
    /// </summary>
    public const string BUTTON_ID_TIPS_AND_TRICKS = "Tips & Tricks";
    public const string BUTTON_ID_TOGGLE_MAKEUP = "Toggle Makeup Mask";
    #endregion
    #endregion
}
