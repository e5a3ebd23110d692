/*
 * Converts pixel coordinates about a centre of (400, 240) into world units: x spans ±1.6 over 400
 * pixels, and y spans ±1 over 240.
 */
using UnityEngine;

[System.Serializable]
public class playScript : MonoBehaviour
{
    public UIWidget thisWidget;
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
