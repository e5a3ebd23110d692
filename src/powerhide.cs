/*
 * Click handler that acts while roadmove.start_wait is 2 and an invisibility charge remains. It
 * spends one charge, plays a sound, sets controllerScript.powerhide and shows InvisibleEffect.
 */
using UnityEngine;

[System.Serializable]
public class powerhide : MonoBehaviour
{
    public GameObject InvisibleEffect;
    public AudioClip sound;
    public virtual void OnClick()
    {
        if (roadmove.start_wait == 2 && PlayerRepository.INVISIBLE_POWER_COUNT > 0)
        {
            PlayerRepository.INVISIBLE_POWER_COUNT--;
            NGUITools.PlaySound(sound);
            controllerScript.powerhide = true;
            InvisibleEffect.SetActive(true);
        }
    }
}
