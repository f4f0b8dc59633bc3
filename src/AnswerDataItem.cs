/*
 * Serializable answer entry; QuestionDataItem matches its AnswerID and applies its Value.
 */
using UnityEngine;

[System.Serializable]
public class AnswerDataItem
{
    public string AnswerID;
    public string Answer; // answer text
    public string Value;
}
