/*
 * Keeps one audio object alive across scene loads and plays named sounds on it. Awake makes the
 * first instance the shared one and gives each Sound entry its own AudioSource; play finds an
 * entry by name and starts that source.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;


public class AudioManager : MonoBehaviour
{

    public static AudioManager instance;

    public Sound[] sounds;



    void Awake()
    {
        if (instance == null)
            instance = this;
        else
        {
            // The return stops a duplicate from adding sources while it waits to be destroyed.
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volumn;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;

        }

    }



    void Start()
    {

        play("Theme");

    }


    public void play(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);

        if (s == null)
        {
            Debug.Log("Sound not Found");
            return;
        }

        s.source.Play();

    }
   


}
