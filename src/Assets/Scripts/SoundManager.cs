/*
 * Plays the AudioClip chosen by a SoundToPlay value once through the shared AudioSource, without
 * stopping clips already playing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource AudioSource;

    public enum SoundToPlay
    {

        example1
        //Add in more effects as needed here
    }

    public AudioClip Example1;

    public void PlayOneShot(SoundToPlay s)
    {
        switch (s)
        {
            case SoundToPlay.example1:
                AudioSource.PlayOneShot(Example1);
                break;

        }

    }
}
