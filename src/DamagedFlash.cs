/*
 * Tints the whole screen red after a hit. TookDamage restarts a 0.3-second timer, and OnGUI fades
 * a one-pixel red texture from half opacity to clear over that time.
 */
using UnityEngine;

public class DamagedFlash : MonoBehaviour
{
    private const float FlashTime = 0.3f;

    private Color tintColor = new Color(1f, 0f, 0f);
    private float tintStartAlpha = 0.5f;
    /// <summary>
    /// Starting one flash length in the past makes OnGUI return early until TookDamage runs, so the
    /// texture, still null until then, is never used before a hit.
    /// </summary>
    private float flashStartTime = -FlashTime;
    private Texture2D tintTexture;

    public void TookDamage()
    {
        flashStartTime = Time.time;
        if (tintTexture == null)
            tintTexture = new Texture2D(1, 1);
    }

    public void OnGUI()
    {
        var flashTime = Time.time - flashStartTime;
        if (flashTime >= FlashTime)
            return;

        tintColor.a = Mathf.Lerp(tintStartAlpha, 0f, flashTime / FlashTime);
        tintTexture.SetPixel(0, 0, tintColor);
        tintTexture.Apply();
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tintTexture);
    }
}
