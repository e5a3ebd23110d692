// Stand-in for LeanTween: only moveLocal, which src/ calls, driven by the engine's frames.
using UnityEngine;

public static class LeanTween
{
    public static void moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var move = gameObject.AddComponent<LeanTweenMove>();
        move.from = gameObject.transform.localPosition;
        move.to = to;
        move.time = time;
    }
}

/// <summary>Moves its object's localPosition from one point to another over time seconds.</summary>
public class LeanTweenMove : MonoBehaviour
{
    public Vector3 from, to;
    public float time, elapsed;

    public void Update()
    {
        elapsed += Time.deltaTime;
        var f = elapsed >= time ? 1f : elapsed / time;
        transform.localPosition = from + (to - from) * f;
        if (f >= 1)
            enabled = false;
    }
}
