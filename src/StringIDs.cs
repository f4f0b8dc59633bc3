/*
 * Shared string identifiers grouped by prefix: face, nose, feature, style, stage, step, audio and
 * product. Because they are const, they can serve as switch case labels, as
 * IAPManager.GetProductID does with the style IDs. Their values must therefore stay distinct
 * within any such switch. Code that compares strings should use these constants rather than
 * rebuild the text, since several values do not follow their names.
 */
using UnityEngine;

public class StringIDs
{
    public const string ID_FACE_DIAMOND = "ID_Face_Diamond";
    public const string ID_FACE_HEART = "ID_Face_Heart";
    /// <summary>
    /// The value ends in Long, not Oblong, so match on the constant rather than on a string derived
    /// from its name.
    /// </summary>
    public const string ID_FACE_OBLONG = "ID_Face_Long";
    public const string ID_FACE_OVAL = "ID_Face_Oval";
    public const string ID_FACE_ROUND = "ID_Face_Round";
    public const string ID_FACE_SQUARE = "ID_Face_Square";

    public const string ID_NOSE_HAWK = "ID_Nose_Hawk";
    public const string ID_NOSE_LARGE = "ID_Nose_Large";
    public const string ID_NOSE_LONG = "ID_Nose_Long";
    public const string ID_NOSE_SNUB = "ID_Nose_Snub";
    public const string ID_NOSE_THIN = "ID_Nose_Thin";
    public const string ID_NOSE_WIDE = "ID_Nose_Wide";

    /// <summary>
    /// Unlike the other groups, these values carry no ID_ prefix.
    /// </summary>
    public const string ID_FEATURE_AGE = "Age";
    public const string ID_FEATURE_WEIGHT = "Weight";
    public const string ID_FEATURE_FACE = "Faces";


    /// <summary>
    /// GetProductID maps these three styles to store products. A new style without a case there
    /// maps to an empty string.
    /// </summary>
    public const string ID_STYLE_NATURAL = "ID_Style_Natural";
    public const string ID_STYLE_EVENING = "ID_Style_Evening";
    public const string ID_STYLE_BRIDAL = "ID_Style_Bridal";
    

    public const string ID_STAGE_BRONZER = "ID_Stage_Bronzer";
    public const string ID_STAGE_CONTOURING = "ID_Stage_Contouring";
    public const string ID_STAGE_CONTOURING_BLEND = "ID_Stage_Contouring_Blend";
    /// <summary>
    /// The value spells Blusher even though the constant name does not.
    /// </summary>
    public const string ID_STAGE_BUSHER = "ID_Stage_Blusher";
    public const string ID_STAGE_EYEBROW_FILLING = "ID_Stage_EyebrowFilling";
    public const string ID_STAGE_EYE_LASH_CURLER = "ID_Stage_EyeLashCurler";
    public const string ID_STAGE_FALSE_LASHES = "ID_Stage_FalseLashes";
    public const string ID_STAGE_EYESHADOW = "ID_Stage_Eyeshadow";
    public const string ID_STAGE_LIPSTICK = "ID_Stage_Lipstick";

    public const string ID_STEP_CONTOURING_1 = "ID_Step_Contouring_1";
    public const string ID_STEP_CONTOURING_2 = "ID_Step_Contouring_2";
    public const string ID_STEP_BLUSHER_2 = "ID_Step_Blusher_2";

	/// <summary>
	/// The audio IDs pair with the how-to-use, mannequin and tutorial prompts named in their
	/// values.
	/// </summary>
	public const string ID_AUDIO_HOW_TO_USE_AR = "ID_Audio_HowToUse_AR";
	public const string ID_AUDIO_HOW_TO_USE_MANNEQUIN = "ID_Audio_HowToUse_Mannequin";
	public const string ID_AUDIO_HOW_TO_USE_REQUIRED_ITEMS = "ID_Audio_HowToUse_RequiredItems";
	public const string ID_AUDIO_HOW_TO_USE_TUTORIALS = "ID_Audio_HowToUse_Tutorials";
	public const string ID_AUDIO_HOW_TO_USE_CONTOURING = "ID_Audio_HowToUse_Contouring";

	public const string ID_AUDIO_PRESENT_MANNEQUIN = "ID_Audio_PresentMannequin";

	public const string ID_AUDIO_TIP_ICON_INFO = "ID_Audio_TutorialTips";
	public const string ID_AUDIO_LOOK_COMPLETE = "ID_Audio_TutorialComplete";

	/// <summary>
	/// Not among the product IDs that IAPManager registers with the store.
	/// </summary>
	public const string ID_PRODUCT_CONSUMABLE_BRONZER = "ID_Consumable_LooseBronzerPowder";
}
