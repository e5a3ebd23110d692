/*
 * Each frame, sets this object's height from LevelDetails.Health. Below a height of 0.3 it turns
 * on the TweenColor flash and plays the attached audio. Once the height is back at 0.3 or more, it
 * restores the tween colour and turns both off.
 */
using UnityEngine;

[System.Serializable]
public class healthbar : MonoBehaviour
{
    public bool entertained = false;
    public virtual void Update()
    {
        // Health 100 gives a height of 1, and health 30 gives 0.3, the threshold used below.
        float h = 0.01f * LevelDetails.Health;
        var s = transform.localScale;
        transform.localScale = s with { y = h };
        if (!(transform.localScale.y >= 0.3f)
            && !(((TweenColor)gameObject.GetComponent(typeof(TweenColor)))).enabled)
        {
            ((TweenColor)gameObject.GetComponent(typeof(TweenColor))).enabled = true;
            audio.Play();
            entertained = false;
        }
        else
        {
            if (((TweenColor)gameObject.GetComponent(typeof(TweenColor))).enabled && !(transform.localScale.y < 0.3f))
            {
                ((TweenColor)gameObject.GetComponent(typeof(TweenColor))).color = new Color(
                    (float)221 / 255,
                    (float)251 / 255,
                    (float)251 / 255,
                    (float)255 / 255
                );
                ((TweenColor)gameObject.GetComponent(typeof(TweenColor))).enabled = false;
                audio.Stop();
            }
            else if (roadmove.start_wait != 2 && !entertained)
            {
                // The entertained flag stops the audio only once after play leaves state 2, until
                // the low-health branch clears the flag again.
                entertained = true;
                audio.Stop();
            }
        }
    }
}
