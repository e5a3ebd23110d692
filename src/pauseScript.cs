/*
 * Click handler that plays a sound and sets controllerScript.pause to true.
 */
using UnityEngine;

[System.Serializable]
public class pauseScript : MonoBehaviour
{
    public AudioClip sound;
    public virtual void OnClick()
    {
        NGUITools.PlaySound(sound);
        controllerScript.pause = true;
    }
}
