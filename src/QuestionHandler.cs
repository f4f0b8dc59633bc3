/*
 * Shows one question with a button per answer. SetQuestion stores the answers and callback, clears
 * the old buttons, then creates a new button for each answer. Each button reports its index to
 * OnButtonClicked, which turns the index back into the answer item for the caller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuestionHandler : MonoBehaviour
{
    public Text Question;
    public GameObject AnswerPrefab;

    public GameObject AnswerContainer;
    
    private Action<AnswerDataItem> _callback;

    private AnswerDataItem[] _answerData;
    private AnswerButton[] _answerButtons;

    public void SetQuestion(string question, AnswerDataItem[] answers, Action<AnswerDataItem> callback)
    {
        Question.text = question;
        _answerData = answers;
        _callback = callback;

        _clean();
        _createAnswers();
    }

    public void OnButtonClicked(int index)
    {
        _callback(_answerData[index]);
    }

    private void _createAnswers()
    {
        _answerButtons = new AnswerButton[_answerData.Length];

        for(int i = 0; i < _answerButtons.Length; i++)
        {
           
            
            // New users get no contour button. Its slot stays null, so every other button's index
            // still matches its position in _answerData.
            if(UserData.Current.Data.IsNewUser && _answerData[i].AnswerID == "ID_Contour")
            {
                _answerButtons[i] = null;
            }
            else
            {
                var go = GameObject.Instantiate(AnswerPrefab);
                go.transform.SetParent(AnswerContainer.transform);
                go.transform.localScale = new Vector3(1,1,1);
                
                go.SetActive(true);
                _answerButtons[i] = go.GetComponent<AnswerButton>();
                _answerButtons[i].SetAnswer(OnButtonClicked, i, _answerData[i].Answer);
            }
        }
    }

    private void _clean()
    {
        foreach( Transform child in AnswerContainer.transform)
        {
            // Inactive children are left alone, so an inactive object kept in the container
            // survives each rebuild. Destroy is deferred, so old buttons stay in the hierarchy
            // until the frame ends.
            if(child.gameObject.activeInHierarchy)
            {
                Destroy(child.gameObject);
            }
        }
    }
}
