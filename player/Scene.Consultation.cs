// The player's part of the Unity scene for the consultation: the answer button prefab that the questions
// screen clones.
using UnityEngine;

public static partial class Scene
{
    static void _setUpConsultation()
    {
        // The prefab (an asset, not a live object): an answer button with its label.
        var prefab = Get<UIManager>().Questions.QHandler.AnswerPrefab;
        prefab.SetActive(false);
        Placeholders.Fill(prefab.AddComponent<AnswerButton>(), prefab);
    }
}
