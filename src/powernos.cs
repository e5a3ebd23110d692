/*
 * Click handler that spends a NOS charge while start_wait is 2. It sets controllerScript.powernos
 * and fullMeter and shows NOSEffect.
 */
using UnityEngine;

[System.Serializable]
public class powernos : MonoBehaviour
{
    public GameObject NOSEffect;
    public AudioClip sound;
    public virtual void OnClick()
    {
        if (roadmove.start_wait == 2 && PlayerRepository.NOS_POWER_COUNT > 0)
        {
            PlayerRepository.NOS_POWER_COUNT--;
            NGUITools.PlaySound(sound);
            controllerScript.powernos = true;
            NOSEffect.SetActive(true);
            // The sound-state change runs only when the meter first becomes full, not on later
            // uses while it is already full.
            if (!controllerScript.fullMeter)
            {
                controllerScript.stateChnageSoundChange(0, 100);
            }
            controllerScript.fullMeter = true;
        }
    }
}
