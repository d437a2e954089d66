/*
 * Keeps one shared instance that plays looping background music on one AudioSource and sound
 * effects on a set of indexed sources, looking up clips by name in a dictionary. InitAudioSources
 * must run before any play or music toggle call, since it sets the sources and builds the
 * dictionary. Separate flags switch music and sound off. Turning music off pauses it, and turning
 * it on resumes the current clip or replays the last track.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : ManagerBase
{
    private static AudioManager _ins;


    private Dictionary<string, AudioClip> mSoundDictionary;

    private AudioSource mMusicAudioSource;

    private AudioSource[] mSoundAudioSources;

    private string mLastAudioName;

    //true为开启
    private bool mSoundOn = true;
    private bool mMusicOn = true;


    public AudioManager()
    {
    }


    /// <summary>
    /// Created on the first call and reused afterwards, so every caller shares the same sources and
    /// dictionary.
    /// </summary>
    public static AudioManager GetInstance()
    {
        if (null == _ins) _ins = new AudioManager();
        return _ins;
    }


    public override void OnAwake()
    {
        mSoundOn = true;
        mMusicOn = true;
    }

    public override void OnStart()
    {
    }

    public override void OnUpdate(float dt)
    {
    }

    //添加声音到一个字典里
    public void InitAudioSources(AudioSource asMusic, AudioSource[] asSounds, AudioClip[] audioArray)
    {
        mMusicAudioSource = asMusic;
        mSoundAudioSources = asSounds;

        // Replaces any earlier dictionary, and Dictionary.Add throws if two clips share a name.
        mSoundDictionary = new Dictionary<string, AudioClip>();
        foreach (var audio in audioArray)
            mSoundDictionary.Add(audio.name, audio);
    }

    //设置是否静音，
    public void SetSoundOn(bool on)
    {
        // Only blocks later PlaySound calls, so sounds already playing keep going.
        mSoundOn = on;
    }

    public void SetMusicOn(bool on)
    {
        // Skipping unchanged values stops a repeated true from calling Play again on the current
        // clip.
        if (mMusicOn != on)
        {
            mMusicOn = on;
            if (!on && mMusicAudioSource.isPlaying)
            {
                mMusicAudioSource.Pause();
            }
            else if (on)
            {
                if (mMusicAudioSource.clip != null)
                {
                    mMusicAudioSource.Play();
                }
                else if (mLastAudioName != null)
                {
                    PlayMusic(mLastAudioName);
                }
            }
        }
    }


    public void PlayMusic(String name)
    {
        // This is checked before mLastAudioName is stored, so a track asked for while music is off
        // is not remembered by SetMusicOn.
        if (!mMusicOn)
        {
            return;
        }

        if (mSoundDictionary.ContainsKey(name))
        {
            if (mMusicAudioSource.isPlaying)
            {
                mMusicAudioSource.Stop();
            }

            mLastAudioName = name;
            mMusicAudioSource.clip = mSoundDictionary[name];
            mMusicAudioSource.Play();
            //最后指定为循环模式
            mMusicAudioSource.loop = true;
        }
    }

    //播放声音(每个声音一个音轨,比如枪声的声音放在  mSoundAudioSources[0])
    public void PlaySound(int idx, String name)
    {
        if (!mSoundOn)
        {
            return;
        }

        // Unknown names are ignored, and an idx outside the array throws. Stopping first means a
        // new sound cuts off the one before it on that channel.
        if (mSoundDictionary.ContainsKey(name))
        {
            if (mSoundAudioSources[idx].isPlaying)
            {
                mSoundAudioSources[idx].Stop();
            }

            mSoundAudioSources[idx].clip = mSoundDictionary[name];
            mSoundAudioSources[idx].Play();
        }
    }
}
