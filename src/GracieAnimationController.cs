/*
 * Drives the character's animator and camera. SetState plays a named state and TriggerState fires
 * a trigger; each stores a callback that OnIdle runs once. RunAnimationLoop and DisableAnimations
 * switch the character and camera on or off together.
 */
using System;
using UnityEngine;

public class GracieAnimationController : MonoSingletonPersistent<GracieAnimationController>{
    public const string INTRO_1 = "Intro_Gracie";
    public const string INTRO_2 = "Consultation_1";
    public const string WELCOME_BACK = "Intro_WelcomeBack";
    public const string ON_QUESTIONS_COMPLETE = "Consultation_6";

    public GameObject Gracie;
    public Camera Cam;
    private Animator _animator;
    private Action _callback;
    void Awake()
    {
        _awake();
        _animator = Gracie.GetComponent<Animator>();
    }

    public void SetState(string state, Action callback)
    {
        _clean();
        _animator.Play(state);
        // Replaces any callback OnIdle hasn't run yet, so that earlier callback is dropped.
        _callback = callback;
    }

    public void TriggerState(string trigger, Action callback)
    {
        _clean();
        _animator.SetTrigger(trigger);
        _callback = callback;
    }

    public void RunAnimationLoop()
    {
        Gracie.SetActive(true);
        Cam.gameObject.SetActive(true);
    }

    public void DisableAnimations()
    {
        Gracie.SetActive(false);
        Cam.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called when the idle state is reached; the callback is cleared before it runs, so it fires
    /// once and may set the next one.
    /// </summary>
    public void OnIdle()
    {
        if(_callback != null)
        {
            Action callback = _callback;
            _callback = null;
            callback();
        }
    }

    /// <summary>
    /// Runs before each play or trigger: an inactive character is reactivated with its camera and
    /// reset to Idle first.
    /// </summary>
    void _clean()
    {
        if(!Gracie.activeInHierarchy)
        {
            Gracie.SetActive(true);
            Cam.gameObject.SetActive(true);
            _animator.Play("Idle");
        }
    }
}
