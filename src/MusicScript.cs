using UnityEngine;

/// <summary>
/// The music on music_go: it plays while music_go is active and starts again with each scene.
/// </summary>
public class MusicScript : MonoBehaviour
{
    private AudioSource music_sound;

    void Awake()
    {
        music_sound = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        music_sound.Play();
    }

    public void Preparation()
    {
        music_sound.Stop();
        music_sound.Play();
    }
}
