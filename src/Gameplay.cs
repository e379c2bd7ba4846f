/*
 * Runs one match in which a single ball is launched at random. Each time the ball strikes an
 * intact building, the opposing side scores, the ball is hidden, and after a delay it is
 * relaunched from its start point. Hits arrive through the static BallCollision.OnBallHitBuilding
 * event. The handler marks the building destroyed, and the HandleBuildingDestroyed coroutine then
 * shows its ruin and checks whether one side has lost every building. The shared flags gameActive
 * and timerActive decide when the countdown runs and when hits count. A rematch clears the
 * destroyed flags, and StartGame then rebuilds the buildings, ball, scores and timer from them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Gameplay : MonoBehaviour
{
    [Header("References")]
    public GameObject player1;      // Knight
    public GameObject player2;      // Goblin
    public GameObject ball;
    /// <summary>
    /// Parallel by index to building1Animators and building1Destroyed; index i drives animation
    /// names built from i+1, so element 0 uses "H1_isHit" and "house1Idle".
    /// </summary>
    public GameObject[] building1;  // Houses
    /// <summary>
    /// Indexed the same way as building1, with the tower arrays and the "T{i+1}" and "tower{i+1}"
    /// names.
    /// </summary>
    public GameObject[] building2;  // Towers
    /// <summary>
    /// The ball passes through this collider while both players collide with it; see Start and
    /// ResetBall.
    /// </summary>
    public Collider2D batasPlayer;

    [Header("Audio Settings")]
    public AudioClip buildingDestroyedSound;
    public AudioClip backgroundMusic;

    [Header("UI References")]
    public Text score1Text;
    public Text score2Text;
    public Text timeText;
    public GameOverPanelController gameOverPanelController;
    public Button rematchButton;
    public Button mainMenuButton;

    [Header("Ball Settings")]
    public float initialBallSpeed = 6f;
    public float resetDelay = 1.5f;
    public float maxBallSpeed = 15f;

    // Winner text display
    private string winner = "";

    private AudioSource audioSource;  // For sound effects
    private AudioSource musicSource;  // For background music

    private Rigidbody2D ballRb;
    private Animator[] building1Animators;
    private Animator[] building2Animators;
    private bool[] building1Destroyed;
    private bool[] building2Destroyed;
    private Vector2 ballStartPos;
    /// <summary>
    /// False at start, during the delay after each building hit, and after a win; while it is
    /// false, hits are ignored, the countdown and speed cap stop, and R starts a rematch.
    /// </summary>
    private bool gameActive;
    private int score1 = 0;
    private int score2 = 0;
    /// <summary>
    /// Length of each countdown in seconds; the timer restarts at this value after every hit,
    /// relaunch and expiry.
    /// </summary>
    private float roundTime = 30f;
    private float timer = 30f;
    private bool timerActive = false;

    void Start()
    {
        // Get AudioSource component for sound effects
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        
        // Create a separate GameObject for background music
        GameObject musicObject = new GameObject("BackgroundMusic");
        // Parented so the music object sits under this object's hierarchy and goes away with it.
        musicObject.transform.SetParent(this.transform);
        musicSource = musicObject.AddComponent<AudioSource>();
        musicSource.loop = true;
        musicSource.playOnAwake = false;
        musicSource.volume = 0.5f;

        // Load audio clips if not assigned in Inspector
        if (buildingDestroyedSound == null)
        {
            // Resources.Load returns null when no matching asset exists; the play calls check for
            // a null clip before using it.
            buildingDestroyedSound = Resources.Load<AudioClip>("game2_building_destroyed");
        }

        if (backgroundMusic == null)
        {
            backgroundMusic = Resources.Load<AudioClip>("game2_gameplay_sound");
        }

        // Initialize background music at the start
        PlayBackgroundMusic();

        ballRb = ball.GetComponent<Rigidbody2D>();
        // Captured once before any launch; every ResetBall returns the ball here.
        ballStartPos = ball.transform.position;
        // Enable continuous collision detection for better physics
        ballRb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        
        // Sized from the Inspector arrays, so every later loop can index all four arrays with the
        // same i.
        building1Animators = new Animator[building1.Length];
        building2Animators = new Animator[building2.Length];
        building1Destroyed = new bool[building1.Length];
        building2Destroyed = new bool[building2.Length];
        
        for (int i = 0; i < building1.Length; i++)
        {
            building1Animators[i] = building1[i].GetComponent<Animator>();
            building1Destroyed[i] = false;
        }
        for (int i = 0; i < building2.Length; i++)
        {
            building2Animators[i] = building2[i].GetComponent<Animator>();
            building2Destroyed[i] = false;
        }

        // The second and third calls keep the players colliding with batasPlayer while the ball
        // ignores it.
        Physics2D.IgnoreCollision(ball.GetComponent<Collider2D>(), batasPlayer, true);
        Physics2D.IgnoreCollision(player1.GetComponent<Collider2D>(), batasPlayer, false);
        Physics2D.IgnoreCollision(player2.GetComponent<Collider2D>(), batasPlayer, false);

        UpdateScoreUI();
        // Shows the full round time, 30 by default, during the one-second wait before StartGame
        // runs.
        UpdateTimeUI(roundTime);
        // Ensure GameOverPanelController panel is hidden at game start
        if (gameOverPanelController)
        {
            gameOverPanelController.HidePanel();
        }
        if (rematchButton)
            rematchButton.onClick.AddListener(OnRematchClicked);

        // Add listener for the main menu button
        if (mainMenuButton)
        {
            // Try to find GameSceneManager instance in the scene
            GameSceneManager gameSceneManager = FindFirstObjectByType<GameSceneManager>();
            if (gameSceneManager)
            {
                mainMenuButton.onClick.AddListener(gameSceneManager.LoadMainMenu);
            }
            else
            {
                Debug.LogWarning("GameSceneManager not found. Main menu button will not work.");
            }
        }

        // The match begins after StartGame's one-second wait; until then gameActive is false.
        StartCoroutine(StartGame());
    }

    /// <summary>
    /// Also run by every rematch after OnRematchClicked has cleared the destroyed flags, so
    /// ResetBuildings then restores every building.
    /// </summary>
    IEnumerator StartGame()
    {
        yield return new WaitForSeconds(1f);
        ResetBuildings();
        ResetBall();
        LaunchBallRandom();
        gameActive = true;
        winner = "";
        score1 = 0;
        score2 = 0;
        UpdateScoreUI();
        timer = roundTime;
        timerActive = true;
        UpdateTimeUI(timer);
        if (gameOverPanelController)
        {
            gameOverPanelController.HidePanel();
        }
        // Start background music
        PlayBackgroundMusic();
    }

    /// <summary>
    /// Applies the destroyed flags to the scene. Destroyed houses get their destroy trigger again,
    /// destroyed towers jump straight to their destroyed state, and intact buildings return to idle
    /// with their collider and body turned back on. Clearing the other triggers first keeps a
    /// leftover trigger from firing later.
    /// </summary>
    void ResetBuildings()
    {
        for (int i = 0; i < building1.Length; i++)
        {
            Animator anim = building1Animators[i];
            if (building1Destroyed[i])
            {
                anim.ResetTrigger($"H{i+1}_isHit");
                anim.SetTrigger($"H{i+1}_isDestroy");
                // Make sure collider and physics stay disabled
                Collider2D col = building1[i].GetComponent<Collider2D>();
                if (col) col.enabled = false;
                Rigidbody2D rb = building1[i].GetComponent<Rigidbody2D>();
                if (rb) rb.simulated = false;
            }
            else
            {
                // Make sure building is fully visible and collider is active
                anim.ResetTrigger($"H{i+1}_isDestroy");
                anim.ResetTrigger($"H{i+1}_isHit");
                anim.Play($"house{i+1}Idle");
                Collider2D col = building1[i].GetComponent<Collider2D>();
                if (col) col.enabled = true;
                Rigidbody2D rb = building1[i].GetComponent<Rigidbody2D>();
                if (rb) rb.simulated = true;
            }
        }
        for (int i = 0; i < building2.Length; i++)
        {
            Animator anim = building2Animators[i];
            if (building2Destroyed[i])
            {
                anim.ResetTrigger($"T{i+1}_isHit");
                anim.ResetTrigger($"T{i+1}_isDestroy");
                anim.Play($"tower{i+1}DestroyIdle");
                // Make sure disabled state for destroyed buildings
                Collider2D col = building2[i].GetComponent<Collider2D>();
                if (col) col.enabled = false;
                Rigidbody2D rb = building2[i].GetComponent<Rigidbody2D>();
                if (rb) rb.simulated = false;
            }
            else
            {
                // Make sure building is fully visible and collider is active
                anim.ResetTrigger($"T{i+1}_isDestroy");
                anim.ResetTrigger($"T{i+1}_isHit");
                anim.Play($"tower{i+1}Idle");
                Collider2D col = building2[i].GetComponent<Collider2D>();
                if (col) col.enabled = true;
                Rigidbody2D rb = building2[i].GetComponent<Rigidbody2D>();
                if (rb) rb.simulated = true;
            }
        }
    }

    /// <summary>
    /// Puts the ball back at its start point at rest and reactivates it, since each building hit
    /// deactivates it; the ignore rule with batasPlayer is set again once the ball is active.
    /// </summary>
    void ResetBall()
    {
        ball.transform.position = ballStartPos;
        ballRb.linearVelocity = Vector2.zero;
        ballRb.angularVelocity = 0f;
        ball.SetActive(true);
        Physics2D.IgnoreCollision(ball.GetComponent<Collider2D>(), batasPlayer, true);
    }

    void LaunchBallRandom()
    {
        // Random.Range(0, 2) returns 0 or 1, so x is -1 or 1 and y lies in [-0.5, 0.5); after
        // normalizing, the speed is exactly initialBallSpeed. For (1, 0.5) the length is about
        // 1.118, giving direction (0.894, 0.447) and velocity about (5.37, 2.68) at speed 6, so
        // the ball leaves at most about 26.6 degrees off horizontal.
        Vector2 dir = new Vector2(Random.Range(0, 2) == 0 ? -1f : 1f, Random.Range(-0.5f, 0.5f)).normalized;
        ballRb.linearVelocity = dir * initialBallSpeed;
    }

    void Update()
    {
        // The countdown runs only during live play; when it reaches zero the ball is reset and
        // relaunched without anyone scoring.
        if (gameActive && timerActive)
        {
            timer -= Time.deltaTime;
            // Clamped so the display never shows a negative time on the last frame.
            if (timer < 0f) timer = 0f;
            UpdateTimeUI(timer);
            if (timer <= 0f)
            {
                // Reset ball and launch in a new random direction when timer runs out
                ResetBall();
                LaunchBallRandom();
                timer = roundTime;
                UpdateTimeUI(timer);
            }
        }
        if (gameActive)
        {
            // Cap ball speed to prevent too fast movement
            if (ballRb.linearVelocity.magnitude > maxBallSpeed)
            {
                // Rescales only the length: a velocity of (16, 12) has magnitude 20 and becomes
                // (0.8, 0.6) times 15, which is (12, 9).
                ballRb.linearVelocity = ballRb.linearVelocity.normalized * maxBallSpeed;
            }
        }
        // R works whenever play is not live, including the delay after a hit; OnRematchClicked
        // stops that pending coroutine first.
        if (!gameActive && Input.GetKeyDown(KeyCode.R))
        {
            OnRematchClicked();
        }
        // Debug menang langsung
        if (Input.GetKeyDown(KeyCode.G))
        {
            if (gameOverPanelController) gameOverPanelController.ShowPanel("Debug Win!");
        }
    }

    void UpdateScoreUI()
    {
        Debug.Log($"UpdateScoreUI: score1={score1}, score2={score2}");
        if (score1Text) score1Text.text = score1.ToString();
        if (score2Text) score2Text.text = score2.ToString();
    }

    void UpdateTimeUI(float t)
    {
        Debug.Log($"UpdateTimeUI: time={t}");
        if (timeText)
        {
            // Rounds up, so 29.2 seconds shows "30" and 0.4 shows "01"; the "00" format pads
            // single digits to two places.
            int seconds = Mathf.CeilToInt(t);
            timeText.text = seconds.ToString("00");
        }
    }

    void OnEnable()
    {
        // The event is static, so OnDisable removes the handler again to stop a disabled or
        // destroyed controller from receiving hits.
        BallCollision.OnBallHitBuilding += OnBallHitBuilding;
    }
    void OnDisable()
    {
        BallCollision.OnBallHitBuilding -= OnBallHitBuilding;
    }

    /// <summary>
    /// A house (building1) scores for score2 and a tower (building2) scores for score1; a hit while
    /// play is stopped, or on an already destroyed building, changes nothing. Each branch returns,
    /// so at most one building is handled per call. The ball is stopped, moved onto the building
    /// and hidden. The coroutine started here runs up to its first wait at once, so gameActive is
    /// already false when the handler returns.
    /// </summary>
    void OnBallHitBuilding(GameObject building, GameObject hitter)
    {
        Debug.Log($"OnBallHitBuilding called for: {building.name} by {hitter.name}");
        if (!gameActive) return;

        for (int i = 0; i < building1.Length; i++)
        {
            if (building == building1[i] && !building1Destroyed[i])
            {
                Collider2D col = building1[i].GetComponent<Collider2D>();
                if (col) col.enabled = false;
                Rigidbody2D rb = building1[i].GetComponent<Rigidbody2D>();
                if (rb) rb.simulated = false;
                ballRb.linearVelocity = Vector2.zero;
                ballRb.angularVelocity = 0f;
                ball.transform.position = building.transform.position;
                building1Animators[i].SetTrigger($"H{i+1}_isHit");
                building1Destroyed[i] = true;
                score2 += 1;
                UpdateScoreUI();
                timer = roundTime;
                UpdateTimeUI(timer);
                // Wait for hit animation to finish before playing Destroy animation
                StartCoroutine(HandleBuildingDestroyed(building1Animators[i], 1, i));
                ball.SetActive(false);
                if (audioSource && buildingDestroyedSound)
                {
                    audioSource.PlayOneShot(buildingDestroyedSound);
                }
                return;
            }
        }
        for (int i = 0; i < building2.Length; i++)
        {
            if (building == building2[i] && !building2Destroyed[i])
            {
                Collider2D col = building2[i].GetComponent<Collider2D>();
                if (col) col.enabled = false;
                Rigidbody2D rb = building2[i].GetComponent<Rigidbody2D>();
                if (rb) rb.simulated = false;
                ballRb.linearVelocity = Vector2.zero;
                ballRb.angularVelocity = 0f;
                ball.transform.position = building.transform.position;
                building2Animators[i].SetTrigger($"T{i+1}_isHit");
                building2Destroyed[i] = true;
                score1 += 1;
                UpdateScoreUI();
                timer = roundTime;
                UpdateTimeUI(timer);
                // Wait for hit animation to finish before playing Destroy animation
                StartCoroutine(HandleBuildingDestroyed(building2Animators[i], 2, i));
                ball.SetActive(false);
                if (audioSource && buildingDestroyedSound)
                {
                    audioSource.PlayOneShot(buildingDestroyedSound);
                }
                return;
            }
        }
    }

    /// <summary>
    /// Stops play, waits resetDelay seconds (1.5 by default) in scaled time, then shows the
    /// building's ruined state and checks both destroyed arrays. When every house is down the
    /// Goblin side wins, and when every tower is down the Knight side wins; play then stays stopped
    /// until a rematch. Otherwise the ball is reset and relaunched, and the timer restarts.
    /// </summary>
    IEnumerator HandleBuildingDestroyed(Animator buildingAnimator, int buildingGroup, int index)
    {
        gameActive = false;
        timerActive = false;
        // Pastikan bola tetap di tempat saat animasi destroy
        ballRb.linearVelocity = Vector2.zero;
        yield return new WaitForSeconds(resetDelay);

        // Trigger destroy animation
        if (buildingGroup == 1)
        {
            buildingAnimator.SetTrigger($"H{index+1}_isDestroy");
        }
        else
        {
            // Towers skip any trigger and jump straight to their destroyed state, the same state
            // ResetBuildings uses.
            buildingAnimator.Play($"tower{index+1}DestroyIdle");
        }
        
        // Cek menang/kalah
        bool all1Destroyed = true, all2Destroyed = true;
        for (int i = 0; i < building1Destroyed.Length; i++) if (!building1Destroyed[i]) all1Destroyed = false;
        for (int i = 0; i < building2Destroyed.Length; i++) if (!building2Destroyed[i]) all2Destroyed = false;
        if (all1Destroyed)
        {
            winner = "Goblin Win!";
            if (gameOverPanelController)
            {
                gameOverPanelController.ShowPanel(winner);
            }
        }
        else if (all2Destroyed)
        {
            winner = "Knight Win!";
            if (gameOverPanelController)
            {
                gameOverPanelController.ShowPanel(winner);
            }
        }
        if (!all1Destroyed && !all2Destroyed)
        {
            ResetBall();
            LaunchBallRandom();
            gameActive = true;
            timer = roundTime;
            timerActive = true;
            UpdateTimeUI(timer);
        }
    }

    /// <summary>
    /// Clearing the flags here is what lets StartGame's ResetBuildings restore every building;
    /// StartGame also zeroes the scores and sets both flags again after its one-second wait.
    /// </summary>
    public void OnRematchClicked()
    {
        // A hit's pending relaunch must not run into the new match
        StopAllCoroutines();
        // Reset isDestroyed state for all buildings
        for (int i = 0; i < building1Destroyed.Length; i++) building1Destroyed[i] = false;
        for (int i = 0; i < building2Destroyed.Length; i++) building2Destroyed[i] = false;
        score1 = 0;
        score2 = 0;
        UpdateScoreUI();
        timer = roundTime;
        timerActive = true;
        UpdateTimeUI(timer);
        // Hide GameOverPanelController panel on rematch
        if (gameOverPanelController)
        {
            gameOverPanelController.HidePanel();
        }
        StartCoroutine(StartGame());
    }
    
    /// <summary>
    /// Plays the gameplay background music
    /// </summary>
    public void PlayBackgroundMusic()
    {
        // Starts only when the music is not already playing, so the calls from Start and StartGame
        // do not restart it; after StopBackgroundMusic it plays the clip from the beginning.
        if (musicSource != null && backgroundMusic != null && !musicSource.isPlaying)
        {
            musicSource.clip = backgroundMusic;
            musicSource.Play();
            Debug.Log("Playing background music");
        }
    }
    
    /// <summary>
    /// Pauses the background music
    /// </summary>
    public void PauseBackgroundMusic()
    {
        if (musicSource != null && musicSource.isPlaying)
        {
            musicSource.Pause();
            Debug.Log("Paused background music");
        }
    }
    
    /// <summary>
    /// Resumes the background music
    /// </summary>
    public void ResumeBackgroundMusic()
    {
        // A time above zero tells a paused clip from a stopped one, since stopping rewinds to the
        // start; a stopped clip stays silent.
        if (musicSource != null && !musicSource.isPlaying && musicSource.time > 0)
        {
            musicSource.UnPause();
            Debug.Log("Resumed background music");
        }
    }
    
    /// <summary>
    /// Stops the background music
    /// </summary>
    public void StopBackgroundMusic()
    {
        if (musicSource != null)
        {
            musicSource.Stop();
            Debug.Log("Stopped background music");
        }
    }
}
