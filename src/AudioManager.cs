/*
 * Singleton wrapper around one AudioSource that plays background music and one-shot sound clips
 * loaded by name from Resources folders. Awake registers the latest instance and caches the
 * AudioSource on the same GameObject.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    private static AudioManager _instance;
    float lastmonsterTime;
    AudioSource source;

    public static AudioManager GetInstance() {
        return _instance;
    }

    private void Awake() {
        _instance = this;
        source = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update() {

    }

    public void PauseBGM() {
        source.Pause();
    }

    public void ContinueBGM() {
        source.UnPause();
    }

    public void StopBGM() {
        source.Stop();
    }

    /// <summary>
    /// Resets volume to 1 and starts the new clip after a one-second delay.
    /// </summary>
    public void ChangeBGM(string bgmname) {
        if (source) {
            SetVolume(1);
            AudioClip clip = Resources.Load("hylm/bgm/" + bgmname) as AudioClip;
            source.clip = clip;
            source.PlayDelayed(1);
        }
    }

    public AudioClip GetSound(string soundname) {
        AudioClip clip = Resources.Load("hylm/sound/" + soundname) as AudioClip;
        return clip;
    }

    public void PlaySound(string soundname) {
        if (source) {
            AudioClip clip = Resources.Load("hylm/sound/" + soundname) as AudioClip;
            source.PlayOneShot(clip);
        }
    }

    public void PlayMonsterSound(string soundname) {
        // Monster sounds are throttled: a call within 0.1 s of the last accepted one is dropped,
        // and the timestamp only moves on accepted calls.
        if ((Time.time - lastmonsterTime) > 0.1f) {
            if (source) {
                AudioClip clip = Resources.Load("hylm/sound/" + soundname) as AudioClip;
                source.PlayOneShot(clip);
            }
            lastmonsterTime = Time.time;
        }
    }

    public void SetVolume(float v) {
        if (source) {
            source.volume = v;
        }
    }
}
