/*
 * A UI click handler. While roadmove.start_wait is 2 and a shield charge remains, it spends one
 * charge, plays a sound, sets controllerScript.powerdestroy and shows DestroyEffect.
 */
using UnityEngine;

[System.Serializable]
public class destroypower : MonoBehaviour
{
    public GameObject DestroyEffect;
    public AudioClip sound;
    public virtual void OnClick()
    {
        if (roadmove.start_wait == 2 && PlayerRepository.SHIELD_POWER_COUNT > 0)
        {
            PlayerRepository.SHIELD_POWER_COUNT--;
            NGUITools.PlaySound(sound);
            controllerScript.powerdestroy = true;
            DestroyEffect.SetActive(true);
        }
    }
}
