/*
 * Plays a sound and sets controllerScript.powerjump while start_wait is 2, without checking or
 * spending any charge.
 */
using UnityEngine;

[System.Serializable]
public class powerjump : MonoBehaviour
{
    public AudioClip sound;
    public virtual void OnClick()
    {
        if (roadmove.start_wait == 2)
        {
            NGUITools.PlaySound(sound);
            controllerScript.powerjump = true;
        }
    }
}
