/*
 * Runs the in-race overlay screens: a pause menu, a steering-sensitivity screen, a race-finished
 * screen and a game-over screen, all drawn with Unity's immediate-mode GUI. Update finds the
 * player car and its checkpoint component, detects the finish from the lap count, toggles pause
 * from input, sets Time.timeScale to 0 while a menu or end screen is up, runs the death countdown
 * and loads whatever scene index is stored in loadLevel. OnGUI reads the shared flags display,
 * controldisplay, displayRaceOVer and m_bDisplayGameOver, and draws the matching screen. Its
 * buttons only change those flags or set loadLevel, and the next Update acts on them. Score and
 * experience are stored in PlayerPrefs.
 */
using System;
using UnityEngine;

[Serializable]
public class pauseMenu : MonoBehaviour
{
	public bool display;

	[NonSerialized]
	public static int steer = 10;

	public GUISkin s1;

	public Texture blackTexture;

	public GameObject playerCar;

	public playerCheckpoints carp;

	public bool leaveTimeScaleAlone;

	/// <summary>
	/// The race counts as finished when carp.GetLap() - 1 equals this value. For example, with 3
	/// the finish fires once GetLap returns 4.
	/// </summary>
	public int lapCount = 3;

	/// <summary>
	/// Seconds from OnPlayerDeath to OnGameOver.
	/// </summary>
	public float deathTime = 5f;

	public GUITexture resumeGameTexture;

	public GUITexture restartGameTexture;

	public GUITexture mainMenuTexture;

	public Rect raceFinishedTextRect = new Rect(160f, 120f, 600f, 80f);

	public Rect gameOverTextRect = new Rect(-300f, 120f, 600f, 80f);

	/// <summary>
	/// These rects are in the scaled, translated GUI space set up by GUI.matrix. Negative x lies
	/// left of that origin.
	/// </summary>
	public Rect scoreTextRect = new Rect(-300f, 160f, 600f, 80f);

	public Rect highScoreTextRect = new Rect(-300f, 200f, 600f, 80f);

	public Rect experienceTextRect = new Rect(-300f, 240f, 600f, 80f);

	public Rect highScoreNotificationTextRect = new Rect(-300f, 280f, 600f, 80f);

	public Rect bikeUnlockNotificationTextRect = new Rect(-300f, 320f, 600f, 80f);

	public Rect levelUnlockNotificationTextRect = new Rect(-300f, 360f, 600f, 80f);

	/// <summary>
	/// Bonus added to the player's score for finishing in position 1 or 2. Any other position adds
	/// 0.
	/// </summary>
	public int firstPlacePoints = 2000;

	public int secondPlacePoints = 1000;

	public float physicsTimeStep = 0.02f;

	public bool displayRaceOVer;

	private bool controldisplay;

	private bool changedscore;

	private bool m_bDisplayGameOver;

	/// <summary>
	/// True only for the first GameOver draw after OnGameOver, so experience is saved once and not
	/// every frame.
	/// </summary>
	private bool m_bUpdateStatistics;

	private int m_iHighScore;

	/// <summary>
	/// Experience at scene start. Totals are always computed from this base, so repeated saves
	/// write the same value instead of adding up.
	/// </summary>
	private int m_iPreviousExperience;

	/// <summary>
	/// Zero means no countdown is running.
	/// </summary>
	private float curDeathTime;

	private ACInput input;

	private Matrix4x4 screenMatrix;

	private bool isLoadingLevel;

	/// <summary>
	/// A value of -1 means no load is pending. Any other value is a scene index that Update loads.
	/// </summary>
	private int loadLevel = -1;

	/// <summary>
	/// Reference width. The GUI scale is Screen.width / 960, so a screen 1920 wide gives a scale of
	/// 2.
	/// </summary>
	private float nativeWidth = 960f;

	private float nativeHeight = 640f;

	private float actualHorizontal;

	private float guiRatio;

	private Vector3 GUIsF = Vector3.zero;

	private bool showAdsOnPause;

	public void OnApplicationPause(bool paused)
	{
		// When the app is sent to the background, the pause menu is opened, unless an end screen
		// is already showing.
		if (paused && !IsGameOver())
		{
			display = true;
		}
	}

