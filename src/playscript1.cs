/*
 * Click handler that acts only while health is above zero. It then spends one gas point, calls
 * LevelDetails.refillAndCheckGase, sets controllerScript.play and plays a sound.
 */
using UnityEngine;

[System.Serializable]
public class playscript1 : MonoBehaviour
{
    public AudioClip sound;
    public virtual void OnClick()
    {
        if (!(LevelDetails.Health <= 0))
        {
            controllerScript.totalGasPoints = controllerScript.totalGasPoints - 1;
            LevelDetails.refillAndCheckGase();
            controllerScript.play = true;
            NGUITools.PlaySound(sound);
        }
    }
}
