/*
 * Runs each level as a small state machine: a ready state until the first click, then a play state
 * that forwards per-frame events to subscribing scripts. It switches to a game-over or clear state
 * once the player's events set the matching flag. Start builds the states, wires the end-card
 * buttons, makes sure an Admob object exists, and decides whether to show the first-play help
 * overlay, which pauses time until the next click. Update also handles keys for reopening help,
 * pausing and saving screenshots.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
	
	
	/// <summary>
	/// Base state: a back reference to the controller plus empty per-frame hooks that the concrete
	/// states override.
	/// </summary>
	abstract class GameState{	
		private GameController _gameController;
		public GameController gameController { get{ return _gameController; } set{ _gameController = value; } }
		
		public virtual void Update() {}
		public virtual void FixedUpdate() {}
	}
	
	
	

	public float gameOverHeight = -3.0f;
	public delegate void UpdateHandler();
	public delegate void GameEventHandler();
	
	private GameState readyState;
	private GameState playState;
    private GameState gameOverState;
    private GameState clearState;
	private GameState state;
	private UIController uiController;
	
	/// <summary>
	/// Set by MonkeyController's events. PlayState checks game over first, so game over wins if
	/// both flags are set.
	/// </summary>
	private bool isGameClear;
	private bool isGameOver;
	public LayerMask whatIsUI;

	private GameObject RestartButton;
	private GameObject ExitButton;
	private GameObject NextButton;
	private GameObject admob;

    // 게임 시작 도움말
    private GameObject darkerCamera;
    private bool needHelp;
    private bool isHelping = false;
    private GameObject helper;





	public event UpdateHandler OnPlayingUpdate;
	public event UpdateHandler OnPlayingFixedUpdate;
	public event UpdateHandler OnReadyUpdate;
	public event GameEventHandler OnGameOver;
    public event GameEventHandler OnGameClear;
    

    void Start()
    {
        // Each state is created once and swapped by reference; Update and FixedUpdate only call
        // the current one.
        playState = new PlayState(this);
        gameOverState = new GameOverState(this);
        readyState = new ReadyState(this);
        clearState = new GameClearState(this);
        state = readyState;


        // 게임 종료화면 버튼들 이벤트 등록
        RestartButton = GameObject.Find("/CameraUI/GameCard/Buttons/Trans/Restart");
        ExitButton = GameObject.Find("/CameraUI/GameCard/Buttons/Trans/Exit");
        NextButton = GameObject.Find("/CameraUI/GameCard/Buttons/Trans/Next");

        darkerCamera = GameObject.FindWithTag("MainCamera");
        helper = GameObject.FindWithTag("Helper");
		
		// Uses an existing object tagged Admob if one exists, otherwise instantiates the Admob
		// prefab from Resources.
		admob = GameObject.FindWithTag("Admob");
		if (admob == null) {
			admob = Instantiate(Resources.Load("Admob", typeof(GameObject))) as GameObject;
		}
		AdmobController admobController = admob.GetComponent<AdmobController>();
        GameObject cameraUI = GameObject.FindWithTag("CameraUI");
        // uiController is found here and enabled by PlayState when the level ends.
        if (cameraUI)
        {
            uiController = cameraUI.GetComponent<UIController>();
        }

        RestartButton.GetComponent<UIButton>().OnClick += RestartLevel;
        ExitButton.GetComponent<UIButton>().OnClick += () =>
                                                        {
                                                            Application.LoadLevel("MainScreen");
                                                        };
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player)
        {
            MonkeyController monkeyController = player.GetComponent<MonkeyController>();
            // The player only sets these flags; the state change happens in PlayState on a later
            // Update.
            monkeyController.OnFallDown += () => { isGameOver = true; };
            monkeyController.OnMonkeyReachGuide += () => { isGameClear = true; };
        }


        // 게임 도움말
        if (PlayerPrefs.GetInt("needHelp", 999) == 999 && Application.loadedLevel == 2)
        {
            PlayerPrefs.SetInt("needHelp", 1);
            PlayerPrefs.Save();
        }
        // GetInt defaults to 0 here, so needHelp is false unless the flag was set to 1.
        needHelp = PlayerPrefs.GetInt("needHelp") == 1;
		
		
	}
	
	void Update()
	{
		state.Update();

        // Showing help dims the view, pauses time and stores 0, so later loads skip it. Clearing
        // needHelp keeps the overlay from firing again next frame.
        if (needHelp)
        {
            darkerCamera.GetComponent<CameraController>().Dark();
            helper.GetComponent<HelperController>().Show();
            PlayerPrefs.SetInt("needHelp", 0);
            PlayerPrefs.Save();
            Time.timeScale = 0.0f;
            needHelp = false;                   // 프레임 증가로 이중호출 방지
            isHelping = true;
        }
        // A mouse release while help is showing undims the view, restores normal time and hides
        // the helper.
        if (isHelping && Input.GetKeyUp(KeyCode.Mouse0))
        {
            darkerCamera.GetComponent<CameraController>().UnDark();
            isHelping = false;
            Time.timeScale = 1.0f;
            helper.GetComponent<HelperController>().Hide();
        }

        // A restores the help overlay; Space toggles between a time scale of 0 and 1.
        if (Input.GetKeyDown(KeyCode.A)) needHelp = true;               // DEBUG
        if (Input.GetKeyDown(KeyCode.Space))                            // TIME PAUSE
        {
            if (Time.timeScale == 0.0f)
            {
                Time.timeScale = 1.0f;
            }
            else
            {
                Time.timeScale = 0.0f;
            }
        }

        if (Input.GetKeyDown(KeyCode.C))                                // CAPTURE
        {
            // Screenshots are numbered by the static screenshotCount, which keeps counting across
            // scene reloads: 0.png, 1.png and so on.
            Application.CaptureScreenshot(screenshotCount.ToString() + ".png");
            screenshotCount++;
        }
    }
    private static int screenshotCount = 0;
	
	void FixedUpdate()
	{
		state.FixedUpdate();
	}
	
	/// <summary>
	/// Waiting state: raises OnReadyUpdate every frame and switches to play on the first mouse
	/// press.
	/// </summary>
	private class ReadyState : GameState 
	{
		public ReadyState(GameController _gameController)
		{
			gameController = _gameController;
		}
		
		public override void Update ()
		{
			gameController.OnReadyUpdate();
			if(Input.GetKeyDown(KeyCode.Mouse0)) {
				gameController.state = gameController.playState;
			}
		}
	}
	
	/// <summary>
	/// Playing state: forwards FixedUpdate and Update to subscribers, then checks the end flags.
	/// </summary>
	private class PlayState : GameState
	{
		public PlayState(GameController _gameController)
		{
			gameController = _gameController;
		}
		
		public override void FixedUpdate ()
		{
			if(gameController.OnPlayingFixedUpdate != null) gameController.OnPlayingFixedUpdate();
		}
		
		public override void Update ()
		{
			if(gameController.OnPlayingUpdate != null) gameController.OnPlayingUpdate();
			if(gameController.isGameOver) {
				// The end event is raised once, because the next state's Update does nothing.
				if(gameController.OnGameOver != null) gameController.OnGameOver();
				gameController.state = gameController.gameOverState;
				gameController.uiController.enabled = true;
			}
			else if(gameController.isGameClear) {
                if (gameController.OnGameClear != null) gameController.OnGameClear();
                gameController.state = gameController.clearState;
				gameController.uiController.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// The end states do nothing each frame; afterwards only the card buttons act, by loading a
	/// scene.
	/// </summary>
	private class GameOverState : GameState
	{
		public GameOverState(GameController _gameController)
		{
			gameController = _gameController;
		}
		
		public override void Update ()
		{

		}
	}

    private class GameClearState : GameState
    {
        public GameClearState(GameController _gameController)
        {
            gameController = _gameController;
        }

        public override void Update()
        {
        }
    }

    private class MainScreenState : GameState
    {
        public MainScreenState(GameController _gameController)
        {
            gameController = _gameController;
        }

        public override void Update()
        {
        }
    }

	public void RestartLevel()
    {
        // Reloading the current scene index rebuilds every scene object, including this controller
        // and its states. PlayerPrefs and the static screenshotCount are kept.
        Application.LoadLevel(Application.loadedLevel);
    }
}
