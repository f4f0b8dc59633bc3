/*
 * Holds question assets assigned in the editor.
 */
using UnityEngine;

[System.Serializable]
public class QuestionData
{

    public QuestionAsset Age;
    public QuestionAsset SkinTone;
    public QuestionAsset MakeoverStyle;

    public QuestionAsset MakeoverStyleNewUser;

    public QuestionAsset[] GetQuestions()
    {
        // The returned order is age, skin tone, then the new-user style question; MakeoverStyle is
        // not included.
        return new QuestionAsset[] { Age, SkinTone, MakeoverStyleNewUser };
    }
}
