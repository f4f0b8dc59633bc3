// The player's part of the Unity scene for the consultation: the answer button prefab that the questions
// screen clones, and the look book's row prefab that the start menu's Continue fills.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static void _setUpConsultation()
    {
        // The prefab (an asset, not a live object): an answer button with its label.
        var prefab = Get<UIManager>().Questions.QHandler.AnswerPrefab;
        prefab.SetActive(false);
        Placeholders.Fill(prefab.AddComponent<AnswerButton>(), prefab);

        // A look book row: one swatch per colour of a look (MakeupLookColours.GetColours gives six).
        var row = Get<UIManager>().LookBook.Scroller.LookBookPrefab;
        row.gameObject.SetActive(false);
        row.Colours = new Image[6];
        Placeholders.Fill(row, row.gameObject);
    }
}
