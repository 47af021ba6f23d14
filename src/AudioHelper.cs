/*
 * Plays an audio clip once at the world origin.
 */
using UnityEngine;

public static class AudioHelper
{
    public static void PlayClip(AudioClip clip)
    {
        AudioSource.PlayClipAtPoint(clip, Vector3.zero);
    }
}
