/*
 * Shakes a camera rig sideways while the road is running. Other scripts start a shake by setting
 * the static doShake flag. Each frame the target moves 0.3 units along x and reverses whenever it
 * passes the current range from its start position. Each reversal shrinks the shared range until
 * the shake stops itself.
 */
using System;

using UnityEngine;

[Serializable]
public class cameraShake : MonoBehaviour
{
    public Transform objectToShake;

    public Vector2 originalPossition;

    public bool addInProgress;

    [NonSerialized]
    public static float range;

    [NonSerialized]
    public static bool doShake;

    public Camera cam;

    public cameraShake()
    {
        this.addInProgress = true;
    }

    /// <summary>
    /// Start overwrites this value with 1.2 before any shake can run.
    /// </summary>
    static cameraShake()
    {
        cameraShake.range = 500;
    }

    public virtual void Awake()
    {
        LevelDetails.SetNewSceneInitializing();
    }

    public virtual void Start()
    {
        this.cam.aspect = 1.6666666f;
        cameraShake.range = 1.2f;
        this.originalPossition = this.objectToShake.position;
    }

    public virtual void Update()
    {
        if (roadmove.start_wait == 2 && cameraShake.doShake)
            this.Shake();
    }
    
    public virtual void MoveBackk()
    {
        LeanTween.moveLocal(
            this.gameObject,
            new Vector3(-0.3906803f, 74.21014f, -150.7445f),
            3.2f);
    }

    /// <summary>
    /// Example with range 1.2: the offsets go 0.3, 0.6, 0.9, 1.2, then 1.5 exceeds the range. The
    /// direction flips and the range becomes 1.1, so roughly a dozen reversals bring it below zero.
    /// </summary>
    public virtual void Shake()
    {
        if (this.addInProgress)
        {
            Vector3 position = this.objectToShake.position;
            position.x = this.objectToShake.position.x + 0.3f;
            this.objectToShake.position = position;
            if (!(this.objectToShake.position.x - this.originalPossition.x <=
                  cameraShake.range))
            {
                this.addInProgress = false;
                cameraShake.range -= 0.1f;
            }
        }
        else
        {
            Vector3 position = this.objectToShake.position;
            position.x = this.objectToShake.position.x - 0.3f;
            this.objectToShake.position = position;
            if (!(this.originalPossition.x - this.objectToShake.position.x <=
                  cameraShake.range))
            {
                this.addInProgress = true;
                cameraShake.range -= 0.1f;
            }
        }
        if (!(cameraShake.range >= 0))
            cameraShake.doShake = false;
    }
}
