/*
 * Button handler that turns on the controllerScript tutorials flag and plays its assigned sound.
 */
using System;

using UnityEngine;

[Serializable]
public class tutorials_Script : MonoBehaviour
{
    public AudioClip sound;

    public virtual void OnClick()
    {
        controllerScript.tutorials = true;
        NGUITools.PlaySound(this.sound);
    }
}
