/*
 * Drives a page-by-page book viewer in which keys O, N, B and C and touch or mouse swipes open the
 * book, turn pages and close it, with animator triggers and sounds alongside. The shared
 * currentPage index picks which PageData fills the text, images and per-page backsound. Opening
 * and each page turn hide the UI, wait in a coroutine, then show and refill it. isBookOpen and
 * isChangingPage decide which actions are accepted, and closing stops pending coroutines before
 * fading in the end panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

[System.Serializable]
public class PageData
{
    public string nama;
    public Sprite image;
    public Sprite wilayah;
    public string deskripsi;
    public AudioClip backsound;
}

public class Test : MonoBehaviour
{
    public float bukaDelay = 1.2f;
    public float tutupDelay = 1.2f;
    public float pageDelay = 0.5f;
    public Animator bookAnimator;

    public AudioSource AudioStart;
    public AudioSource AudioPage;
    public AudioSource AudioCover;

    public Text namaText;
    public Image imageUI;
    public Image imageWilayah;
    public Text deskripsiText;

    public AudioSource backsoundAudioSource;

    public Text pageIndicatorText;
    public Text pageIndicatorText2;


    /// <summary>
    /// Page content indexed by currentPage; an empty array makes UpdatePage clear the UI instead of
    /// reading it.
    /// </summary>
    public PageData[] pages;

    [Header("Endslde Panel")]
    public GameObject endslide; 
    
    /// <summary>
    /// Set to 0 on open and moved by one step only when a page turn's delay ends.
    /// </summary>
    private int currentPage = 0;
    /// <summary>
    /// True while a page turn coroutine is waiting; keyboard turns and all swipes are refused until
    /// it finishes.
    /// </summary>
    private bool isChangingPage = false;
    private bool isBookOpen = false;

    private Vector2 swipeStart;
    private Vector2 swipeEnd;

    void Start()
    {
        // Reset state
        currentPage = 0;
        isBookOpen = false;
        isChangingPage = false;
        if (endslide != null)
        {
            endslide.SetActive(false); // Menonaktifkan GameObject saat awal
        }

        AudioStart.Play();
        AudioStart.loop = false;

        DisablePageUI();
        AudioCover.Stop();
        AudioPage.Stop();
        backsoundAudioSource.Stop();
    }

    void Update()
    {
        // Swipes are read before the keyboard null check, so touch and mouse input still work with
        // no keyboard present.
        DetectSwipe();
        if (Keyboard.current == null) return;

        // Buka buku dengan tombol 'O'
        if (Keyboard.current.oKey.wasPressedThisFrame)
        {
            OpenBook();
        }

        // Navigasi halaman dengan tombol keyboard
        if (Keyboard.current.nKey.wasPressedThisFrame && !isChangingPage && isBookOpen && currentPage < pages.Length - 1)
        {
            NextPage();
        }

        if (Keyboard.current.bKey.wasPressedThisFrame && !isChangingPage && isBookOpen && currentPage > 0)
        {
            PreviousPage();
        }

        // Closing is not blocked by isChangingPage; it cancels a page turn that is still pending.
        if (Keyboard.current.cKey.wasPressedThisFrame && isBookOpen)
        {
            CloseBook();
        }
    }
    void DetectSwipe()
    {
        // When a touchscreen is present the mouse is not read at all.
        if (Touchscreen.current != null)
        {
            // Track start position
            if (Touchscreen.current.primaryTouch.press.wasPressedThisFrame)
            {
                swipeStart = Touchscreen.current.primaryTouch.position.ReadValue();
            }

            // Track end position
            if (Touchscreen.current.primaryTouch.press.wasReleasedThisFrame)
            {
                swipeEnd = Touchscreen.current.primaryTouch.position.ReadValue();
                HandleSwipe(swipeEnd - swipeStart);
            }
        }
        else
        {
            // Fallback untuk mouse
            if (Mouse.current.leftButton.wasPressedThisFrame)
            {
                swipeStart = Mouse.current.position.ReadValue();
            }

            else if (Mouse.current.leftButton.wasReleasedThisFrame)
            {
                // Release is only checked in a frame without a press, so a press and release
                // within one frame gives no swipe.
                swipeEnd = Mouse.current.position.ReadValue();
                HandleSwipe(swipeEnd - swipeStart);
            }
        }
    }


    /// <summary>
    /// Picks the dominant axis and needs more than 50 units along it; a tie between the axes or a
    /// short drag does nothing. Left and down go forward, right and up go back, any swipe opens a
    /// closed book, and moving past either end closes it. Example: delta (-120, 30) is horizontal
    /// and leftward, so with three pages index 1 calls NextPage while index 2 calls CloseBook.
    /// </summary>
    void HandleSwipe(Vector2 delta)
    {
        // Every swipe, including one that would close the book, is dropped while a turn is
        // pending.
        if (isChangingPage) return;

        // Horizontal swipe
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y) && Mathf.Abs(delta.x) > 50)
        {
            if (delta.x < 0) // Swipe Left
            {
                if (!isBookOpen)
                {
                    OpenBook();
                }
                else if (currentPage < pages.Length - 1)
                {
                    NextPage();
                }
                else
                {
                    CloseBook();
                }
            }
            else // Swipe Right
            {
                if (!isBookOpen)
                {
                    OpenBook();
                }
                else if (currentPage > 0)
                {
                    PreviousPage();
                }
                else
                {
                    CloseBook();
                }
            }
        }
        // Vertical swipe
        else if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x) && Mathf.Abs(delta.y) > 50)
        {
            if (delta.y < 0) // Swipe Down
            {
                if (!isBookOpen)
                {
                    OpenBook();
                }
                else if (currentPage < pages.Length - 1)
                {
                    NextPage();
                }
                else
                {
                    CloseBook();
                }
            }
            else // Swipe Up
            {
                if (!isBookOpen)
                {
                    OpenBook();
                }
                else if (currentPage > 0)
                {
                    PreviousPage();
                }
                else
                {
                    CloseBook();
                }
            }
        }
    }

    /// <summary>
    /// Calling it while already open does nothing; the page UI stays hidden until
    /// EnablePageUIAfterDelay fills it after bukaDelay.
    /// </summary>
    void OpenBook()
    {
        if (!isBookOpen)
        {
            AudioCover.Play();
            bookAnimator.SetTrigger("Open");
            currentPage = 0; // Pastikan halaman selalu dimulai dari awal
            isBookOpen = true;

            // Tampilkan UI setelah buku selesai terbuka
            StartCoroutine(EnablePageUIAfterDelay(bukaDelay));
        }
    }

    void CloseBook()
    {
        if (isBookOpen)
        {
            isBookOpen = false;
            // A pending open or page turn would show the page UI on the closed book.
            StopAllCoroutines();
            // A stopped turn coroutine can no longer clear this flag itself.
            isChangingPage = false;
            StartCoroutine(HandleAfterClose());
            bookAnimator.SetTrigger("Close");
            AudioCover.Play();
        }
    }

    private IEnumerator HandleAfterClose()
    {
        // Hiding the page UI also stops the backsound through ClearPageData.
        DisablePageUI();

        yield return new WaitForSeconds(tutupDelay);

        // OpenBook does not stop this coroutine, so this check is what keeps a book reopened
        // within tutupDelay from getting the end panel.
        if (endslide != null && !isBookOpen)
        {
            // Fades over 1.5 s, and only if endslide has a CanvasGroup and the book stayed closed.
            StartCoroutine(FadeIn(endslide, 1.5f)); 
        }
    }

    /// <summary>
    /// The animation trigger and page sound start at once, but the index moves only after
    /// pageDelay.
    /// </summary>
    void NextPage()
    {
        if (currentPage < pages.Length - 1)
        {
            // StartCoroutine runs the coroutine up to its first wait right away, so isChangingPage
            // is already true when this returns.
            StartCoroutine(ChangePageWithDelay(1, pageDelay));
            bookAnimator.SetTrigger("NextPage");
            AudioPage.Play();
        }
    }

    void PreviousPage()
    {
        if (currentPage > 0)
        {
            StartCoroutine(ChangePageWithDelay(-1, pageDelay));
            bookAnimator.SetTrigger("PrevPage");
            AudioPage.Play();
        }
    }

    void UpdatePage()
    {
        if (pages.Length == 0)
        {
            ClearPageData();
            return;
        }

        namaText.text = pages[currentPage].nama;
        imageUI.sprite = pages[currentPage].image;
        imageWilayah.sprite = pages[currentPage].wilayah;
        deskripsiText.text = pages[currentPage].deskripsi;

        // Each index shows two page numbers, odd on pageIndicatorText2 and even on
        // pageIndicatorText: index 0 gives 1 and 2, index 2 gives 5 and 6.
        pageIndicatorText2.text = $" {(currentPage + 1) * 2 - 1}";
        pageIndicatorText.text = $" {(currentPage + 1) * 2}";

        AudioClip currentBacksound = pages[currentPage].backsound;

        // Ganti backsound
        if (currentBacksound != null)
        {
            backsoundAudioSource.clip = currentBacksound;
            backsoundAudioSource.Play();
        }
        else
        {
            backsoundAudioSource.Stop();
            backsoundAudioSource.clip = null; // Hapus clip jika tidak ada backsound
        }
    }

    /// <summary>
    /// direction is +1 from NextPage or -1 from PreviousPage; the UI stays hidden and cleared for
    /// the whole delay, and UpdatePage then reads the new index.
    /// </summary>
    private IEnumerator ChangePageWithDelay(int direction, float delay)
    {
        isChangingPage = true;
        DisablePageUI();

        yield return new WaitForSeconds(delay);

        currentPage += direction;

        // Tampilkan kembali UI dan update isinya setelah delay
        EnablePageUI();
        UpdatePage();

        isChangingPage = false;
    }

    private void EnablePageUI()
    {
        namaText.gameObject.SetActive(true);
        imageUI.gameObject.SetActive(true);
        imageWilayah.gameObject.SetActive(true);
        deskripsiText.gameObject.SetActive(true);
        pageIndicatorText.gameObject.SetActive(true);
        pageIndicatorText2.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clearing on hide keeps the previous page's text, sprites and backsound from showing during a
    /// turn or after closing.
    /// </summary>
    private void DisablePageUI()
    {
        namaText.gameObject.SetActive(false);
        imageUI.gameObject.SetActive(false);
        imageWilayah.gameObject.SetActive(false);
        deskripsiText.gameObject.SetActive(false);
        pageIndicatorText.gameObject.SetActive(false);
        pageIndicatorText2.gameObject.SetActive(false);

        // Tambahkan reset data UI
        ClearPageData();
    }

    private void ClearPageData()
    {
        namaText.text = "";
        imageUI.sprite = null;
        imageWilayah.sprite = null;
        deskripsiText.text = "";
        pageIndicatorText.text = "";
        pageIndicatorText2.text = "";
        backsoundAudioSource.Stop();
        backsoundAudioSource.clip = null;
    }


    private IEnumerator EnablePageUIAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        EnablePageUI();
        UpdatePage();
    }

    /// <summary>
    /// Returns before activating obj when it has no CanvasGroup, so the panel then stays hidden.
    /// Otherwise alpha rises linearly each frame; with duration 1.5, alpha is 0.5 after 0.75 s.
    /// </summary>
    private IEnumerator FadeIn(GameObject obj, float duration)
    {
        CanvasGroup canvasGroup = obj.GetComponent<CanvasGroup>();
        if (canvasGroup == null) yield break;

        obj.SetActive(true);
        canvasGroup.alpha = 0;

        float time = 0;
        while (time < duration)
        {
            canvasGroup.alpha = Mathf.Lerp(0f, 1f, time / duration);
            time += Time.deltaTime;
            yield return null;
        }

        // The loop exits before alpha is set to 1, so it is set here.
        canvasGroup.alpha = 1f;
    }


}
