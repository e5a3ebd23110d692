/*
 * Rotates a speedometer needle about z from roadmove.currentSpeed each frame, starting at 120
 * degrees. Above speed 312 it pins near -130; otherwise the angle falls 0.8 degrees per unit of
 * speed from 120. On every twelfth frame during play, the angle shifts by 6 minus a random
 * 0.1–11.9 degrees, so the needle shakes.
 */
using UnityEngine;

[System.Serializable]
public class speedNeedle : MonoBehaviour
{
    public int tmp = 0;
    public virtual void Start()
    {
        var rotation = transform.rotation;
        var angles = rotation.eulerAngles;
        rotation.eulerAngles = angles with { z = 120 };
        transform.rotation = rotation;
    }

    public virtual void Update()
    {
        // Int Range excludes the upper bound, so shake is 1..119, up to 11.9 degrees.
        var shake = UnityEngine.Random.Range(1, 120);
        // tmp counts frames, so the shake shows on one frame in twelve, and only in state 2.
        tmp++;
        // At speed 312 the formula gives -0.8 × 312 + 120 = -129.6, which is close to the pinned
        // -130, so the two branches meet smoothly.
        if (!(roadmove.currentSpeed <= 312f))
        {
            if (tmp % 12 == 0 && roadmove.start_wait == 2)
            {
                var rotation = transform.rotation;
                var angles = rotation.eulerAngles;
                rotation.eulerAngles = angles with { z = -124 - shake / 10f };
                transform.rotation = rotation;
            }
            else
            {
                var rotation = transform.rotation;
                var angles = rotation.eulerAngles;
                rotation.eulerAngles = angles with { z = -130 };
                transform.rotation = rotation;
            }
        }
        else
        {
            if (tmp % 12 == 0 && roadmove.start_wait == 2)
            {
                var rotation = transform.rotation;
                var angles = rotation.eulerAngles;
                rotation.eulerAngles = angles with
                {
                    z = -0.8f * roadmove.currentSpeed + 120 + 6 - shake / 10f
                };
                transform.rotation = rotation;
            }
            else
            {
                var rotation = transform.rotation;
                var angles = rotation.eulerAngles;
                // For example, speed 100 gives -80 + 120 = 40 degrees.
                rotation.eulerAngles = angles with { z = -0.8f * roadmove.currentSpeed + 120 };
                transform.rotation = rotation;
            }
        }
    }
}
