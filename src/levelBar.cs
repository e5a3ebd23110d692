/*
 * Drives a vertical progress bar from the ratio of roadmove.totalPatchesCover to
 * LevelDetails.patchesToCover each frame. While the level is unfinished, it grows the bar, flags
 * the finishing lines near the end and maps progress to controllerScript.totalGasPoints. Once the
 * ratio reaches 1, it zeroes the counter and the bar and advances the level. It then enters wait
 * state 10 with time almost frozen, loads the next level details and refreshes the LevelCount
 * label.
 */
using UnityEngine;

[System.Serializable]
public class levelBar : MonoBehaviour
{
    public int temp = 0;
    public virtual void Start()
    {
        var s = transform.localScale;
        transform.localScale = s with { y = 0 };
    }

    public virtual void Update()
    {
        // On every frame that reset is set, the bar is zeroed and resetcount goes up by one; this
        // class never clears reset itself.
        if (controllerScript.reset == true)
        {
            var s = transform.localScale;
            transform.localScale = s with { y = 0 };
            controllerScript.resetcount++;
        }
        // Multiplying by 1f keeps the ratio from being integer division, which would stay 0 until
        // the level was complete.
        if (!(roadmove.totalPatchesCover / (LevelDetails.patchesToCover * 1f) >= 1))
        {
            // The test is equality, so the flag is set only when exactly 8 patches remain; it is
            // never cleared here.
            if (LevelDetails.patchesToCover - roadmove.totalPatchesCover == 8)
            {
                roadmove.showFinishingLines = true;
            }
            var s = transform.localScale;
            transform.localScale = s with
            {
                y = 1 * (roadmove.totalPatchesCover / (LevelDetails.patchesToCover * 1f))
            };
            calculateGasLogic();
        }
        else
        {
            var s = transform.localScale;
            transform.localScale = s with { y = 0 };
            roadmove.totalPatchesCover = 0;
            roadmove.currentLevel++;
            roadmove.start_wait = 10;
            timeshow.currentPassedTime = LevelDetails.totalAvailableTime;
            controllerScript.stateChnageSoundChange(2, 10);
            // A time scale near zero, rather than 0, almost freezes the game while state 10 is
            // shown.
            Time.timeScale = 0.0001f;
            LevelDetails.SetLevelDetails();
            ((UILabel)GameObject.Find("LevelCount").GetComponent(typeof(UILabel))).text = string.Format(
                "{0}",
                LevelDetails.LevelCount
            );
            // Gas points go back to 8, the same value calculateGasLogic gives at zero progress.
            controllerScript.totalGasPoints = 8;
        }
    }

    public virtual void calculateGasLogic()
    {
        // temp is progress as a truncated whole percent; for example, 45 of 100 patches gives 45.
        temp = (int)(roadmove.totalPatchesCover * 1f / (LevelDetails.patchesToCover * 1f) * 100f);
        // Each band of about one eighth of the level costs one point: 0% keeps 8, 1–12% gives 7
        // and above 88% gives 0. For example, temp 45 is above 38 but not above 50, so it gives 4.
        if (temp > 88)
        {
            controllerScript.totalGasPoints = 0;
        }
        else
        {
            if (temp > 75)
            {
                controllerScript.totalGasPoints = 1;
            }
            else
            {
                if (temp > 63)
                {
                    controllerScript.totalGasPoints = 2;
                }
                else
                {
                    if (temp > 50)
                    {
                        controllerScript.totalGasPoints = 3;
                    }
                    else
                    {
                        if (temp > 38)
                        {
                            controllerScript.totalGasPoints = 4;
                        }
                        else
                        {
                            if (temp > 25)
                            {
                                controllerScript.totalGasPoints = 5;
                            }
                            else
                            {
                                if (temp > 12)
                                {
                                    controllerScript.totalGasPoints = 6;
                                }
                                else
                                {
                                    if (temp > 0)
                                    {
                                        controllerScript.totalGasPoints = 7;
                                    }
                                    else
                                    {
                                        controllerScript.totalGasPoints = 8;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
