/*
 * Click handler that sets controllerScript.scores to true and plays a sound.
 */
using UnityEngine;

[System.Serializable]
public class scores_Script : MonoBehaviour
{
    public AudioClip sound;
    public virtual void OnClick()
    {
        controllerScript.scores = true;
        NGUITools.PlaySound(sound);
    }
}
