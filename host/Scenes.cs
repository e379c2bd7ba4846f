/*
 * Builds every scene the host can load in code rather than from saved scene files. Register maps
 * each scene name to a builder, and loading that name runs the builder. Each builder creates
 * objects with Obj, Body and Trigger and attaches game scripts with Add, which fills their fields
 * by reflection from an anonymous object whose property names match the field names. UI is made
 * from Label and UiButton, and audio from Sound and Silent. Some buttons are wired directly with
 * AddListener instead of through fields. Positions and sizes are in world units, with size stored
 * as the transform's scale.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Composes each scene in code, as the editor would have saved it: objects, components, and their
/// fields set as the inspector sets them (private [SerializeField] ones too).
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Scene names must match the names the game's scripts and the load command use. Two names,
        // game3_gameover and GameOver, share the Result builder.
        Engine.RegisterScene("game2_mainmenu", MainMenu);
        Engine.RegisterScene("game2_mode", ModeSelect);
        Engine.RegisterScene("game2_gameplay", Match);
        Engine.RegisterScene("game3_gameplay", FoodGame);
        Engine.RegisterScene("game3_gameover", Result);
        Engine.RegisterScene("GameOver", Result);
        Engine.RegisterScene("book", Book);
        Engine.RegisterScene("book_pages", PageBook);
        Engine.RegisterScene("profiles", Profiles);
        Engine.RegisterScene("dropdown", Dropdown);
    }

    private static void MainMenu()
    {
        // Button and Text sit on the same object, so the label object is what gets the hover
        // effect.
        Button start = UiButton("StartButton", "Start"), exit = UiButton("ExitButton", "Exit");
        Add<IconHoverEffect>(start.gameObject);
        Add<IconHoverEffect>(exit.gameObject);
        // Here GameSceneManager gets only startButton; ModeSelect gives it the mode buttons and
        // Match the main menu button. Fields that are not named keep their defaults.
        Add<GameSceneManager>(Obj("GameSceneManager"), new { startButton = start });
        Add<MainMenuController>(Obj("MainMenuController"), new { exitButton = exit });
        Music();
    }

    private static void ModeSelect()
    {
        Add<GameSceneManager>(Obj("GameSceneManager"), new { coopButton = UiButton("CoopButton", "Coop"), vsAiButton = UiButton("VsAiButton", "Vs AI") });
        Music();
    }

    private static void Music()
    {
        GameObject music = Obj("Music");
        // The AudioSource is added before Game2BackgroundMusic, which fetches it with GetComponent
        // in Awake.
        Sound(music);
        Add<Game2BackgroundMusic>(music);
    }

    /// <summary>
    /// Knight on the left, Goblin on the right, batasPlayer between the halves; the Knight's houses
    /// stand at the left wall and the Goblin's towers at the right.
    /// </summary>
    private static void Match()
    {
        // The ball starts at the centre and is half a unit across.
        GameObject ball = Body("Ball", 0, 0, 0.5f, 0.5f);
        Add<Animator>(ball);
        Add<BallCollision>(ball);
        // The Knight keeps PlayerController's own key defaults, while the Goblin's anonymous
        // object overrides them with the arrow keys and Enter.
        GameObject knight = Player("Knight", -5, ball, new { ball });
        GameObject goblin = Player("Goblin", 5, ball, new { ball, upKey = Key.UpArrow, downKey = Key.DownArrow, leftKey = Key.LeftArrow, rightKey = Key.RightArrow, actionKey = Key.Enter });
        // Every match adds AIController to the Goblin and gives it the Goblin itself as player2.
        Add<AIController>(goblin, new { player2 = goblin, ball });
        // Three buildings stand on each side, at x -8.5 and 8.5. Their outer edges (8.5 + 0.5 = 9)
        // meet the inner faces of the side walls (9.25 - 0.25 = 9).
        GameObject[] houses = Buildings("House", -8.5f), towers = Buildings("Tower", 8.5f);
        // The divider has a collider but no Rigidbody2D. Gameplay receives that collider itself as
        // batasPlayer.
        Collider2D batas = Obj("BatasPlayer", 0, 0, 0.2f, 9).AddComponent<Collider2D>();
        // The walls enclose a 20 by 10 field: top and bottom at y ±4.75, left and right at x
        // ±9.25, each half a unit thick.
        Obj("WallTop", 0, 4.75f, 20, 0.5f).AddComponent<Collider2D>();
        Obj("WallBottom", 0, -4.75f, 20, 0.5f).AddComponent<Collider2D>();
        Obj("WallLeft", -9.25f, 0, 0.5f, 10).AddComponent<Collider2D>();
        Obj("WallRight", 9.25f, 0, 0.5f, 10).AddComponent<Collider2D>();

        // The panel is a child of GameOverUI, and the buttons and winner text are parented to the
        // panel.
        GameObject gameOver = Obj("GameOverUI"), panel = Obj("GameOverPanel", parent: gameOver);
        Button rematch = UiButton("RematchButton", "Rematch", panel), mainMenu = UiButton("MainMenuButton", "Main Menu", panel);
        var panelController = Add<GameOverPanelController>(gameOver, new { panel, winnerText = Label("WinnerText", "", panel) });
        // Gameplay gets both players, both building arrays, the score and timer labels (starting
        // at "0", "0" and "30") and the game-over buttons. It also gets the
        // GameOverPanelController, so that controller has to be created first.
        Add<Gameplay>(Obj("Gameplay"), new
        {
            player1 = knight, player2 = goblin, ball, building1 = houses, building2 = towers, batasPlayer = batas,
            score1Text = Label("Score1Text", "0"), score2Text = Label("Score2Text", "0"), timeText = Label("TimeText", "30"),
            gameOverPanelController = panelController, rematchButton = rematch, mainMenuButton = mainMenu,
        });

        GameObject pausePanel = Obj("PausePanel");
        Label("PauseText", "Paused", pausePanel);
        var pause = Add<Pause>(Obj("Pause"), new { pausePanel });
        // Pause's three buttons are wired with listeners rather than through fields. They are
        // created inside PausePanel, so hiding the panel hides them too.
        UiButton("ResumeButton", "Resume", pausePanel).onClick.AddListener(pause.ResumeGame);
        UiButton("RestartButton", "Restart", pausePanel).onClick.AddListener(pause.RestartGame);
        UiButton("ExitButton", "Exit", pausePanel).onClick.AddListener(pause.ExitToMainMenu);
        // The panel is deactivated last, after its children and listeners are in place, so it
        // starts hidden.
        pausePanel.SetActive(false);
        // This GameSceneManager is given the same Main Menu button that Gameplay received.
        Add<GameSceneManager>(Obj("GameSceneManager"), new { mainMenuButton = mainMenu });
    }

    private static GameObject Player(string name, float x, GameObject ball, object controls)
    {
        // Each player is a 1 by 1 body at y 0. The controls object goes to PlayerController, and
        // hoki always gets the ball.
        GameObject player = Body(name, x, 0, 1, 1);
        Add<Animator>(player);
        Add<PlayerController>(player, controls);
        Add<hoki>(player, new { ball });
        return player;
    }

    /// <summary>
    /// Buildings("House", -8.5f) gives House1, House2 and House3 at y -3, 0 and 3. Each is 1 wide
    /// and 1.5 tall and is tagged Building.
    /// </summary>
    private static GameObject[] Buildings(string name, float x) => new[] { -3f, 0f, 3f }.Select((y, i) =>
    {
        GameObject building = Body($"{name}{i + 1}", x, y, 1, 1.5f);
        building.tag = "Building";
        Add<Animator>(building);
        return building;
    }).ToArray();

    /// <summary>
    /// Food moves left along the belt at y -2.17 from the spawner to the boundary; the characters
    /// stand above it and step down into its path to eat.
    /// </summary>
    private static void FoodGame()
    {
        // The three labels start with empty text.
        Add<GameManager>(Obj("GameManager"), new { scoreText = Label("ScoreText"), targetText = Label("TargetText"), timerText = Label("TimerText") });
        // The spawner sits at x 8, at the belt's height. Its two food objects are prefabs, not
        // scene objects.
        Add<MunculMakanan>(Obj("Spawner", 8, -2.17f), new { obyekMakanan = new[] { Food("Food1"), Food("Food2") } });
        // Orang1 at x 3 eats Food1 and keeps its default controls. Orang2 at x -2 eats Food2 and
        // uses the arrow keys and Enter.
        Character("Orang1", 3, "Food1", "Health1", new { });
        Character("Orang2", -2, "Food2", "Health2", new { upKey = Key.UpArrow, downKey = Key.DownArrow, leftKey = Key.LeftArrow, rightKey = Key.RightArrow, actionKey = Key.Enter });
        // The end boundary is a trigger at x -7, left of both characters, 1 wide and 2 tall around
        // the belt.
        Add<BatasAkhirMakanan>(Trigger(Obj("Batas", -7, -2.17f, 1, 2)));
        GameObject bar = Obj("HealthBar");
        // This HealthBar slider is separate from the per-character Health1 and Health2 bars made
        // in Character.
        Add<HealthManager>(bar, new { healthBarSlider = Bar(bar) });
        Add<QuitGame>(Obj("QuitGame"));
    }

    private static GameObject Food(string tag)
    {
        // Name and tag are both the food tag, the same string Character passes as nameTag and sets
        // on the matching health object.
        GameObject food = Trigger(Body(tag, 0, -2.17f, 0.5f, 0.5f));
        food.tag = tag;
        // A velocity of -3 on x moves the food 3 units a second toward the boundary.
        food.GetComponent<Rigidbody2D>().linearVelocity = new Vector2(-3, 0);
        // MakePrefab takes the food out of the scene, so it is neither found by name nor sent
        // frame messages; only its Instantiate copies take part.
        Engine.MakePrefab(food);
        return food;
    }

    private static void Character(string name, float x, string foodTag, string health, object controls)
    {
        GameObject character = Trigger(Body(name, x, 0, 1, 1));
        // Health1 or Health2 is a separate object with its own slider, tagged with the food tag of
        // its character.
        GameObject healthObject = Obj(health);
        healthObject.tag = foodTag;
        Bar(healthObject);
        // The Animator is created inline and passed as orangAnimator; both the right and wrong
        // sounds use the silent clip.
        Add<DeteksiMakanan>(character, new { nameTag = foodTag, orangAnimator = Add<Animator>(character), audioBenar = Silent(), audioSalah = Silent() });
        Add<PlayerController>(character, controls);
    }

    private static Slider Bar(GameObject go)
    {
        Slider slider = go.AddComponent<Slider>();
        GameObject fill = Obj(go.name + "Fill", parent: go);
        fill.AddComponent<Image>();
        // The slider's fill is a child object with an Image, set as the slider's fillRect.
        slider.fillRect = (RectTransform)fill.transform;
        return slider;
    }

    private static void Result()
    {
        GameObject result = Obj("ResultText");
        // GameOver, its Text and its AudioSource all share the ResultText object. The win and lose
        // sounds are silent.
        Add<GameOver>(result, new { resultText = result.AddComponent<Text>(), audioSource = Sound(result), winSound = Silent(), loseSound = Silent() });
        // The Menu button calls ReturnToMainMenu on a separate WinScreen object.
        UiButton("MenuButton", "Menu").onClick.AddListener(Add<WinScreen>(Obj("WinScreen")).ReturnToMainMenu);
    }

    private static void Book()
    {
        AudioSource audio = Sound(Obj("BookAudio"));
        GameObject book = Obj("Book"), open = Obj("BookObject"), effect = Obj("Efek");
        // Each of the three objects gets a Collider2D so the host's click command can reach it.
        // That command falls back to OnMouseDown on objects with a collider.
        foreach (GameObject go in new[] { book, open, effect }) go.AddComponent<Collider2D>();
        // start and CloseBook receive the same book, open-book, effect and audio objects. start
        // animates Book, and CloseBook animates BookObject plus a separate Animator on Efek.
        Add<start>(book, new { bookAnimator = Add<Animator>(book), BookObject = open, Book = book, efek = effect, AudioStart = audio });
        Add<CloseBook>(open, new { bookAnimator = Add<Animator>(open), efek_animator = Add<Animator>(effect), BookObject = open, Book = book, efek = effect, AudioStart = audio });
    }

    private static void PageBook()
    {
        // Endslide has a CanvasGroup and an end label, and it is handed to both endslidecontroller
        // and Test.
        GameObject endslide = Obj("Endslide");
        endslide.AddComponent<CanvasGroup>();
        Label("EndText", "Selesai", endslide);
        Add<endslidecontroller>(endslide, new { endslide });
        // Makes three pages named "Halaman 1" to "Halaman 3", each with blank sprites and the
        // silent clip as backsound.
        PageData[] pages = Enumerable.Range(1, 3).Select(i => new PageData
        {
            nama = $"Halaman {i}", deskripsi = $"Deskripsi halaman {i}", image = new Sprite(), wilayah = new Sprite(), backsound = Silent(),
        }).ToArray();
        GameObject pageBook = Obj("PageBook");
        Add<Test>(pageBook, new
        {
            bookAnimator = Add<Animator>(pageBook),
            AudioStart = Sound(Obj("AudioStart")), AudioPage = Sound(Obj("AudioPage")), AudioCover = Sound(Obj("AudioCover")),
            namaText = Label("NamaText"), imageUI = Obj("Image").AddComponent<Image>(), imageWilayah = Obj("Wilayah").AddComponent<Image>(),
            deskripsiText = Label("DeskripsiText"), backsoundAudioSource = Sound(Obj("Backsound")),
            pageIndicatorText = Label("PageText"), pageIndicatorText2 = Label("PageText2"), pages, endslide,
        });
        Add<Keluar>(Obj("Keluar"));
    }

    private static void Profiles()
    {
        // Makes three profiles whose page text reads "1 / 3", "2 / 3" and "3 / 3".
        DataProfile[] profiles = Enumerable.Range(1, 3).Select(i => new DataProfile
        {
            profile = new Sprite(), Nama = $"Profil {i}", nim = $"NIM 00{i}", halaman = $"{i} / 3",
        }).ToArray();
        var slides = Add<SlideManager>(Obj("Slides"), new
        {
            profiles, profileImage = Obj("ProfileImage").AddComponent<Image>(),
            namaText = Label("NamaText"), nimText = Label("NimText"), halamanText = Label("HalamanText"),
        });
        // Next and Prev call SlideManager directly.
        UiButton("NextButton", "Next").onClick.AddListener(slides.NextProfile);
        UiButton("PrevButton", "Prev").onClick.AddListener(slides.PreviousProfile);
        Button back = UiButton("BackButton", "Back");
        // pindahSecenes is placed on the Back button itself and targets game2_mainmenu.
        back.onClick.AddListener(Add<pindahSecenes>(back.gameObject, new { sceneName = "game2_mainmenu" }).ChangeScene);
    }

    private static void Dropdown()
    {
        TMP_Dropdown plain = Obj("Dropdown1").AddComponent<TMP_Dropdown>(), withPlaceholder = Obj("Dropdown2").AddComponent<TMP_Dropdown>();
        // The placeholder dropdown is set to index -1 before DropdownSample is added, while the
        // plain one keeps its default.
        withPlaceholder.value = -1;
        var sample = Add<DropdownSample>(Obj("DropdownSample"), new
        {
            text = Obj("ResultText").AddComponent<TextMeshProUGUI>(), dropdownWithoutPlaceholder = plain, dropdownWithPlaceholder = withPlaceholder,
        });
        UiButton("Button", "Submit").onClick.AddListener(sample.OnButtonClick);
    }

    private static GameObject Obj(string name, float x = 0, float y = 0, float width = 1, float height = 1, GameObject parent = null)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        // Width and height are stored as scale, so a 1 by 1 object has scale (1, 1, 1).
        go.transform.localScale = new Vector3(width, height, 1);
        if (parent) go.transform.SetParent(parent.transform);
        return go;
    }

    private static GameObject Body(string name, float x, float y, float width, float height)
    {
        GameObject go = Obj(name, x, y, width, height);
        // A Body gets a Rigidbody2D and a non-trigger Collider2D.
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Collider2D>();
        return go;
    }

    /// <summary>
    /// Reuses the existing collider, as on a Body, or adds one, then marks it as a trigger.
    /// </summary>
    private static GameObject Trigger(GameObject go)
    {
        (go.GetComponent<Collider2D>() ?? go.AddComponent<Collider2D>()).isTrigger = true;
        return go;
    }

    /// <summary>Adds a component and sets the named fields, public or private, as the inspector would.</summary>
    private static T Add<T>(GameObject go, object fields = null) where T : Component
    {
        T component = go.AddComponent<T>();
        // Each property of the anonymous object is matched to an instance field of T with the same
        // name. A name that matches no field gives a null FieldInfo and so a
        // NullReferenceException. Private fields declared in a base class of T are not found.
        foreach (PropertyInfo p in fields?.GetType().GetProperties() ?? new PropertyInfo[0])
            typeof(T).GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, p.GetValue(fields));
        return component;
    }

    private static Text Label(string name, string text = "", GameObject parent = null)
    {
        // Every label is a UI Text, parented only when a parent is given.
        Text label = Obj(name, parent: parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A button is a Label with a Button added, so the object's name and its caption Text belong to
    /// the button.
    /// </summary>
    private static Button UiButton(string name, string label, GameObject parent = null) =>
        Label(name, label, parent).gameObject.AddComponent<Button>();

    private static AudioSource Sound(GameObject go)
    {
        // Every source gets the silent clip, so none is left without a clip.
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Silent();
        return source;
    }

    /// <summary>A silent placeholder clip: the project ships no sounds of its own for these.</summary>
    private static AudioClip Silent() => Resources.Load<AudioClip>("game2_gameplay_sound");
}
