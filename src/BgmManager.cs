using UnityEngine;

/// <summary>
/// Plays the background music by name: BgmManager.Instance.Play(name) loads the clip from Resources
/// into the AudioSource beside it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class BgmManager : SingletonMonoBehaviour<BgmManager>
{
    public void Play(string name)
    {
        AudioSource source = GetComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>(name);
        source.Play();
    }
}
