/*
 * Runs a death camera effect. StartDeathEffect plays the sound, sets the start and end points and
 * builds the tint texture. Update then moves the camera down and turns it toward the killer. OnGUI
 * draws a red overlay, and it and Update both read the same 0-to-1 progress value, fallingTime.
 * Once progress reaches 1, the component destroys itself and calls the finished callback.
 */
using UnityEngine;
using System;

class DeadCamera : MonoBehaviour
{
    private const float FallingSpeed = 0.3f;
    private const float RotationSpeed = 2f;

    private Vector3 startPosition;
    private Vector3 endPosition;

    private float fallingTime = 0f;
    private Nullable<Vector3> killerPosition;
    private Action onFinished;
    
    private Color tintColor = new Color(0.5f, 0f, 0f);
    private float tintStartAlpha = 0f;
    private float tintMaxAlpha = 1f;
    private Quaternion playerRotation;
    private Texture2D tintTexture;
    public AudioClip Sound;


    public void OnGUI()
    {
        // The red tint's alpha follows the fall progress, so it goes from clear at 0 to fully
        // opaque at 1.
        tintColor.a = Mathf.Lerp(tintStartAlpha, tintMaxAlpha, fallingTime);

        tintTexture.SetPixel(0, 0, tintColor);
        tintTexture.Apply();
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tintTexture);
    }

    public void StartDeathEffect(Vector3 playerPosition, Quaternion playerRotation, Nullable<Vector3> killerPosition, Action onFinished)
    {
        if (Sound != null)
            AudioHelper.PlayClip(Sound);
        transform.rotation = playerRotation;

        // The camera starts one unit above the player.
        startPosition = playerPosition + Vector3.up * 1f;

        RaycastHit hit;
        // The ray looks up to 10 units straight down for ground, and the end point sits 0.5 units
        // above the hit.
        if (Physics.Raycast(new Ray(playerPosition, Vector3.down), out hit, 10f))
        {
            endPosition = new Vector3(playerPosition.x, hit.point.y + 0.5f, playerPosition.z);
        }

        this.playerRotation = playerRotation;
        this.killerPosition = killerPosition;
        this.onFinished = onFinished;

        InitializeTint();
    }

    public void Update()
    {
        transform.position = Vector3.Lerp(startPosition, endPosition, fallingTime);
        // FallingSpeed is 0.3 per second, so progress reaches 1 after about 3.33 seconds.
        fallingTime += Time.deltaTime * FallingSpeed;

        if (fallingTime >= 1f)
        {
            Destroy(this);
            onFinished();
        }

        if (killerPosition != null)
        {
            Vector3 direction = (killerPosition.Value - this.transform.position).normalized;
            var newRotation = Quaternion.LookRotation(direction, Vector3.up);
            // The blend factor is 2 times the frame time, so at 60 frames per second each frame
            // closes about 3 percent of the remaining angle.
            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, RotationSpeed * Time.deltaTime);
        }
    }

    private void InitializeTint()
    {
        tintTexture = new Texture2D(1, 1);
        tintColor.a = tintStartAlpha;
        tintTexture.SetPixel(0, 0, tintColor);
        tintTexture.Apply();
    }
}
