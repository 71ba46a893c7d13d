/*
 * Plays randomly chosen music tracks one after another without repeating the previous pick. It
 * uses two AudioSources added at Start, one for music and one for the defeat track. Update starts
 * the next track whenever the music source stops, until Defeat disables the component.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public List<AudioClip> musicTracks;
    public AudioClip defeatTrack;

    AudioSource musicAudioSource;
    AudioSource defeatAudioSource;

    int previousIdx;
    // Start is called before the first frame update
    void Start()
    {
        previousIdx = -1;
        
        // Start Music AudioSource
        musicAudioSource = gameObject.AddComponent<AudioSource>();
        musicAudioSource.volume = 1;
        musicAudioSource.pitch = 1;
        musicAudioSource.loop = false;
        
        // Start Defeat AudioSource
        defeatAudioSource = gameObject.AddComponent<AudioSource>();
        defeatAudioSource.clip = defeatTrack;
        defeatAudioSource.volume = 1;
        defeatAudioSource.pitch = 1;
        defeatAudioSource.loop = false;
        defeatAudioSource.playOnAwake = false;

        ChangeAudioClip();
    }

    void Update()
    {
        if (!musicAudioSource.isPlaying)
        {
            ChangeAudioClip();
        }
    }

    void ChangeAudioClip()
    {
        if (musicTracks.Count == 0)
        {
            // With no tracks the component removes itself, so Update never runs again.
            Destroy(this);
            return;
        }
        else if (musicTracks.Count == 1)
        {
            previousIdx = 0;
            musicAudioSource.clip = musicTracks[0];
            musicAudioSource.Play();
            return;
        }
        
        int idx = Random.Range(0, musicTracks.Count);

        // Rerolls until the pick differs from the last track; with two or more tracks this ends,
        // and two tracks alternate strictly.
        while (idx == previousIdx)
        {
            idx = Random.Range(0, musicTracks.Count);
        }
        
        musicAudioSource.clip = musicTracks[idx];
        previousIdx = idx;
        
        musicAudioSource.Play();
    }

    public void Defeat()
    {
        defeatAudioSource.Play();
        musicAudioSource.Stop();

        // Disabling stops Update, so the stopped music source is not restarted over the defeat
        // track.
        enabled = false;
        
        
    }
}
