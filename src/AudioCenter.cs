/*
 * Builds a name-to-clip lookup from the Audios list, then plays a clip by name on a new GameObject
 * that has its own AudioSource.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioCenter : MonoBehaviour
{
    public bool isinit = false;
    public Dictionary<string, AudioClip> AudioClips = new Dictionary<string, AudioClip>();
    public List<AudioClip> Audios;
    public void Start()
    {
        Init();
    }

    public void Init()
    {
        foreach (AudioClip audio in Audios)
        {
            // Add throws if a name is already present, so two clips with one name or a second Init
            // call fail.
            AudioClips.Add(audio.name,audio);
        }

        isinit = true;
    }

    public AudioSource PlaySound(string name)
    {
        GameObject AudioPlay = new GameObject();
        AudioPlay.name = "SoundFx";
        AudioPlay.AddComponent<AudioSource>();
        AudioPlay.GetComponent<AudioSource>().playOnAwake = false;
        // The indexer throws KeyNotFoundException for names not loaded by Init.
        AudioPlay.GetComponent<AudioSource>().clip = AudioClips[name];
        AudioPlay.GetComponent<AudioSource>().Play();
        // The object is removed after 5 seconds, which stops any clip still playing.
        Destroy(AudioPlay, 5f);
        return AudioPlay.GetComponent<AudioSource>();
    }

    public AudioSource PlayBackGround(string name)
    {
        GameObject AudioPlay = new GameObject();
        AudioPlay.name = "BackGround";
        AudioPlay.AddComponent<AudioSource>();
        AudioPlay.GetComponent<AudioSource>().playOnAwake = false;
        AudioPlay.GetComponent<AudioSource>().clip = AudioClips[name];
        AudioPlay.GetComponent<AudioSource>().Play();
        // Nothing schedules removal, so the object persists until the caller destroys it.
        return AudioPlay.GetComponent<AudioSource>();
    }
}
