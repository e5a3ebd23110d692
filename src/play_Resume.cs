/*
 * Click handler that clears controllerScript.pause to resume play.
 */
using UnityEngine;

[System.Serializable]
public class play_Resume : MonoBehaviour
{
    public virtual void OnClick()
    {
        controllerScript.pause = false;
    }
}
