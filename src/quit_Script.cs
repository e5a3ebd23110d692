/*
 * Click handler that sets controllerScript.quit to true and plays a sound.
 */
using UnityEngine;

[System.Serializable]
public class quit_Script : MonoBehaviour
{
    public AudioClip sound;
    public virtual void OnClick()
    {
        controllerScript.quit = true;
        NGUITools.PlaySound(sound);
    }
}
