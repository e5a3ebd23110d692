/*
 * Click handler that requests a jump through carLaneChange.jump, only while roadmove.start_wait is
 * 2.
 */
using UnityEngine;

[System.Serializable]
public class jump : MonoBehaviour
{
    public virtual void OnClick()
    {
        if (roadmove.start_wait == 2)
        {
            carLaneChange.jump = true;
        }
    }
}
