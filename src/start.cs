/*
 * Opens the book on click. Start hides the open book and its effect, and each click plays
 * AudioStart and runs a coroutine. The coroutine shows the effect, waits bukaDelay, swaps Book for
 * BookObject, then waits bukaDelay again and stops the sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class start : MonoBehaviour
{
    
    public float tutupDelay = 1.2f;
    public float bukaDelay = 1.2f;

    public Animator bookAnimator;

    public GameObject BookObject;
    public GameObject Book;
    public GameObject efek;

    public AudioSource AudioStart;
    // Start is called before the first frame update
    void Start()
    {
        AudioStart.Stop();
        BookObject.SetActive(false);
        efek.SetActive(false);
    }

    void OnMouseDown()
    {
        // The source is enabled first because the coroutine disables it when it ends.
        AudioStart.enabled = true;
        AudioStart.Play();
        AudioStart.loop = false;

        Debug.Log("Buku dibuka!");
        StartCoroutine(BukaBuku());
    }
    
    private IEnumerator BukaBuku()
    {
        efek.SetActive(true);
        yield return new WaitForSeconds(bukaDelay);
        Book.SetActive(false);
        BookObject.SetActive(true);
        yield return new WaitForSeconds(bukaDelay);
        AudioStart.Stop();
        AudioStart.enabled = false;
    }
   

}
