using UnityEngine;

/// <summary>
/// Sound clip of a weapon sound type
/// </summary>
public class SoundInfo
{
    public SoundTypeEnum Type;
    public AudioClip Clip;
}
