/*
 * Plays named or indexed sound effects and background music from two inspector-configured lists of
 * AudioSet entries. InitAudio turns every entry that has a clip into its own AudioSource on a
 * child under "Sound" or "Music". It stores each source in soundSrcs or musicSrcs at the entry's
 * list index and fills soundNames and musicNames at the same indices, so each string overload
 * finds the index with IndexOf and calls its index overload. soundOn and musicOn gate playback,
 * curMusicId remembers the current track across pauses and toggles, and lastPlayedSounds holds the
 * recent effects that are stopped when sound is switched off. The volume setters multiply each
 * entry's own volume by a master value.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using NorvaDex.Utils;

[ExecuteInEditMode]
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// 音效名称列表(与音效列表相映射)
    /// </summary>
	public static List<string> soundNames;

    /// <summary>
    /// 音乐名称列表(与音乐列表相映射)
    /// </summary>
	public static List<string> musicNames;

    /// <summary>
    /// 音效列表
    /// </summary>
    public List<AudioSet> sounds = null;

    /// <summary>
    /// 音乐列表
    /// </summary>
    public List<AudioSet> musics = null;

    /// <summary>
    /// 音效播放器列表
    /// </summary>
    private AudioSource[] soundSrcs = null;

    /// <summary>
    /// 音乐播放器列表
    /// </summary>
    private AudioSource[] musicSrcs = null;

    /// <summary>
    /// 当前正在播放的音乐
    /// </summary>
    private int curMusicId = -1;

    /// <summary>
    /// 最大可批量停止的最客后播放音效个数
    /// </summary>
    private const int MaxLastSoundCount = 5;

    /// <summary>
    /// 音效开关
    /// </summary>
    private bool soundOn = true;

    /// <summary>
    /// 音乐开关
    /// </summary>
    private bool musicOn = true;

    /// <summary>
    /// 最近播放的音效
    /// </summary>
    private List<int> lastPlayedSounds = new List<int>();

    /// <summary>
    /// 动态创建的可播放音乐列表
    /// </summary>
    private List<AudioSource> createdSounds = new List<AudioSource>();
    /// <summary>
    /// Base volumes for createdSounds, kept at the same indices so SetSoundVolume can rescale each
    /// created source from its original level instead of compounding earlier changes.
    /// </summary>
    private List<float> createdSoundVolumes = new List<float>();

    // 单例
    private static AudioManager _instance = null;
    /// <summary>
    /// Returns the instance registered in Awake; if none is set yet it falls back to a scene search
    /// with FindObjectOfType, which yields null when no AudioManager exists.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        // The manager works only through explicit calls, so the component is switched off once
        // Awake runs.
        this.enabled = false;
        // Registering here lets Instance return this object without a scene search once Awake has
        // run.
        _instance = this;
        soundOn = true;
        musicOn = true;

        // InitAudio builds every player from the lists, so it must run before any play, stop or
        // volume call, since those index soundSrcs and musicSrcs directly.
        InitAudio();

        if (null != sounds && null == soundSrcs)
        {
            soundSrcs = new AudioSource[sounds.Count];
            Transform sound = transform.Find("Sound");
            if (null != sound)
            {
                for (int i = sounds.Count - 1; i >= 0; --i)
                {
                    if (null != sounds[i].clip)
                    {
                        soundSrcs[i] = sound.Find(sounds[i].clip.name).GetComponent<AudioSource>();
                    }
                }
            }
        }

        if (null != musics && null == musicSrcs)
        {
            musicSrcs = new AudioSource[musics.Count];
            Transform music = transform.Find("Music");
            if (null != music)
            {
                for (int i = musics.Count - 1; i >= 0; --i)
                {
                    if (null != musics[i].clip)
                    {
                        musicSrcs[i] = music.Find(musics[i].clip.name).GetComponent<AudioSource>();
                    }
                }
            }
        }
    }

    //========================================================================
    
    /// <summary>
    /// 创建音频播放器
    /// </summary>
    private void InitAudio()
    {
        Transform trans = transform;

        // 先销毁场景内旧音频
        for (int i = trans.childCount - 1; i >= 0; --i)
        {
            // Walks children from last to first so that DestroyImmediate, which removes a child at
            // once in edit mode, does not shift the indices still to be visited.
            var name = trans.GetChild(i).name;
            if (name.StartsWith("Sound") || name.StartsWith("Music"))
            {
                // Destroy is deferred to the end of the frame in play mode; in edit mode, where
                // ExecuteInEditMode makes Awake run too, objects must be removed with
                // DestroyImmediate.
                if (Application.isPlaying)
                    Destroy(trans.GetChild(i).gameObject);
                else
                    DestroyImmediate(trans.GetChild(i).gameObject);
            }
        }

        // Each root is reset to identity relative to the manager so its per-clip children sit at
        // the manager's own position.
        Transform audioRoot = new GameObject("Sound").transform;
        audioRoot.parent = trans;
        audioRoot.localEulerAngles = Vector3.zero;
        audioRoot.localPosition = Vector3.zero;
        audioRoot.localScale = Vector3.one;

        Transform audioTrans = null;
        AudioSource audioSrc = null;
        AudioSet audioSet = null;

        if (null != sounds)
        {
            // The array length equals the list length; an entry without a clip leaves a null slot,
            // which the play, stop and volume methods check before use.
            soundSrcs = new AudioSource[sounds.Count];
            for (int i = sounds.Count - 1; i >= 0; --i)
            {
                audioSet = sounds[i];
                if (null != audioSet.clip)
                {
                    // The child GameObject takes the clip's name, the same string that soundNames
                    // stores for name-based lookups.
                    audioTrans = new GameObject(audioSet.clip.name).transform;
                    audioTrans.parent = audioRoot;
                    audioTrans.localEulerAngles = Vector3.zero;
                    audioTrans.localPosition = Vector3.zero;
                    audioTrans.localScale = Vector3.zero;

                    // The AudioSource copies each AudioSet setting and has playOnAwake off, so
                    // nothing sounds until PlaySound is called.
                    audioSrc = audioTrans.gameObject.AddComponent<AudioSource>();
                    audioSrc.clip = audioSet.clip;
                    audioSrc.volume = audioSet.volume;
                    audioSrc.pitch = audioSet.pitch;
                    audioSrc.playOnAwake = false;
                    audioSrc.loop = audioSet.loop;
                    audioSrc.rolloffMode = audioSet.mode;
                    soundSrcs[i] = audioSrc;
                }
            }
        }

        audioRoot = new GameObject("Music").transform;
        audioRoot.parent = trans;
        audioRoot.localEulerAngles = Vector3.zero;
        audioRoot.localPosition = Vector3.zero;
        audioRoot.localScale = Vector3.one;

        if (null != musics)
        {
            musicSrcs = new AudioSource[musics.Count];
            for (int i = musics.Count - 1; i >= 0; --i)
            {
                audioSet = musics[i];
                if (null != audioSet.clip)
                {
                    audioTrans = new GameObject(audioSet.clip.name).transform;
                    audioTrans.parent = audioRoot;
                    audioTrans.localEulerAngles = Vector3.zero;
                    audioTrans.localPosition = Vector3.zero;
                    audioTrans.localScale = Vector3.zero;

                    audioSrc = audioTrans.gameObject.AddComponent<AudioSource>();
                    audioSrc.clip = audioSet.clip;
                    audioSrc.volume = audioSet.volume;
                    audioSrc.pitch = audioSet.pitch;
                    audioSrc.playOnAwake = false;
                    audioSrc.loop = audioSet.loop;
                    audioSrc.rolloffMode = audioSet.mode;
                    musicSrcs[i] = audioSrc;
                }
            }
        }

        // Both name lists are recreated empty on each call; if either source list is null they
        // stay empty and every name overload then resolves to index -1, which the range checks
        // ignore.
        soundNames = new List<string>();
        musicNames = new List<string>();
        if (null == sounds || null == musics)
            return;

        int count = sounds.Count;
        for (int i = 0; i < count; ++i)
        {
            // A null placeholder is added for a clip-less entry so that name positions keep
            // matching the indices of soundSrcs.
            if (null == sounds[i].clip)
                soundNames.Add(null);
            else
                soundNames.Add(sounds[i].clip.name);
        }

        count = musics.Count;
        for (int i = 0; i < count; ++i)
        {
            if (null == musics[i].clip)
                musicNames.Add(null);
            else
                musicNames.Add(musics[i].clip.name);
        }
    }

    //========================================================================
    /// <summary>
    /// 根据索引播放音效
    /// </summary>
    public void PlaySound(int soundId, bool isLoop = false)
    {
        if (!soundOn)
            return;

        AudioSource sound = null;
        // Out-of-range ids, including the -1 that IndexOf returns for an unknown name, fall
        // through without playing anything.
        if (soundId >= 0 && soundId < soundSrcs.Length)
        {
			if (null != (sound = soundSrcs[soundId]))
			{
				// Keeps only the newest MaxLastSoundCount ids: with five stored, the oldest at
				// index 0 is dropped before the new one is appended. The same id can appear more
				// than once.
				if (lastPlayedSounds.Count + 1 > MaxLastSoundCount)
				{
					lastPlayedSounds.RemoveAt(0);
				}
                
				lastPlayedSounds.Add(soundId);
				
                // A non-looping sound that is already playing restarts from the beginning; a
                // looping one that is playing is left alone, so repeated calls do not reset a
                // loop.
                if (sound.isPlaying)
				{
					if (!sound.loop)
					{
						sound.Stop();
                        sound.Play();
					}
				}
                else
				{
					sound.Play();
					// The loop flag is overwritten with isLoop only when the sound starts from a
					// stopped state, replacing the value copied from the AudioSet in InitAudio.
					sound.loop = isLoop;

				}
			}
        }

    }

    /// <summary>
    /// 根据名称播放音效
    /// </summary>
    public void PlaySound(string soundName, bool isLoop = false)
    {
        if (!soundOn)
            return;

        // Checked again here so the name lookup is skipped when sound is off.
        PlaySound(soundNames.IndexOf(soundName), isLoop);
    }

    /// <summary>
    /// 根据索引播放音乐
    /// </summary>
    public void PlayMusic(int musicId)
    {
        // With music off, the requested id is only remembered, so a later UpdateMusicState(true)
        // starts that track instead.
        if (!musicOn)
        {
            if (musicId >= 0)
                curMusicId = musicId;
            return;
        }

        AudioSource music = null;
        if (musicId >= 0 && musicId < musicSrcs.Length)
        {
            
            // The previously selected track is checked first: asking for the same id calls Play
            // only if it is not playing and then returns, while a different id stops the old
            // source before the new one starts.
            if( curMusicId >= 0 && curMusicId < musicSrcs.Length )
            {
                if (null != (music = musicSrcs[curMusicId]))
                {
                    if( curMusicId == musicId )
                    {
                        if(!music.isPlaying)
                        {
                            music.Play();
                        }

                        return;
                    }
                    else
                    {
                        music.Stop();
                    }
                }
            }

            // Example: with curMusicId 2 and a call for 5, source 2 is stopped, source 5 plays and
            // curMusicId becomes 5. The id is recorded even when slot 5 has no source.
            if (null != (music = musicSrcs[musicId]))
            {
                music.Play();
            }

            curMusicId = musicId;
        }
    }

    /// <summary>
    /// 根据名称播放音乐
    /// </summary>
    public void PlayMusic(string musicName)
    {
        if (!musicOn)
        {
            int id = -1;
            // As in the index overload, a name not found in musicNames leaves curMusicId
            // unchanged.
            if ((id = musicNames.IndexOf(musicName)) >= 0)
                curMusicId = id;
            return;
        }
        PlayMusic(musicNames.IndexOf(musicName));
    }

    /// <summary>
    /// 根据索引暂停音乐
    /// </summary>
    public void PauseMusic(int musicId)
    {
        AudioSource music = null;
        if (musicId >= 0 && musicId < musicSrcs.Length)
        {
            if (null != (music = musicSrcs[musicId]))
            {
                music.Pause();
            }
        }
    }

    /// <summary>
    /// 根据名称暂停音乐
    /// </summary>
    public void PauseMusic(string musicName)
    {
        PauseMusic(musicNames.IndexOf(musicName));
    }

    /// <summary>
    /// 暂停当前播放的音乐
    /// </summary>
    public void PauseMusic()
    {
        // Pauses the current track but keeps curMusicId, so ResumeMusic and UpdateMusicState(true)
        // can start it again.
        if(curMusicId >= 0 )
            PauseMusic(curMusicId);
    }

    /// <summary>
    /// 恢复上一次播放的音乐
    /// </summary>
    public void ResumeMusic()
    {
        // Goes through PlayMusic, so with music switched off it only records the id again and
        // plays nothing.
        if (curMusicId >= 0)
            PlayMusic(curMusicId);
    }

    public AudioSource CreateSoundSource(Transform parent, AudioClip soundClip, float volume, float pitch, bool loop, bool playNow)
    {
        // Reuses an existing "Audio" child under parent or creates one, so repeated calls group
        // their sources together.
        Transform audioRoot = parent.Find("Audio");
        if (null == audioRoot)
        {
            audioRoot = new GameObject("Audio").transform;
            audioRoot.parent = parent;
            audioRoot.localEulerAngles = Vector3.zero;
            audioRoot.localPosition = Vector3.zero;
            audioRoot.localScale = Vector3.one;
        }

        GameObject audioObj = new GameObject(soundClip.name);
        audioObj.transform.parent = audioRoot;
        audioObj.transform.localEulerAngles = Vector3.zero;
        audioObj.transform.localPosition = Vector3.zero;
        audioObj.transform.localScale = Vector3.one;

        AudioSource audioSrc = audioObj.AddComponent<AudioSource>();
        // The level is the caller's volume scaled by the saved master sound volume: 0.5 with
        // LocalDB.soundVolume 0.8 gives 0.4.
        audioSrc.volume = LocalDB.soundVolume * volume;
        audioSrc.clip = soundClip;
        audioSrc.loop = loop;
        audioSrc.pitch = pitch;

        // Whether to play is decided by LocalDB.soundOff, not by this manager's soundOn flag.
        if (playNow && !LocalDB.soundOff)
            audioSrc.Play();

        // Both lists grow in step, so index i of createdSoundVolumes is the base volume of
        // createdSounds[i]; entries are never removed, and SetSoundVolume's null check skips a
        // source that has since been destroyed.
        createdSounds.Add(audioSrc);
        createdSoundVolumes.Add(volume);

        return audioSrc;
    }

    /// <summary>
    /// 根据索引停止播放音乐
    /// </summary>
    public void StopMusic(int musicId)
    {
        AudioSource music = null;
        if (musicId >= 0 && musicId < musicSrcs.Length)
        {
            if (null != (music = musicSrcs[musicId]))
            {
                music.Stop();
            }
        }
    }

    /// <summary>
    /// 根据名称停止播放音乐
    /// </summary>
    public void StopMusic(string musicName)
    {
        StopMusic(musicNames.IndexOf(musicName));
    }

    /// <summary>
    /// 根据索引停用音效
    /// </summary>
    public void StopSound(int soundId)
    {
        AudioSource sound = null;
        if (soundId >= 0 && soundId < soundSrcs.Length)
        {
            if (null != (sound = soundSrcs[soundId]))
            {
                sound.Stop();
            }
        }
    }

    /// <summary>
    /// 根据名称停用音效
    /// </summary>
    public void StopSound(string soundName)
    {
        StopSound(soundNames.IndexOf(soundName));
    }
    //========================================================================

    /// <summary>
    /// 根据索引销毁音乐
    /// </summary>
    public void DestroyMusic(int musicId)
    {
        AudioSource music = null;
        if (musicId >= 0 && musicId < musicSrcs.Length)
        {
            if (null != (music = musicSrcs[musicId]))
            {
                if (music.isPlaying)
                {
                    music.Stop();
                    // curMusicId is reset only when the destroyed source was playing at the time.
                    curMusicId = -1;
                }

                // Clearing both the slot and the AudioSet clip makes later calls with this id do
                // nothing; the name stays in musicNames, so name lookups still resolve to the
                // emptied index.
                musicSrcs[musicId] = null;
                musics[musicId].clip = null;

                Destroy(music.gameObject);
            }
        }
    }

    /// <summary>
    /// 根据名称销毁音乐
    /// </summary>
    public void DestroyMusic(string musicName)
    {
        DestroyMusic(musicNames.IndexOf(musicName));
    }

    /// <summary>
    /// 根据索引销毁音效
    /// </summary>
    public void DestroySound(int soundId)
    {
        AudioSource sound = null;
        if (soundId >= 0 && soundId < soundSrcs.Length)
        {
            if (null != (sound = soundSrcs[soundId]))
            {
                if (sound.isPlaying)
                {
                    sound.Stop();
                }

                // As with music, the slot and clip are cleared; lastPlayedSounds may still hold
                // this id, and StopSound then skips the null slot.
                soundSrcs[soundId] = null;
                sounds[soundId].clip = null;

                Destroy(sound.gameObject);
            }
        }
    }

    /// <summary>
    /// 根据名称销毁音效
    /// </summary>
    public void DestroySound(string soundName)
    {
        DestroySound(soundNames.IndexOf(soundName));
    }

    /// <summary>
    /// 设置音效播放器音量
    /// </summary>
    /// <param name="volume">Volume.</param>
    public void SetSoundVolume(float volume)
    {
        AudioSource source = null;
        for (int i = soundSrcs.Length - 1; i >= 0; --i)
        {
            source = soundSrcs[i];
            if (null != source)
            {
                // The result scales each entry's own AudioSet volume: an entry at 0.6 with volume
                // 0.5 plays at 0.3.
                source.volume = sounds[i].volume * volume;
            }
        }

        for (int i = createdSounds.Count - 1; i >= 0; --i)
        {
            source = createdSounds[i];
            if (null != source)
            {
                // Created sources are rescaled from the base volume recorded in CreateSoundSource,
                // so this replaces the LocalDB.soundVolume factor applied at creation.
                source.volume = createdSoundVolumes[i] * volume;
            }
        }
    }

    /// <summary>
    /// 设置音乐播放器音量
    /// </summary>
    /// <param name="volume">Volume.</param>
    public void SetMusicVolume(float volume)
    {
        AudioSource source = null;
        for (int i = musicSrcs.Length - 1; i >= 0; --i)
        {
            source = musicSrcs[i];
            if (null != source)
            {
                source.volume = musics[i].volume * volume;
            }
        }
    }

    /// <summary>
    /// 打开或停用所有音频
    /// </summary>
    public void UpdateAudioState(bool turnOn)
    {
        UpdateSoundState(turnOn);
        UpdateMusicState(turnOn);
    }

    /// <summary>
    /// 打开或停用音效
    /// </summary>
    public void UpdateSoundState(bool turnOn)
    {
        soundOn = turnOn;

        if (!turnOn)
        {
            // Only sounds in the recent-play window are stopped; older ones and sources made by
            // CreateSoundSource keep playing.
            StopLastSounds();
        }
    }

    /// <summary>
    /// 停止最近播放的音效
    /// </summary>
    public void StopLastSounds()
    {
        // Stopping by id means a duplicate entry just stops the same source twice.
        for (int i = lastPlayedSounds.Count - 1; i >= 0; --i)
        {
            StopSound(lastPlayedSounds[i]);
        }

        lastPlayedSounds.Clear();
    }

    /// <summary>
    /// 打开或停用背景音乐
    /// </summary>
    public void UpdateMusicState(bool turnOn)
    {
        musicOn = turnOn;
        if (turnOn)
        {
            // While curMusicId is still -1 no track has been chosen, so both calls fail their
            // range checks and do nothing.
            PlayMusic(curMusicId);
        }
        else
        {
            PauseMusic(curMusicId);
        }
    }

    //========================================================================

    /// <summary>
    /// 音频类型
    /// </summary>
    public enum AudioType
    {
        Sound = 0,
        Music = 1,
    }

    /// <summary>
    /// 一个音效集合
    /// 除开ID
    /// </summary>
    [Serializable]
    public sealed class AudioSet
    {
        /// <summary>
        /// 音频剪辑
        /// </summary>
        public AudioClip clip;

        /// <summary>
        /// 是否循环
        /// </summary>
        public bool loop = false;

        /// <summary>
        /// 音量
        /// </summary>
        public float volume = 1;

        /// <summary>
        /// 音调
        /// </summary>
        public float pitch = 1;

        /// <summary>
        /// 音效衰减模式
        /// </summary>
        public AudioRolloffMode mode = AudioRolloffMode.Linear;
    }

    /// <summary>
    /// 撸动播放音效
    /// </summary>
    /// <param name="sound">Sound.</param>
    /// <param name="volume">volume=1最大</param>
    public void PlaySound(AudioSource sound, float volume = -1)
    {
        // Plays any given AudioSource, gated by soundOn, without recording it in lastPlayedSounds
        // or createdSounds.
        if (soundOn)
        {
            // A positive volume is scaled by LocalDB.soundVolume (0.5 with 0.8 gives 0.4); the
            // default -1, or any value at or below zero, uses the master volume alone.
            if (volume > 0)
            {
                volume = volume * LocalDB.soundVolume;
            }
            else
            {
                volume = LocalDB.soundVolume;
            }

            sound.volume = volume;

            sound.Play();
        }
    }
}
