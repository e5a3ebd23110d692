/*
 * Runs the level countdown and its game-over conditions. While the road is running it adds up
 * frame time, and on each whole second it costs 3 health and decrements the seconds shown on the
 * label. Below 9 seconds it turns on a color tween and warning sound, and it counts ticks toward
 * enabling roadmove.firstFly. Reaching zero health or zero time sets roadmove.start_wait to 3 and
 * stops the road; controllerScript.reset restores the full time.
 */
using System;

using UnityEngine;

[Serializable]
public class timeshow : MonoBehaviour
{
    public int temp;

    public GameObject ourcarView3;

    public UILabel timeLabel;

    public float cnt;

    public int secondTicks;

    [NonSerialized]
    public static float currentPassedTime;

    public bool entertained;

    public virtual void Start()
    {
        this.cnt = 0;
        timeshow.currentPassedTime = LevelDetails.totalAvailableTime;
        this.timeLabel = GameObject.Find("LabelTime").GetComponent<UILabel>();
        this.timeLabel.text = timeshow.currentPassedTime + " sec";
    }

    public virtual void Update()
    {
        if (controllerScript.reset)
        {
            this.cnt = 0;
            timeshow.currentPassedTime = LevelDetails.totalAvailableTime;
            this.timeLabel.text = timeshow.currentPassedTime + " sec";
            this.gameObject.GetComponent<TweenColor>().color = new Color(255f, 255f, 255f, 255f);
            this.gameObject.GetComponent<TweenColor>().enabled = false;
            this.audio.Stop();
        }
        if (roadmove.start_wait == 2)
        {
            Vector3 position = this.transform.position;
            position.z = -2;
            this.transform.position = position;
            this.cnt += Time.deltaTime;
            if (!(this.cnt <= 1) && !(timeshow.currentPassedTime <= 0))
            {
                // Health is charged before the time check, so with 4 health the next tick leaves 1
                // and the tick after ends the game.
                LevelDetails.Health -= 3f;
                if (!(LevelDetails.Health >= 0))
                {
                    LevelDetails.Health = 0;
                    roadmove.currentSpeed = 0;
                    controllerScript.gameOverDonnn = false;
                    controllerScript.gameOverTimee = 0;
                    roadmove.start_wait = 3;
                    controllerScript.stateChnageSoundChange(2, 0);
                }
                --timeshow.currentPassedTime;
                this.timeLabel.text = timeshow.currentPassedTime + " sec";
                // The warning starts once fewer than 9 seconds remain; entertained is cleared so
                // the sound can be stopped once after play ends.
                if (!(timeshow.currentPassedTime >= 9) &&
                    !this.gameObject.GetComponent<TweenColor>().enabled)
                {
                    this.gameObject.GetComponent<TweenColor>().enabled = true;
                    this.audio.Play();
                    this.entertained = false;
                }
                else if (!(timeshow.currentPassedTime < 9) &&
                         this.gameObject.GetComponent<TweenColor>().enabled)
                {
                    this.gameObject.GetComponent<TweenColor>().color = new Color(255f, 255f, 255f, 255f);
                    this.gameObject.GetComponent<TweenColor>().enabled = false;
                    this.audio.Stop();
                }
                // Subtracting 1 instead of zeroing keeps the remainder, so 1.03 leaves 0.03 and
                // ticks stay on average one per second.
                this.cnt -= 1;
                ++this.secondTicks;
                // The fifth tick (secondTicks 5) enables roadmove.firstFly.
                if (!roadmove.firstFly && this.secondTicks > 4)
                    roadmove.firstFly = true;
            }
            else if (timeshow.currentPassedTime == 0 ||
                     !(timeshow.currentPassedTime >= 0))
            {
                roadmove.currentSpeed = 0;
                controllerScript.gameOverDonnn = false;
                controllerScript.gameOverTimee = 0;
                roadmove.start_wait = 3;
                if (!this.ourcarView3.renderer.enabled)
                    this.ourcarView3.renderer.enabled = true;
                controllerScript.stateChnageSoundChange(2, 0);
            }
        }
        else if (!this.entertained)
        {
            this.entertained = true;
            this.audio.Stop();
        }
    }
}
