/*
 * Plays sounds through a static instance a, which Start assigns. Every static method therefore
 * needs an AudioM to have run Start first. Clips are looked up by name in a static dictionary that
 * keeps the first clip for each name.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioM : MonoBehaviour {
    public AudioSource sour;
    public AudioSource source;
    public AudioClip m;
    public AudioClip g;
    public static AudioM a;
    public AudioClip[] clips;
    static AudioClip currentClip;


    static Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();



    void Start () {
        a = this;
        foreach (AudioClip sound in clips) {
            if (!sounds.ContainsKey(sound.name)) {
                print(sound.name);
                sounds.Add(sound.name, sound);
            }
        }

    }
    public static void PlayA(string n) {
        if (n == "m") {
            a.sour.PlayOneShot(a.m);
            print( a.m.name);
        }
        if (n == "g") {
            a.sour.PlayOneShot(a.g);
            print( a.g.name);
        }
    }


    public static void PlaySound(string sound) {
        a.source.volume = 1;
        // A name that is not in the dictionary leaves currentClip null.
        sounds.TryGetValue(sound, out currentClip);
        a.source.PlayOneShot(currentClip);
        
    }
    

    public static void PlaySoundOnce(string sound, float volume=1) {
        // source.clip stays set after playing, so calling again with the same name is ignored
        // until another PlaySoundOnce assigns a different clip. PlaySound does not change
        // source.clip.
        if (a.source.clip!=null && a.source.clip.name==sound) {
            return;
        }
        a.source.volume = volume;
        sounds.TryGetValue(sound, out currentClip);
        a.source.clip = currentClip;
        a.source.PlayOneShot(currentClip);
    }


   
}
