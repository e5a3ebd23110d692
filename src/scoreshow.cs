/*
 * Finds the LabelScore label at start and shows 000, then writes roadmove.totalScoreSoFar into it
 * every frame.
 */
using UnityEngine;

[System.Serializable]
public class scoreshow : MonoBehaviour
{
    public UILabel ScoreLabel;
    public virtual void Start()
    {
        ScoreLabel = (UILabel)GameObject.Find("LabelScore").GetComponent(typeof(UILabel));
        ScoreLabel.text = "000";
    }

    public virtual void Update()
    {
        ScoreLabel.text = string.Empty + roadmove.totalScoreSoFar;
    }
}
