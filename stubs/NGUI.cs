// Stand-in for NGUI (widgets, labels, tweens, NGUITools), written from src/'s calls: only the
// members that src/ and the host use.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text = "";
}

/// <summary>Tweens in Update while enabled, over duration seconds.</summary>
public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    protected float elapsed;

    public void ResetToBeginning()
    {
        elapsed = 0;
        Sample(0);
    }

    public virtual void Update()
    {
        elapsed += Time.deltaTime;
        Sample(elapsed / duration);
    }

    protected virtual void Sample(float factor) { }
}

/// <summary>Fades the widget's alpha from one value to another, then stops.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f, to;

    protected override void Sample(float factor)
    {
        if (factor >= 1)
        {
            factor = 1;
            enabled = false;
        }
        GetComponent<UIWidget>().alpha = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        tween.from = go.GetComponent<UIWidget>().alpha;
        tween.to = alpha;
        tween.duration = duration;
        tween.elapsed = 0;
        tween.enabled = true;
        return tween;
    }
}

/// <summary>While enabled, color pulses between from and to.</summary>
public class TweenColor : UITweener
{
    public Color from, to, color;

    protected override void Sample(float factor)
    {
        var f = factor % 2;
        if (f > 1)
            f = 2 - f;
        color = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f,
            from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
    }
}

public static class NGUITools
{
    static readonly AudioSource source = new AudioSource();

    public static void PlaySound(AudioClip clip) => source.PlayOneShot(clip);

    public static void SetActive(GameObject go, bool state) => go.SetActive(state);
}
