// Stand-in for SoundManagerPro (AntiLunchBox): the SoundManager static entry points and AudioSourcePro.
// Nothing is heard. The manager is a hidden object created on first use; each SFX gets an
// AudioSource (on a child object, reused once done) holding a clip of that name, and a music
// "connection" plays a clip named after it. Mute flags, volumes and what was played last are kept.
// The ducking argument of PlaySFX is the game's SoundDuckingSetting enum, taken as System.Enum
// (ducking is not modelled).
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    static SoundManager instance;

    bool sfxMuted;
    bool musicMuted;
    float sfxVolume = 1f;
    string lastPlayedSFX;
    string currentConnection;
    AudioSource music;
    readonly List<AudioSource> sfx = new List<AudioSource>();
    readonly Dictionary<AudioSource, float> delayed = new Dictionary<AudioSource, float>();
    readonly Dictionary<AudioSource, Action> onEnd = new Dictionary<AudioSource, Action>();

    public static bool IsSFXMuted() { return Instance.sfxMuted; }

    static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("SoundManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SoundManager>();
            }
            return instance;
        }
    }

    public static AudioSource PlaySFX(string clipName, bool loop = false, float delay = 0f, float volume = float.MaxValue,
        float pitch = float.MaxValue, Vector3 location = default(Vector3), Action runOnEndFunction = null,
        Enum duckingSetting = null, float duckVolume = 0f, float duckPitch = 1f)
    {
        SoundManager manager = Instance;
        AudioSource source = manager.FreeSource();
        source.gameObject.name = "SFX " + clipName;
        source.transform.position = location;
        source.clip = new AudioClip(clipName, 1f);
        source.loop = loop;
        source.volume = volume == float.MaxValue ? manager.sfxVolume : volume;
        source.pitch = pitch == float.MaxValue ? 1f : pitch;
        source.mute = manager.sfxMuted;
        if (runOnEndFunction != null) manager.onEnd[source] = runOnEndFunction;
        if (delay > 0f) manager.delayed[source] = Time.unscaledTime + delay;
        else source.Play();
        manager.lastPlayedSFX = clipName;
        return source;
    }

    public static void StopSFX()
    {
        SoundManager manager = Instance;
        manager.delayed.Clear();
        manager.onEnd.Clear();
        foreach (AudioSource source in manager.sfx) source.Stop();
    }

    public static void MuteSFX(bool toggle)
    {
        SoundManager manager = Instance;
        manager.sfxMuted = toggle;
        foreach (AudioSource source in manager.sfx) source.mute = toggle;
    }

    public static void MuteMusic(bool toggle)
    {
        SoundManager manager = Instance;
        manager.musicMuted = toggle;
        if (manager.music != null) manager.music.mute = toggle;
    }

    public static void PlayConnection(string connectionName)
    {
        PlayConnection(connectionName, false, 0);
    }

    // The same connection keeps playing unless forced to restart.
    public static void PlayConnection(string connectionName, bool forceRestart, int songIndex)
    {
        SoundManager manager = Instance;
        if (manager.music == null)
        {
            GameObject go = new GameObject("Music");
            go.transform.parent = manager.transform;
            manager.music = go.AddComponent<AudioSource>();
        }
        AudioSource music = manager.music;
        if (!forceRestart && manager.currentConnection == connectionName && music.isPlaying) return;
        manager.currentConnection = connectionName;
        music.clip = new AudioClip(connectionName, 1f);
        music.loop = true;
        music.mute = manager.musicMuted;
        music.Play();
    }

    public static void StopMusicImmediately()
    {
        SoundManager manager = Instance;
        manager.currentConnection = null;
        if (manager.music != null) manager.music.Stop();
    }

    AudioSource FreeSource()
    {
        foreach (AudioSource source in sfx)
            if (source != null && !source.isPlaying && !delayed.ContainsKey(source) && !onEnd.ContainsKey(source)) return source;
        GameObject go = new GameObject("SFX");
        go.transform.parent = transform;
        AudioSource created = go.AddComponent<AudioSource>();
        sfx.Add(created);
        return created;
    }

    void Update()
    {
        sfx.RemoveAll(s => s == null);
        foreach (AudioSource source in sfx.ToArray())
        {
            float playAt;
            if (delayed.TryGetValue(source, out playAt))
            {
                if (Time.unscaledTime < playAt) continue;
                delayed.Remove(source);
                source.Play();
            }
            Action callback;
            if (!source.isPlaying && onEnd.TryGetValue(source, out callback))
            {
                onEnd.Remove(source);
                callback();
            }
        }
    }

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }
}

public class AudioSourcePro : MonoBehaviour
{
    public bool mute
    {
        get
        {
            AudioSource source = GetComponent<AudioSource>();
            return source != null && source.mute;
        }
        set
        {
            AudioSource source = GetComponent<AudioSource>();
            if (source != null) source.mute = value;
        }
    }
}
