/*
 * Click handler that calls LevelDetails.SetInitializing, plays a sound, resets the material's
 * texture and tiling and turns the directional light to a fixed angle.
 */
using UnityEngine;

[System.Serializable]
public class restart_Script : MonoBehaviour
{
    public Material mat;
    public Texture textur;
    public Light directionalLight;
    public AudioClip sound;
    public virtual void OnClick()
    {
        LevelDetails.SetInitializing();
        NGUITools.PlaySound(sound);
        mat.mainTexture = textur;
        mat.mainTextureScale = new Vector2(100, 10);
        directionalLight.transform.eulerAngles = new Vector3(26.48f, 354, 2.12f);
    }
}
