/*
 * Plays the gravity sounds on its own AudioSource: a start clip, then a looping clip if the left
 * mouse button is still held when the start clip ends, and a stop clip on release. Explosion and
 * collision sounds use separate sources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public class audioManager : MonoBehaviour
{
    public AudioClip GravityOn;
    public AudioClip GravityLoop;
    public AudioClip GravityOff;
    private AudioSource _audioSource;

    /// <summary>
    /// Separate sources keep these effects from cutting off the gravity clip.
    /// </summary>
    public AudioSource Exploder;
    public AudioSource Collider;

    // Start is called before the first frame update
    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    public void playGravityLoopSound()
    {
        // Starting by name is what lets StopCoroutine("gravityLoopSound") cancel it.
        StartCoroutine("gravityLoopSound");
    }

    public void stopGravityLoopSound()
    {
        // A start clip still playing must not switch to the loop after the release.
        StopCoroutine("gravityLoopSound");
        // Loop is cleared so the stop clip plays once instead of repeating.
        _audioSource.loop = false;
        _audioSource.clip = GravityOff;
        _audioSource.Play();
    }

    IEnumerator gravityLoopSound()
    {
        _audioSource.clip = GravityOn;
        _audioSource.Play();

        // Waits the full length of the start clip before deciding whether to loop.
        yield return new WaitForSeconds(_audioSource.clip.length);

        // If the button was already released, no loop starts and the source stays silent after the
        // start clip.
        if(Input.GetMouseButton(0))
        {
            _audioSource.clip = GravityLoop;
            _audioSource.loop = true;
            _audioSource.Play();
        }
    }

    public void Explosion()
    {
        Exploder.Play();
    }

    public void Collision()
    {
        Collider.Play();
    }
}
