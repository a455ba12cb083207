/*
 * Loads one fixed music clip from Resources and plays it on a loop through this object's
 * AudioSource.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour
{
    string path = "Music/Music3";

    public void StartTrack()
    {

        AudioClip music = (AudioClip)Resources.Load(path);
        audio.clip = music;
        audio.Play();
        audio.loop = true;



    }

}
