/*
 * Plays game audio through one persistent manager, which creates a child GameObject with its own
 * AudioSource for each request. Clips are loaded by name from Resources/audio. Type 0 requests
 * become the looping background track held in audio_bgm and recorded in audioSourceList, and the
 * volume, pause and lookup methods loop over that list. Other requests play once, and a coroutine
 * destroys their child after the clip ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioSourceManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake of the first manager, or by getInstance when none exists yet.
    /// </summary>
    private static AudioSourceManager _instance;
    /// <summary>
    /// Holds only type 0 sources. Entries are never removed, so destroyed ones stay in the list and
    /// fail the Unity null test in each loop.
    /// </summary>
    List<AudioSource> audioSourceList = new List<AudioSource>();
    /// <summary>
    /// Most recently created source; LoadMusic configures whatever this points to when its download
    /// finishes.
    /// </summary>
    private AudioSource audioSource;
    public AudioSource audio_bgm;

    /// <summary>
    /// Creates the manager on demand. AddComponent runs Awake at once, which registers the new
    /// component and marks it persistent.
    /// </summary>
    public static AudioSourceManager getInstance()
    {
        if (_instance == null)
        {
            _instance = new GameObject("AudioSourceManager").AddComponent<AudioSourceManager>();
        }
        return _instance;
    }

    private void Awake()
    {
        // The first manager stays the shared instance; one from a reloaded scene removes itself.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);

        // The returned array is discarded; the call only loads every asset under Resources/audio
        // up front.
        Resources.LoadAll("audio");//读取背景音乐
    }

    void Test()
    {
        PlayAudio("BGM", 1, false);
    }


    public void pauseBgm()
    {
        if (audio_bgm != null)
            audio_bgm.volume = 0;
    }

    /// <summary>
    /// Restores 0.25, the same volume PlayAudio gives a new background track, not the saved BgmVal
    /// setting.
    /// </summary>
    public void replayBgm()
    {
        if (audio_bgm != null)
            audio_bgm.volume = 0.25f;
    }

    public void PauseBgmByTimes(int s)
    {
        pauseBgm();
        // Invoke takes seconds, so s = 3 mutes the track and restores it three seconds later.
        Invoke("replayBgm", s);
    }

    public void UpdateAudioVal()
    {
        foreach (AudioSource item in audioSourceList)
        {
            if (item)
            {
                // PlayerPrefs.GetFloat returns 0 when BgmVal was never saved, which mutes every
                // listed source.
                item.volume = PlayerPrefs.GetFloat("BgmVal");
            }
        }
    }

    public void DeleteAudio(string audioName)
    {
        foreach (AudioSource item in audioSourceList)
        {
            // Matches on clip name, which PlayAudio also uses as the child's name; every match is
            // destroyed, not only the first.
            if (item && item.clip.name == audioName)
            {
                Destroy(item.gameObject);
            }
        }
    }

    public void StopAudio(bool isStop)
    {
        foreach (AudioSource item in audioSourceList)
        {
            if (isStop)
            {
                if (item)
                    item.Pause();
            }
            else
            {
                if (item)
                    item.Play();
            }
        }
    }

    public bool HasAudio(string audioName)
    {
        foreach (AudioSource item in audioSourceList)
        {
            if (item && item.clip.name == audioName)
            {
                return true;
            }
        }
        return false;
    }

    public void PlayAudioActive(string audioName)
    {
        // Transform.Find looks up a direct child by the name PlayAudio gave it, so this replays a
        // source that still exists.
        if (transform.Find(audioName) != null)
            transform.Find(audioName).GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// 播放音频
    /// </summary>
    /// <param name="name"></param>
    /// <param name="type"></param>
    /// <param name="DontDestroy"></param>
    public void PlayAudio(string name, int type = 1, bool DontDestroy = false)
    {
        if (UserDataMgr.getInstance().audio == 1)//已关闭音乐
            return;

        GameObject obj = new GameObject();
        if (DontDestroy)
            DontDestroyOnLoad(obj);
        obj.transform.SetParent(transform);
        obj.name = name;
        audioSource = obj.AddComponent<AudioSource>();

        AudioClip clip = Resources.Load<AudioClip>("audio/" + name);
        audioSource.clip = clip;
        if (type == 0)//背景音乐
        {
            // Background setup: endless loop at 0.25 volume, replacing audio_bgm so pauseBgm and
            // replayBgm act on the newest track.
            audioSource.loop = true;
            audioSource.volume = 0.25f;
            audio_bgm = audioSource;
            audioSourceList.Add(audioSource);
            audioSource.Play();
        }
        else
        {
            audioSource.Play();
            // One-shot sounds are not listed, so UpdateAudioVal and StopAudio never touch them.
            StartCoroutine(RemoveAudioAfterPlay(obj, audioSource));
        }
    }

    IEnumerator RemoveAudioAfterPlay(GameObject obj, AudioSource source)
    {
        if (!source || !obj)
            yield break;
        // The 0.3 s margin lets playback finish first; a 2.0 s clip is destroyed 2.3 s after it
        // starts.
        yield return new WaitForSeconds(source.clip.length + 0.3f);
        Destroy(obj);
    }

    IEnumerator LoadMusic(string filepath, int type, GameObject obj)
    {
        string path = Application.streamingAssetsPath + "/" + filepath;//加载StreamingAssets文件夹用此方法
        WWW www = new WWW(path);
        yield return www;

        AudioClip clip = www.GetAudioClip();
        audioSource.clip = clip;

        // Same branching as PlayAudio, but the background source is not assigned to audio_bgm.
        if (type == 0)//背景音乐
        {
            audioSource.loop = true;
            audioSource.volume = 0.25f;
            audioSourceList.Add(audioSource);
        }
        else
        {
            StartCoroutine(RemoveAudioAfterPlay(obj, audioSource));
        }

        audioSource.Play();
    }

}
