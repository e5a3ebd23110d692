/*
 * Click handler that sets controllerScript.play to true and plays a sound.
 */
using UnityEngine;

[System.Serializable]
public class playButtonScript : MonoBehaviour
{
    public AudioClip sound;
    public virtual void OnClick()
    {
        controllerScript.play = true;
        NGUITools.PlaySound(sound);
    }
}