	public void initScreenMatrix()
	{
		// Scales x and y separately. For example, 1920x1280 gives a scale of (2, 2, 1).
		screenMatrix = Matrix4x4.Scale(new Vector3(Screen.width / nativeWidth, Screen.height / nativeHeight, 1f));
	}

	public void InitializeScreenMatrix()
	{
		actualHorizontal = Screen.width;
		// Uses width only, so the scale is uniform and the aspect ratio is kept.
		guiRatio = actualHorizontal / nativeWidth;
		GUIsF = new Vector3(guiRatio, guiRatio, 1f);
	}

	public void Awake()
	{
		InitializeScreenMatrix();
		m_iHighScore = PlayerPrefs.GetInt("Player Score");
		m_iPreviousExperience = PlayerPrefs.GetInt("Player XP");
		// Requires a scene object tagged "Input" that carries ACInput.
		input = (GameObject.FindWithTag("Input").GetComponent(typeof(ACInput)) as ACInput);
	}

	public void Update()
	{
		if (playerCar == null)
		{
			// Searched for every frame until a car tagged "player" exists.
			playerCar = GameObject.FindWithTag("player");
			if (playerCar)
			{
				carp = (playerCar.GetComponentInChildren(typeof(playerCheckpoints)) as playerCheckpoints);
			}
		}
		else if (carp && !displayRaceOVer && lapCount == carp.GetLap() - 1)
		{
			// Set once, so the finish audio and ads fire a single time.
			displayRaceOVer = true;
			ranking ranking = (ranking)GameObject.FindWithTag("level control").GetComponent(typeof(ranking));
			ranking.playFinishAudio();
			Globals.showAds();
		}
		if (input.GetPause())
		{
			// Toggles, so the same pause input both opens and closes the menu.
			display = !display;
		}
		// isLoadingLevel keeps time running during a scene load even though a menu flag is still
		// set.
		if ((display || IsGameOver()) && !isLoadingLevel)
		{
			Time.timeScale = 0f;
		}
		else
		{
			Time.timeScale = 1f;
		}
		if (curDeathTime != 0f)
		{
			// Counts down in steps of Time.deltaTime, which is zero while timeScale is 0,
			// so the death timer stalls whenever the pause menu is open. It is clamped to 0 so the
			// exact-zero test below fires OnGameOver once.
			curDeathTime = Mathf.Max(curDeathTime - Time.deltaTime, 0f);
			if (curDeathTime == 0f)
			{
				OnGameOver();
			}
		}
		if (loadLevel > -1)
		{
			// Once loading starts, the test above always takes the timeScale = 1 branch.
			isLoadingLevel = true;
			Time.timeScale = 1f;
			Application.LoadLevel(loadLevel);
		}
	}

