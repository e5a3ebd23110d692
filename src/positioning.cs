/*
 * Moves this object vertically with level progress. It starts at pixel y 177 and rises toward 302
 * as roadmove.totalPatchesCover approaches LevelDetails.patchesToCover. It snaps back to 177 on
 * reset and when the level is complete. ScreenToWorldX and ScreenToWorldY repeat playScript's
 * pixel-to-world conversion.
 */
using UnityEngine;

[System.Serializable]
public class positioning : MonoBehaviour
{
    public virtual void Start()
    {
        var s = transform.position;
        transform.position = s with { y = ScreenToWorldY(177) };
    }

    public virtual void Update()
    {
        if (controllerScript.reset == true)
        {
            var s = transform.position;
            transform.position = s with { y = ScreenToWorldY(177) };
            controllerScript.resetcount = controllerScript.resetcount + 1;
        }
        if (!(roadmove.totalPatchesCover / (LevelDetails.patchesToCover * 1f) >= 1))
        {
            // At half the patches, the pixel is 177 + 62.5, truncated to 239, which maps to a
            // world y of about zero.
            var s = transform.position;
            transform.position = s with
            {
                y = ScreenToWorldY((int)(177 + 125 * (roadmove.totalPatchesCover / (LevelDetails.patchesToCover * 1f))))
            };
        }
        else
        {
            var s = transform.position;
            transform.position = s with { y = ScreenToWorldY(177) };
        }
    }

    public virtual float ScreenToWorldX(int x)
    {
        float h = (x - 400f) / 400 * 1.6f;
        return h - 0.002083333f;
    }

    public virtual float ScreenToWorldY(int y)
    {
        float h = (y - 240f) / 240;
        return h + 0.002083333f;
    }
}
