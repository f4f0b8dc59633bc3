/*
 * Once started, reports the tutorial time to analytics every five seconds with the current UI
 * name, until Unity stops the coroutine.
 */
using System.Collections;
using UnityEngine;

public class TutorialTicker : MonoBehaviour
{
    private int _time;
    
    private void Start()
    {
        StartCoroutine(_tick());
    }

    private IEnumerator _tick()
    {
        _time = 0;
        
        while (true)
        {
            yield return new WaitForSeconds(5.0f);
            // Counts seconds: after the third wait, 15 is sent.
            _time += 5;
            
            FacebookAnalytics.TutorialTick(MonoSingletonPersistent<UIManager>.Instance.GetCurrentUI(), _time);
        }
    }
}
