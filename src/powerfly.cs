/*
 * Click handler that acts while roadmove.start_wait is 2 and a fly charge remains. It spends one
 * charge, plays a sound, sets controllerScript.powerfly and shows FLYEffect.
 */
using UnityEngine;

[System.Serializable]
public class powerfly : MonoBehaviour
{
    public GameObject FLYEffect;
    public AudioClip sound;
    public virtual void OnClick()
    {
        if (roadmove.start_wait == 2 && PlayerRepository.FLY_POWER_COUNT > 0)
        {
            PlayerRepository.FLY_POWER_COUNT--;
            NGUITools.PlaySound(sound);
            controllerScript.powerfly = true;
            FLYEffect.SetActive(true);
        }
    }
}
