using UnityEngine;

[System.Serializable]
public class speedNeedle : MonoBehaviour
{
    public int tmp = 0;
    public virtual void Start()
    {
        var q3 = transform.rotation;
        var e = q3.eulerAngles;
        q3.eulerAngles = e with { z = 120 };
        transform.rotation = q3;
    }

    public virtual void Update()
    {
        // Int Range excludes the upper bound, so rd is 1..119, up to 11.9 degrees of shake.
        var rd = UnityEngine.Random.Range(1, 120);
        tmp++;
        // Above 312 the needle is pinned; the linear formula would give -129.6 at 312, close to
        // -130.
        if (!(roadmove.currentSpeed <= 312f))
        {
            // Every 12th frame during play the pinned needle jitters between -124.1 and -135.9.
            if (tmp % 12 == 0 && roadmove.start_wait == 2)
            {
                var e = transform.rotation;
                var r = e.eulerAngles;
                e.eulerAngles = r with { z = -124 - rd / 10f };
                transform.rotation = e;
            }
            else
            {
                var e = transform.rotation;
                var r = e.eulerAngles;
                e.eulerAngles = r with { z = -130 };
                transform.rotation = e;
            }
        }
        else
        {
            if (tmp % 12 == 0 && roadmove.start_wait == 2)
            {
                var e = transform.rotation;
                var r = e.eulerAngles;
                e.eulerAngles = r with
                {
                    z = -0.8f * roadmove.currentSpeed + 120 + 6 - rd / 10f
                };
                transform.rotation = e;
            }
            else
            {
                var e = transform.rotation;
                var r = e.eulerAngles;
                e.eulerAngles = r with { z = -0.8f * roadmove.currentSpeed + 120 };
                transform.rotation = e;
            }
        }
    }
}
