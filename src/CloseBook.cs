/*
 * Closes an open book when its collider is clicked. While BookObject is active, a click plays
 * AudioStart and starts a coroutine. The coroutine triggers both close animations, waits
 * tutupDelay, then swaps BookObject and the effect out for Book. It then waits again and stops the
 * sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloseBook : MonoBehaviour
{
    public float tutupDelay = 1.2f;

    public Animator bookAnimator;
    public Animator efek_animator;

    public GameObject BookObject;
    public GameObject Book;
    public GameObject efek;

    public AudioSource AudioStart;
    // Start is called before the first frame update
    void Start()
    {
    }

    void OnMouseDown()
    {
        if (BookObject.activeSelf)
        {
            // The sound starts only when it is not already playing, so a second click during the
            // sequence does not restart it.
            if (!AudioStart.isPlaying)
            {
                AudioStart.enabled = true;
                AudioStart.Play();
                AudioStart.loop = false;
            }

            Debug.Log("Buku ditutup!");
            StartCoroutine(TutupBuku());
        }
        else
        {
            Debug.Log("BookObject tidak aktif, aksi tidak dapat dilakukan.");
        }
    }
    private IEnumerator TutupBuku()
    {
        efek_animator.SetTrigger("close");
        bookAnimator.SetTrigger("back");
        yield return new WaitForSeconds(tutupDelay);
        efek.SetActive(false);
        BookObject.SetActive(false);
        Book.SetActive(true);
        // With both delays at their defaults, the sound is stopped about 2.4 s after the click.
        yield return new WaitForSeconds(tutupDelay);
        if (AudioStart.isPlaying)
        {
            AudioStart.Stop();
            AudioStart.enabled = false;
        }
    }
}
