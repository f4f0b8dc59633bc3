/*
 * Editor-created question asset: prompt text, an animation ID and its selectable answers.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Data/Question", order = 5)]
public class QuestionAsset : ScriptableObject
{
    public string Question;
    public string AnimationID;
    public AnswerDataItem[] Answers;
}
