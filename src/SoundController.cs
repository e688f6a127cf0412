using UnityEngine;

public class SoundController : MonoBehaviour
{
    public AudioClip[] sounds;

    public void PlaySound(int index)
    {
        // The sound option silences every sound.
        if (Global.bAudioOn)
        {
            GetComponent<AudioSource>().PlayOneShot(sounds[index]);
        }
    }
}
