/*
 * Widens this object's x scale from 0.3 to 1.0 as controllerScript.loaddinggCount goes from 0 to
 * 28; a count of 14 gives 0.65.
 */
using UnityEngine;

[System.Serializable]
public class loaddingFiller : MonoBehaviour
{
    public virtual void Start()
    {
        var s = transform.localScale;
        transform.localScale = s with { x = 0.3f };
    }

    public virtual void Update()
    {
        var s = transform.localScale;
        transform.localScale = s with
        {
            x = 0.3f + controllerScript.loaddinggCount * 0.7f / 28f
        };
    }
}
