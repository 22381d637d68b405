/*
 * Plays a clip once on a throwaway GameObject that is destroyed when the clip's length has
 * elapsed.
 */
using UnityEngine;

public static class SE
{
    public static void Play(AudioClip clip, float volume = 1)
    {
        var go = new GameObject("Sound", typeof(AudioSource));
        go.audio.PlayOneShot(clip, volume);
        UnityEngine.Object.Destroy(go, clip.length);
    }
    
}
