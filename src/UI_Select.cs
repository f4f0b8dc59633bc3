/*
 * Drives an Animator with two triggers: "OntoOff" fires when ON is true and then clears it, and
 * "OfftoOn" fires when ON is false and then sets it. Start flips the Inspector value once, so an
 * object that starts with ON true ends Start with it false. TurnOn acts only when ON is true and
 * TurnOff only when it is false; otherwise both do nothing.
 */
using System.Collections;using System.Collections.Generic;using UnityEngine;using UnityEngine.UI;

public class UI_Select : MonoBehaviour
{
    private Animator animController;

    public Image Selector;
    public bool ON = true;
    
    void Start()
    {
        animController = GetComponent<Animator>();

        if (ON)
        {
            animController.SetTrigger("OntoOff");
            ON = false;
        }
        else if (!ON)
        {
            animController.SetTrigger("OfftoOn");
            ON = true;
        }
    }

    public void Switch()
    {
        if (ON)
        {
            animController.SetTrigger("OntoOff");
            ON = false;
        }
        else if (!ON)
        {
            animController.SetTrigger("OfftoOn");
            ON = true;
        }
    }

    public void TurnOn()
    {
        if (ON)
        {
            animController.SetTrigger("OntoOff");
            ON = false;
        }
        else
        {
            return;
        }
    }

    public void TurnOff()
    {
        if (!ON)
        {
            animController.SetTrigger("OfftoOn");
            ON = true;
        }
        else
        {
            return;
        }
    }
}