	public void OnGUI()
	{
		GUI.skin = s1;
		if (display)
		{
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), blackTexture);
			// Moves the GUI origin to the screen centre minus 140 scaled pixels. At width 1920 and
			// scale 2, x = 960 - 280 = 680.
			GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2 - 140f * GUIsF.x, GUIsF.y, 0f), Quaternion.identity, GUIsF);
			// Ads are shown once per pause. Only the Resume button clears this flag.
			if (!showAdsOnPause)
			{
				showAdsOnPause = true;
				Globals.showAds();
			}
			if (GUI.Button(new Rect(-200f, 300f, 200f, 200f), mainMenuTexture.texture))
			{
				Time.timeScale = 1f;
				loadLevel = 0;
				Globals.hideAds();
			}
			if (GUI.Button(new Rect(21f, 300f, 200f, 200f), restartGameTexture.texture))
			{
				staticscript.goStatic = false;
				Time.timeScale = 1f;
				// Restart reloads the current scene index.
				loadLevel = Application.loadedLevel;
				Globals.hideAds();
			}
			if (GUI.Button(new Rect(242f, 300f, 200f, 200f), resumeGameTexture.texture))
			{
				showAdsOnPause = false;
				display = false;
				Globals.hideAds();
			}
			// Swaps the pause menu for the controls screen. Both flags are changed so that only
			// one of the two draws.
			if (GUI.Button(new Rect(21f, 520f, 200f, 30f), "CONTROLS"))
			{
				display = false;
				controldisplay = true;
			}
		}
		if (controldisplay)
		{
			controls();
		}
		if (displayRaceOVer)
		{
			// End screens clear display on every GUI pass, so the pause menu cannot draw over
			// them.
			display = false;
			raceOver();
		}
		if (m_bDisplayGameOver)
		{
			display = false;
			GameOver();
		}
	}

	public void controls()
	{
		// Update sets timeScale to 1 when display is false and the game is not over, so this
		// screen freezes time again on each GUI pass.
		Time.timeScale = 0f;
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), blackTexture);
		GUI.Label(new Rect(280f, 120f, 600f, 80f), "Car Steering Sensivity");
		// The slider returns a float, which is rounded. For example, 7.6 becomes 8.
		steer = Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(310f, 180f, 200f, 30f), steer, 0f, 12f));
		// Resume goes back to the race and BACK goes back to the pause menu. Both store the chosen
		// value.
		if (GUI.Button(new Rect(310f, 260f, 200f, 30f), "Resume Game"))
		{
			controldisplay = false;
			PlayerPrefs.SetInt("pauseMenusteer", steer);
		}
		if (GUI.Button(new Rect(310f, 300f, 200f, 30f), "< BACK"))
		{
			display = true;
			controldisplay = false;
			PlayerPrefs.SetInt("pauseMenusteer", steer);
		}
	}

	public void OnGameOver()
	{
		// Sets both flags. IsGameOver then stays true, which holds time at 0.
		m_bUpdateStatistics = (m_bDisplayGameOver = true);
		Globals.showAds();
		Globals.showFullScreenAd();
	}

	public void GameOver()
	{
		Time.timeScale = 0f;
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), blackTexture);
		GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2 - 140f * GUIsF.x, GUIsF.y, 0f), Quaternion.identity, GUIsF);
		GUI.Label(new Rect(-300f, 120f, 200f, 80f), "GAME OVER");
		GameObject levelControl = GameObject.FindWithTag("level control");
		if (levelControl)
		{
			int playerScore = (levelControl.GetComponent(typeof(ranking)) as ranking).GetPlayerScore();
			// The first pass after OnGameOver saves the new experience total that it shows.
			int iNewExperience = m_iPreviousExperience + playerScore;
			if (m_bUpdateStatistics)
			{
				PlayerPrefs.SetInt("Player XP", iNewExperience);
			}
			GUI.Label(scoreTextRect, string.Concat("SCORE  ", playerScore));
			GUI.Label(highScoreTextRect, string.Concat("HIGH SCORE  ", m_iHighScore));
			GUI.Label(experienceTextRect, string.Concat("EXPERIENCE  ", iNewExperience));
		}
		if (GUI.Button(new Rect(-200f, 300f, 200f, 200f), mainMenuTexture.texture))
		{
			Time.timeScale = 1f;
			loadLevel = 0;
			Globals.hideAds();
		}
		if (GUI.Button(new Rect(242f, 300f, 200f, 200f), restartGameTexture.texture))
		{
			Time.timeScale = 1f;
			loadLevel = Application.loadedLevel;
			Globals.hideAds();
		}
		// Cleared after each draw, so only the first draw after OnGameOver saves experience.
		m_bUpdateStatistics = false;
	}

	public void onRaceOver()
	{
		displayRaceOVer = true;
		GameObject levelControl = GameObject.FindWithTag("level control");
		if (levelControl)
		{
			int placePoints = 0;
			// Example: a score of 1500 in position 2 gives a raceScore of 2500.
			if (1 == carp.posi)
			{
				placePoints = firstPlacePoints;
			}
			else if (2 == carp.posi)
			{
				placePoints = secondPlacePoints;
			}
			int playerScore = (levelControl.GetComponent(typeof(ranking)) as ranking).GetPlayerScore();
			int raceScore = playerScore + placePoints;
			int iNewExperience = m_iPreviousExperience + raceScore;
			int highScore = PlayerPrefs.GetInt("Player Score");
			// The stored high score is only ever raised.
			if (raceScore > highScore)
			{
				PlayerPrefs.SetInt("Player Score", raceScore);
			}
			PlayerPrefs.SetInt("Player XP", iNewExperience);
			int bikeUnlockCount = PlayerPrefs.GetInt("Bike unlock count");
			// Scans the bike indices from 3 up to the stored count for the first one whose XP
			// threshold lies above the previous experience and at or below the new total, and
			// exits there.
			for (int i = 3; i <= bikeUnlockCount; i++)
			{
				if (m_iPreviousExperience >= PlayerPrefs.GetInt("Bike unlock XP " + i) || iNewExperience < PlayerPrefs.GetInt("Bike unlock XP " + i))
				{
					continue;
				}
				return;
			}
		}
	}

	public void raceOver()
	{
		Time.timeScale = 0f;
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), blackTexture);
		GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2 - 140f * GUIsF.x, GUIsF.y, 0f), Quaternion.identity, GUIsF);
		GUI.Label(new Rect(-300f, 120f, 200f, 80f), "Race Finished");
		GameObject levelControl = GameObject.FindWithTag("level control");
		if (levelControl)
		{
			int placePoints = 0;
			if (1 == carp.posi)
			{
				placePoints = firstPlacePoints;
			}
			else if (2 == carp.posi)
			{
				placePoints = secondPlacePoints;
			}
			int playerScore = (levelControl.GetComponent(typeof(ranking)) as ranking).GetPlayerScore();
			// Example: previous experience 4000, score 1500 and first place (2000) give 7500.
			int iNewExperience = m_iPreviousExperience + (playerScore + placePoints);
			int highScore = PlayerPrefs.GetInt("Player Score");
			GUI.Label(scoreTextRect, string.Concat("SCORE  ", playerScore + placePoints));
			GUI.Label(highScoreTextRect, string.Concat("HIGH SCORE  ", m_iHighScore));
			// Compares with the stored high score. That value is updated only when onRaceOver runs
			// from the button below, so the notice stays visible until then.
			if (playerScore + placePoints > highScore)
			{
				GUI.Label(highScoreNotificationTextRect, "YOU GOT A HIGH SCORE!");
			}
			// Written on every GUI pass, always with the same total, because the base is
			// m_iPreviousExperience.
			PlayerPrefs.SetInt("Player XP", iNewExperience);
			int bikeUnlockCount = PlayerPrefs.GetInt("Bike unlock count");
			for (int i = 3; i <= bikeUnlockCount; i++)
			{
				// Example: a threshold of 5000, previous experience 4000 and a new total of 7500
				// cross the threshold, so the notice shows.
				if (m_iPreviousExperience < PlayerPrefs.GetInt("Bike unlock XP " + i) && iNewExperience >= PlayerPrefs.GetInt("Bike unlock XP " + i))
				{
					GUI.Label(bikeUnlockNotificationTextRect, "YOU UNLOCKED A NEW BIKE!");
					break;
				}
			}
			if (carp.posi == 1)
			{
				// A first-place finish raises the unlocked level to the next scene index, never lowers it.
				PlayerPrefs.SetInt("Level unlock", Math.Max(PlayerPrefs.GetInt("Level unlock"), Application.loadedLevel + 1));
				GUI.Label(levelUnlockNotificationTextRect, "YOU UNLOCKED A NEW LEVEL!");
			}
		}
		// The only button here also calls onRaceOver, which saves the high score and experience
		// before the menu scene loads.
		if (GUI.Button(new Rect(21f, 300f, 200f, 200f), mainMenuTexture.texture))
		{
			Time.timeScale = 1f;
			loadLevel = 0;
			Globals.hideAds();
			onRaceOver();
		}
	}

	public bool IsGameOver()
	{
		// Either end screen counts as game over. Update keeps time frozen and OnApplicationPause
		// does not open the pause menu.
		return displayRaceOVer || m_bDisplayGameOver;
	}

	public void OnPlayerDeath()
	{
		// Starts the countdown, or restarts it from the full deathTime if called again.
		curDeathTime = deathTime;
	}

	public bool IsActive()
	{
		return display;
	}

	public void Main()
	{
	}
}
