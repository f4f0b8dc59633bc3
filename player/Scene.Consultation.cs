// The player's part of the Unity scene for the consultation: the answer button prefab that the questions
// screen clones, the behaviour on Gracie's intro state that moves on to the queued screen, and the look
// book's row prefab that the start menu's Continue fills.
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

        // The intro state again, now also with its exit showing the next screen (the questions, queued by
        // AppStateNewUser). The questions trigger their own state at once, so Idle, and with it UIGracie's own
        // ShowNext callback, is not reached: the flow moves on once.
        var animator = Get<GracieAnimationController>().Gracie.GetComponent<Animator>();
        var voice = ScriptableObject.CreateInstance<Behaviour_GracieAudio>();
        voice.Clips = new[] { AudioClip.Create("Gracie_" + GracieAnimationController.INTRO_1, 2f) };
        animator.AddState(GracieAnimationController.INTRO_1, 3f, null, voice, ScriptableObject.CreateInstance<Behaviour_ShowNextUI>());

        // A look book row: one swatch per colour of a look (MakeupLookColours.GetColours gives six).
        var row = Get<UIManager>().LookBook.Scroller.LookBookPrefab;
        row.gameObject.SetActive(false);
        row.Colours = new Image[6];
        Placeholders.Fill(row, row.gameObject);
    }
}
