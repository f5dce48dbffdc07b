using UnityEngine;

/// <summary>
/// A loaded sound in AudioManager's tables: its clip, volume and priority (1 plays on the first
/// SFX source, any other value on the second).
/// </summary>
public class Audio
{
    public AudioClip clip;
    public float volume;
    public int priority;
}
