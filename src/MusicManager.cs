using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MusicClip
{
    public AudioClip clip;
    public float volume = 1f;
}

[Serializable]
public class SceneMusic
{
    public string name;
    public MusicClip[] clips;
}
/// <summary>
/// Plays scene music on one source, as a random playlist with fades.
/// </summary>
public class MusicManager : MonoBehaviour
{

    [SerializeField]
    private AudioSource asss;

    [SerializeField]
    private SceneMusic[] sceneMusic;

    private string sceneName;

    // Start is called before the first frame update
    void Start()
    {
        sceneName = MasterpieceSingletons.main.gameManager.currentScene_name;
        SetMusic(sceneName);
    }

    public void SetMusic(string name, bool fade = true)
    {
        // Ends any fade and the running playlist chain, so only one chain plays at a time.
        StopAllCoroutines();

        SceneMusic sc = Array.Find(sceneMusic, music => music.name == name);

        if(sc == null)
        {
            // Needs at least two sceneMusic entries.
            sc = sceneMusic[1];
        }

        if (fade)
        {
            StartCoroutine(FadeOut(sc));
        }
        else
        {
            StartCoroutine(PlayMusic(sc));
        }
    }

    IEnumerator FadeOut(SceneMusic music, bool stopPlaying = false)
    {
        // The fade out takes about 5 seconds of frame time before FadeIn starts, going from the
        // starting volume to silence over them.
        float progress = 5;
        float startVolume = asss.volume;
        while (progress >= 0)
        {
            asss.volume = Mathf.Lerp(startVolume, 0, 1 - progress / 5);
            progress -= Time.deltaTime;
            yield return null;

            if(progress <= 0)
            {
                asss.volume = 0;
                if (!stopPlaying)
                {
                    StartCoroutine(FadeIn(music));
                }
                yield break;
            }
        }
    }

    public void FadeOutStopMusic()
    {
        // Null music is allowed here because stopPlaying skips FadeIn. Ends any fade and the
        // playlist chain first, so no next song comes back at full volume.
        StopAllCoroutines();
        StartCoroutine(FadeOut(null, true));
    }

    IEnumerator FadeIn(SceneMusic music)
    {
        float progress = 0;
        float fadeTime = 5;
        float startVolume = asss.volume;
        MusicClip song = PickSong(music);
        // The picked song goes to PlayMusic so the fade target matches the clip that is playing.
        StartCoroutine(PlayMusic(music, song));
        
        while (progress <= fadeTime)
        {
            asss.volume = Mathf.Lerp(startVolume, song.volume, progress / fadeTime);
            progress += Time.deltaTime;
            yield return null;
  
        }
    }

    MusicClip PickSong(SceneMusic music)
    {
        // clips must not be empty.
        return music.clips[UnityEngine.Random.Range(0, music.clips.Length)];
    }

    IEnumerator PlayMusic(SceneMusic music, MusicClip songg = null)
    {

        MusicClip song;

        if(songg != null)
        {
            song = songg;
        }
        else
        {
            song = PickSong(music);
        }

        asss.clip = song.clip;
        // A song handed over by FadeIn keeps the silence the fade out left; FadeIn raises it.
        if (songg == null)
            asss.volume = song.volume;
        asss.Play();
        // Each clip chains a fresh coroutine with a new random pick. Only StopAllCoroutines ends
        // the chain.
        yield return new WaitForSeconds(song.clip.length);
        StartCoroutine(PlayMusic(music));
    }
}
