/*
 * Runs the in-race HUD and the end-of-run dialogs of a bike game through Unity's immediate-mode
 * GUI. Start loads textures from Resources, caches the screen size in the static w and h, and lays
 * out the boost HUD relative to screen width. OnGUI then redraws on each GUI event from boolean
 * flags (ShowDialog, MainDialog, PauseDialog, ShowHUD, isLoading), which Update, AddDollars,
 * BikeCrashed, the coroutines and button clicks set. Coin pickups fill a static boost meter that
 * SetHUD drains while boost is held. After a crash, time is frozen with Time.timeScale 0 and a
 * name dialog or game-over dialog appears, while scores go to PlayerPrefs and, through form posts,
 * to a remote leaderboard.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

/// <summary>
/// The NonSerialized fields are static, so they keep their values across Application.LoadLevel. A
/// reloaded scene builds a new instance of this class, but it does not build new statics.
/// </summary>
[Serializable]
public class GameGUI : MonoBehaviour
{
	public GUIStyle MainGUI;

	private GameObject target;

	/// <summary>
	/// These are cached once in Start. Every layout rect is derived from them, so a later change of
	/// resolution is not reflected.
	/// </summary>
	[NonSerialized]
	private static int w;
	[NonSerialized]
	private static int h;

	/// <summary>
	/// The multiplier label is recomputed from BoostBarsCount in AddDollars and SetHUD: 1 to 6 bars
	/// show "1x", and above 6 it shows BoostBarsCount/6+1.
	/// </summary>
	[NonSerialized]
	private static string BoostCountText = "0x";
	/// <summary>
	/// Coin value gathered toward the next boost bar. Reaching 4 earns a bar and resets it to 0, so
	/// any excess is dropped.
	/// </summary>
	[NonSerialized]
	private static int DollarsCount = 0;
	/// <summary>
	/// The number of lit dots, from 0 to 6. SetHUD lights dots 1 through this value.
	/// </summary>
	[NonSerialized]
	private static int BoostBars = 0;
	/// <summary>
	/// The total bars earned. AddDollars caps it at 594, and it falls by one each time SetHUD
	/// drains a bar.
	/// </summary>
	[NonSerialized]
	private static int BoostBarsCount = 0;

	private string PlayerName = "Player 1";
	private GameObject Ragdoll;
	private bool ShowDialog = false;
	private bool MainDialog = false;
	private bool PauseDialog = false;
	private bool ShowHUD = true;
	private bool isLoading = false;
	/// <summary>
	/// The prompt above the name field. CreatePlayer replaces it when the chosen username is taken.
	/// </summary>
	private string lblString = "Enter Your Name";
	/// <summary>
	/// The bike's speed as an int, set in Update. It turns the speedometer needle in SetHUD.
	/// </summary>
	private int currentSpeed;

	private Texture LoadingTex;
	private Texture PauseDlgTex;
	private Texture GameOverDlgTex;
	private Texture NameDlgTex;

	public GUIStyle ResumeBtnStyle;
	public GUIStyle MenuBtnStyle;
	public GUIStyle RestartBtnStyle;
	public GUIStyle SubmitBtnStyle;
	public GUIStyle SkipBtnStyle;
	public GUIStyle NameTfStyle;

	public GUIStyle PauseBtnStyle;
	public GUIStyle CameraBtnStyle;
	
	public Texture BoostBtnTex;
	public Texture BoostBtnSelectedTex;
	public Texture BoostDotTex;
	public Texture BoostDot1Tex;
	public Texture BoostDot2Tex;
	public Texture BoostDot3Tex;
	public Texture BoostDot4Tex;
	public Texture BoostDot5Tex;
	public Texture BoostDot6Tex;
	
	private Texture SpeedMeterNeedle;
	private Texture SpeedMeterBackground;
	private Texture NearMissBgTex;

	/// <summary>
	/// BoostHudRect is in screen coordinates. The other rects here are drawn inside
	/// GUI.BeginGroup(BoostHudRect), so they are relative to its corner.
	/// </summary>
	private Rect BoostLabelRect;
	private Rect BoostHudRect;
	private Rect BoostBtnRect;
	private Rect BoostDot1Rect;
	private Rect BoostDot2Rect;
	private Rect BoostDot3Rect;
	private Rect BoostDot4Rect;
	private Rect BoostDot5Rect;
	private Rect BoostDot6Rect;

	
	public GameObject mainCamera;
	public CameraSmoothFollow cameraScript;
	/// <summary>
	/// CrashTime is stored on the first BikeCrashed call only, guarded by CrashTimeNoted. It starts
	/// the 10-second fallback for showing the dialog.
	/// </summary>
	private float CrashTime;
	private bool CrashTimeNoted = false;
	private bool ShowDollarsPopup = false;
	private bool DrawDollarsLabel = false;
	/// <summary>
	/// Set by BonusDollars and cleared by AddDollars, so a score milestone pays at most one bonus
	/// until the next coin pickup.
	/// </summary>
	private bool BonusShowed = false;
	
	private string DollarsToDisplay;
	private LTRect DollarStartRect;
	/// <summary>
	/// DollarPopupRect is the rect LeanTween moves and fades. DollarEndRect supplies only its x and
	/// y as the move target.
	/// </summary>
	private LTRect DollarPopupRect;
	private LTRect DollarEndRect;
	
	private string Scoreoid_GameID = "YOUR_SCOREOID_GAME_ID";
	private string Scoreoid_API_Key = "YOUR_SCOREOID_API_KEY";
	
	public AudioClip PickCoinAudio;
	public AudioClip ClickAudio;

	/// <summary>
	/// Counts SetHUD calls made while boost is held. At 50 it resets and one bar is drained, so the
	/// drain rate follows how often OnGUI runs.
	/// </summary>
	public int timeCount = 0;

	public virtual void Start ()
	{
		AdsManager.GetInstance().InitiateAds();

		w = Screen.width;
		h = Screen.height;

		// The bike is found by the name in GameControl.PlayerBike. Update reads target.rigidbody
		// each frame, so a null here throws there.
		target = GameObject.Find(GameControl.PlayerBike);
		// Runs alongside the rest of the setup. The top score it caches feeds the game-over
		// dialog.
		StartCoroutine(GetBestScore());

		SpeedMeterNeedle = Resources.Load("Needle") as Texture;
		SpeedMeterBackground = Resources.Load("SpeedMeter") as Texture;
		NearMissBgTex = Resources.Load("NearMiss") as Texture;
		
		PauseBtnStyle.normal.background = Resources.Load("Pause") as Texture2D;
		PauseBtnStyle.hover.background = Resources.Load("PauseSelected") as Texture2D;
		PauseBtnStyle.active.background = Resources.Load("PauseSelected") as Texture2D;
		
		CameraBtnStyle.normal.background = Resources.Load("Camera") as Texture2D;
		CameraBtnStyle.hover.background = Resources.Load("CameraSelected") as Texture2D;
		CameraBtnStyle.active.background = Resources.Load("CameraSelected") as Texture2D;

		LoadingTex = Resources.Load("LoadingBg") as Texture;
		PauseDlgTex = Resources.Load("PauseDlgBg") as Texture;
		GameOverDlgTex = Resources.Load("GameOverBg") as Texture;
		NameDlgTex = Resources.Load("PopupNameBg") as Texture;
		
		ResumeBtnStyle.normal.background = Resources.Load("ResumeOff") as Texture2D;
		ResumeBtnStyle.hover.background = Resources.Load("ResumeOn") as Texture2D;
		ResumeBtnStyle.active.background = Resources.Load("ResumeOn") as Texture2D;
		
		MenuBtnStyle.normal.background = Resources.Load("MenuOff") as Texture2D;
		MenuBtnStyle.hover.background = Resources.Load("MenuOn") as Texture2D;
		MenuBtnStyle.active.background = Resources.Load("MenuOn") as Texture2D;
		
		RestartBtnStyle.normal.background = Resources.Load("RestartOff") as Texture2D;
		RestartBtnStyle.hover.background = Resources.Load("RestartOn") as Texture2D;
		RestartBtnStyle.active.background = Resources.Load("RestartOn") as Texture2D;
		
		SubmitBtnStyle.normal.background = Resources.Load("SubmitOff") as Texture2D;
		SubmitBtnStyle.hover.background = Resources.Load("SubmitOn") as Texture2D;
		SubmitBtnStyle.active.background = Resources.Load("SubmitOn") as Texture2D;
		
		SkipBtnStyle.normal.background = Resources.Load("SkipOff") as Texture2D;
		SkipBtnStyle.hover.background = Resources.Load("SkipOn") as Texture2D;
		SkipBtnStyle.active.background = Resources.Load("SkipOn") as Texture2D;

		NameTfStyle.normal.background = Resources.Load("TextBg") as Texture2D;
		
		// This is a square of side 0.25w, inset 0.01w from the right and bottom edges. With w=1000
		// and h=600 it is (740, 340, 250, 250), and its bottom edge is at 590.
		BoostHudRect = new Rect(w-0.26F*w, h-0.26F*w, 0.25F*w, 0.25F*w);
		int width = (int)BoostHudRect.width;

		// The rects use the truncated int width. For width 250 the label is (100, 175, 125, 50)
		// inside the group.
		BoostLabelRect = new Rect(0.4F*width, 0.7F*width, 0.5F*width, 0.2F*width);
		BoostBtnRect = new Rect(0.4F*width, 0.30F*width, 0.5F*width, 0.69F*width);
		BoostDot1Rect = new Rect(0.26F*width, 0.8F*width, 0.11F*width, 0.11F*width);
		BoostDot2Rect = new Rect(0.195F*width, 0.615F*width, 0.11F*width, 0.11F*width);
		BoostDot3Rect = new Rect(0.22F*width, 0.44F*width, 0.11F*width, 0.11F*width);
		BoostDot4Rect = new Rect(0.31F*width, 0.30F*width, 0.11F*width, 0.11F*width);
		BoostDot5Rect = new Rect(0.48F*width, 0.22F*width, 0.11F*width, 0.11F*width);
		BoostDot6Rect = new Rect(0.68F*width, 0.24F*width, 0.11F*width, 0.11F*width);
		
		BoostBtnTex = Resources.Load("Boost") as Texture;
		BoostBtnSelectedTex = Resources.Load("BoostSelected") as Texture;
		BoostDotTex = Resources.Load("BoostDot") as Texture;
		BoostDot1Tex = Resources.Load("BoostDot1") as Texture;
		BoostDot2Tex = Resources.Load("BoostDot2") as Texture;
		BoostDot3Tex = Resources.Load("BoostDot3") as Texture;
		BoostDot4Tex = Resources.Load("BoostDot4") as Texture;
		BoostDot5Tex = Resources.Load("BoostDot5") as Texture;
		BoostDot6Tex = Resources.Load("BoostDot6") as Texture;

		mainCamera = GameObject.Find("Camera");
		// Found by string name with "as", so a missing component leaves this null, and the camera
		// button in SetHUD then throws.
		cameraScript = mainCamera.transform.GetComponent("CameraSmoothFollow") as CameraSmoothFollow;
		
		// Each popup starts at screen centre and moves up to 0.3h.
		DollarStartRect = new LTRect(0.5F*w, 0.5F*h, 0.2F*w, 0.1F*w);
		DollarPopupRect = new LTRect(0.5F*w, 0.5F*h, 0.2F*w, 0.1F*w);
		DollarEndRect = new LTRect(0.5F*w, 0.3F*h, 0.2F*w, 0.1F*w);
	}
	
	public virtual void Update()
	{
		// This starts a new BikeCrashed coroutine on every frame while crashed. Each run checks
		// the ragdoll only once, so the repeated starts act as polling.
		if(GameControl.GetInstance().isCrashed)
		{
			StartCoroutine(BikeCrashed());
		}

		currentSpeed = (int)(target.rigidbody.velocity.magnitude);

		Touch[] touches = Input.touches;

		foreach (Touch touch in touches)
		{
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				// Touch positions have their origin at the bottom left, but GUI rects have theirs
				// at the top left, so y is flipped before the hit test.
				Vector2 inputpos = new Vector2 (touch.position.x, Screen.height - touch.position.y);
				// Any touch still active inside the boost square turns boost on.
				if (BoostHudRect.Contains (inputpos))
					GameControl.isBoosted = true;

			}
			else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				GameControl.isBoosted = false;
		}

	}

	/// <summary>
	/// Every pickup adds score once, whatever the amount, and adds the full amount as coins. It
	/// also advances the boost meter and starts the popup.
	/// </summary>
	public virtual void AddDollars (int dollars)
	{
		GameControl.GetInstance ().AddScore ();
		GameControl.GetInstance ().AddCoins (dollars);
		
		DollarsCount += dollars;

		if (DollarsCount >= 4) {
			DollarsCount = 0;

			// This cap keeps the multiplier text at most 594/6+1 = "100x".
			if(BoostBarsCount < 594)
				BoostBarsCount++;

			// BoostBars runs 1 to 6 and then wraps to 0 on the seventh bar, while BoostBarsCount
			// keeps rising.
			if(BoostBars < 6)
				BoostBars++;
			else
				BoostBars = 0;

			if(BoostBarsCount > 6)
			{
				// Integer division sets the multiplier. 7 bars give "2x" and 13 give "3x".
				int count = (BoostBarsCount / 6) + 1;
				BoostCountText = count + "x";
			}
			else if(BoostBarsCount > 0 && BoostBarsCount <= 6)
				BoostCountText = "1x";
		}
		
		DollarsToDisplay = "+"+dollars+"$";
		DrawDollarsLabel = true;
		ShowDollarsPopup = true;
		// This re-arms the milestone bonus check that runs when the popup ends.
		BonusShowed = false;
		mainCamera.audio.PlayOneShot(PickCoinAudio);
	}
	
	/// <summary>
	/// The first call records the crash time and shows an ad. Calls after that find the rider's
	/// ragdoll from the bike name. Later calls freeze time and show the dialog, either 2 seconds
	/// after the ragdoll slows below 1 unit/s or once 10 seconds have passed since the crash.
	/// </summary>
	public virtual IEnumerator BikeCrashed ()
	{
		if(!CrashTimeNoted)
		{
			CrashTime = Time.time;
			CrashTimeNoted = true;
			AdsManager.ShowAd();
		}
		
		// For a bike name not listed here, Ragdoll stays null, so this coroutine never opens the
		// dialog.
		if(Ragdoll==null)
		{
			if(GameControl.PlayerBike == "HayabusaBike")
				Ragdoll = GameObject.Find("HayabusaRagdoll(Clone)/bike_riding_char_Reference");
			else if(GameControl.PlayerBike == "HayabusaBikeBlue")
				Ragdoll = GameObject.Find("HayabusaFemaleRagdoll(Clone)/ridergirl_character_Reference");
			else if(GameControl.PlayerBike == "HarleyVRodDef")
				Ragdoll = GameObject.Find("OutlawBikerRagdoll(Clone)/outlawbiker_character_Reference");
			else if(GameControl.PlayerBike == "HarleyVRodRed")
				Ragdoll = GameObject.Find("OutlawHelmetRagdoll(Clone)/outlawbiker_character_Reference");
		}
		else if(Ragdoll.transform.rigidbody.velocity.magnitude < 1)
		{
			// WaitForSeconds counts scaled time, so coroutines still waiting when timeScale
			// reaches 0 stay suspended. Only one of them needs to finish to show the dialog.
			yield return new WaitForSeconds(2);
			Time.timeScale = 0;
			ShowDialog = true;
			AudioListener.pause = true;
		}
		else if(Ragdoll.transform.rigidbody.velocity.magnitude >= 1 && (Time.time - CrashTime) > 10)
		{
			Time.timeScale = 0;
			ShowDialog = true;
			AudioListener.pause = true;
		}
	}
	
	/// <summary>
	/// LeanTween calls this when the popup fade ends. DollarStartRect is never tweened, so copying
	/// it puts the next popup back at the centre.
	/// </summary>
	public virtual void DollarsAnimFinished ()
	{
		DollarPopupRect = new LTRect(DollarStartRect.rect.x, DollarStartRect.rect.y, DollarStartRect.rect.width, DollarStartRect.rect.height);
		DrawDollarsLabel = false;
		
		// Reaching a milestone score pays a bonus once. The bonus popup ends later through this
		// same method, but BonusShowed then blocks a repeat. For example, score 20 pays 10, and
		// when the bonus popup ends the score is still 20 but no second payment follows.
		if (GameControl.score == 20 && !BonusShowed)
			BonusDollars(10);
		else if (GameControl.score == 30 && !BonusShowed)
			BonusDollars(10);
		else if (GameControl.score == 50 && !BonusShowed)
			BonusDollars(20);
		else if (GameControl.score == 70 && !BonusShowed)
			BonusDollars(25);
		else if (GameControl.score == 100 && !BonusShowed)
			BonusDollars(50);
	}
	
	/// <summary>
	/// Adds coins but not score, then reuses the popup path. Its flags make OnGUI start a fresh
	/// tween.
	/// </summary>
	public virtual void BonusDollars (int dollars)
	{
		BonusShowed = true;
		GameControl.GetInstance().AddCoins(dollars);
		DollarsToDisplay = "Bonus " + dollars + "$";
		DrawDollarsLabel = true;
		ShowDollarsPopup = true;
	}

	public virtual void OnGUI ()
	{
		if (DrawDollarsLabel) {
			MainGUI.fontSize = 60;
			MainGUI.normal.textColor = Color.white;
			GUI.Label(DollarPopupRect.rect, DollarsToDisplay, MainGUI);
			
			// ShowDollarsPopup is consumed on the first GUI event, so the tweens start once per
			// popup rather than on every redraw.
			if (ShowDollarsPopup) {
				LeanTween.move (DollarPopupRect, new Vector2 (DollarEndRect.rect.x, DollarEndRect.rect.y), 1.0F).setEase (LeanTweenType.easeOutQuad);
				// Completing the fade calls DollarsAnimFinished, which hides the label and resets
				// the rect.
				LeanTween.alpha (DollarPopupRect, 0, 1.0F).setOnComplete (DollarsAnimFinished);
				ShowDollarsPopup = false;
			}
		}

		// Puts GUI.color alpha back to 1, so the widgets drawn afterward are opaque whatever alpha
		// was set before.
		Color guiColor = GUI.color;
		guiColor.a = 1.0F;
		GUI.color = guiColor;
			
		if (ShowDialog) {
			ShowHUD = false;

			int prevScored = 0;
			int score = GameControl.score;
			
			// With no stored best yet, the current score is stored and prevScored stays 0, so any
			// positive score counts as a new best below.
			if(PlayerPrefs.HasKey(GameControl.BEST_SCORE_KEY))
				prevScored = PlayerPrefs.GetInt(GameControl.BEST_SCORE_KEY);
			else
			{
				PlayerPrefs.SetInt(GameControl.BEST_SCORE_KEY, GameControl.score);
				PlayerPrefs.Save();
			}

			// When offline, the name dialog is skipped and the game-over dialog shows straight
			// away.
			if(CheckInternet())
			{
				if(PlayerPrefs.GetInt(GameControl.PLAYER_EXISTS_KEY) == 1)
				{
					// The score is sent only if it beats the local best. In the same pass, the
					// MainDialog block stores it as the new best, so later GUI events do not send
					// it again.
					if(prevScored < score)
						StartCoroutine("SendScore", PlayerPrefs.GetString(GameControl.PLAYER_NAME_KEY));

					MainDialog = true;
				}	
				else if(!MainDialog){
					// A square of side 0.5w, centred horizontally and placed by its width. With
					// w=1000 and h=600 it is (250, 50, 500, 500).
					Rect MainRect = new Rect(0.5F * w - (0.5F * w) * 0.5F, 0.5F * h - (0.5F * w) * 0.5F, 0.5F * w, 0.5F*w);
					
					int gw = (int)MainRect.width;
					int gh = (int)MainRect.height;
					
					GUI.BeginGroup (MainRect);
					
					GUI.DrawTexture(new Rect(0, 0, gw, gw), NameDlgTex);
					
					MainGUI.normal.textColor = Color.white;
					GUI.Label (new Rect (0.3F * gw, 0.35F * gh, 0.2F * gw, 0.1F * gw), lblString, MainGUI);
					
					PlayerName = GUI.TextField (new Rect (0.08F * gw, 0.45F * gh, 0.85F * gw, 0.1F * gw), PlayerName, NameTfStyle);

					bool SubmitClicked = GUI.Button (new Rect (0.5F * gw, 0.70F * gh, 0.38F * gw, 0.156F * gw),string.Empty, SubmitBtnStyle);
					if (SubmitClicked) {
						mainCamera.audio.PlayOneShot(ClickAudio);
						// CreatePlayer runs asynchronously. The name dialog stays up until it
						// succeeds and sets MainDialog.
						StartCoroutine (CreatePlayer (PlayerName));
					}
					bool SkipClicked = GUI.Button (new Rect (0.1F * gw, 0.70F * gh, 0.38F * gw, 0.156F * gw),string.Empty, SkipBtnStyle);
					if (SkipClicked) {
						mainCamera.audio.PlayOneShot(ClickAudio);
						MainDialog = true;
					}
					GUI.EndGroup ();
				}
			}
			else
				MainDialog = true;
			if(MainDialog){
				if(prevScored < score)
					PlayerPrefs.SetInt(GameControl.BEST_SCORE_KEY, score);

				string CoinsText = "" + GameControl.coins;
				string ScoreText = "" + score;
				// The best shown is the larger of the stored best and this run's score.
				string BestScoreText = "" + (prevScored>score?prevScored:score);
				// Taken from the cache that GetBestScore fills. PlayerPrefs.GetInt returns 0 while
				// nothing is cached.
				string TopScoreText = "" + PlayerPrefs.GetInt(GameControl.GAME_BESTSCORE_KEY);
				Rect MainRect = new Rect(0.5F * w - (0.5F * w) * 0.5F, 0.5F * h - (0.5F * w) * 0.5F, 0.5F * w, 0.5F*w);
				
				int gw = (int)MainRect.width;
				int gh = (int)MainRect.height;
				
				GUI.BeginGroup (MainRect);
				
				GUI.DrawTexture(new Rect(0, 0, gw, gw), GameOverDlgTex);

				MainGUI.normal.textColor = Color.cyan;
				MainGUI.alignment = TextAnchor.MiddleLeft;

				GUI.Label(new Rect(0.5F*gw, 0.29F*gh, 0.2F*gw, 0.1F*gw), CoinsText, MainGUI);
				GUI.Label(new Rect(0.59F*gw, 0.38F*gh, 0.2F*gw, 0.1F*gw), ScoreText, MainGUI);
				GUI.Label(new Rect(0.52F*gw, 0.48F*gh, 0.2F*gw, 0.1F*gw), BestScoreText, MainGUI);
				GUI.Label(new Rect(0.48F*gw, 0.64F*gh, 0.2F*gw, 0.1F*gw), TopScoreText, MainGUI);
				
				bool MenuClicked = GUI.Button (new Rect (0.1F * gw, 0.75F * gh, 0.35F * gw, 0.14F * gw),string.Empty, MenuBtnStyle);
				if (MenuClicked) {
					mainCamera.audio.PlayOneShot(ClickAudio);
					// timeScale is restored before the scene changes, since the dialog froze it.
					// SaveCoins reads GameControl.coins, so it runs before ResetGameData.
					Time.timeScale = 1;
					ShowDialog = false;
					MainDialog = false;
					isLoading = true;
					SaveCoins ();
					GameControl.ResetGameData ();
					AdsManager.ShowAd();
					Application.LoadLevel(0);
				}
				bool TryClicked = GUI.Button (new Rect (0.57F * gw, 0.75F * gh, 0.35F * gw, 0.14F * gw),string.Empty, RestartBtnStyle);
				
				if (TryClicked) {
					mainCamera.audio.PlayOneShot(ClickAudio);
					Time.timeScale = 1;
					ShowDialog = false;
					MainDialog = false;
					isLoading = true;
					SaveCoins ();
					GameControl.ResetGameData ();
					Application.LoadLevel(2);
				}
				GUI.EndGroup ();
			}
		}
		
		if (PauseDialog) {
			// Both the background and the buttons are sized from the group's own width and height.
			Rect PauseRect = new Rect(0.5F * w - (0.45F * w) * 0.5F, 0.5F * h - (0.53F * w) * 0.5F, 0.55F * w, 0.47F*w);
			GUI.BeginGroup (PauseRect);
			int pw = (int)PauseRect.width;
			int ph = (int)PauseRect.height;
			GUI.DrawTexture(new Rect(0, 0, pw, ph), PauseDlgTex);

			bool ResumeClicked = GUI.Button (new Rect (0.33F * pw, 0.30F * ph, 0.35F*pw, 0.15F*pw),string.Empty, ResumeBtnStyle);
			if (ResumeClicked) {
				mainCamera.audio.PlayOneShot(ClickAudio);
				Time.timeScale = 1;
				PauseDialog = false;
				ShowHUD = true;
				// Audio resumes only if the volume setting is on. Otherwise it stays paused after
				// resuming.
				if(GameControl.GetInstance().VolumeOn)
					AudioListener.pause = false;
			}
			bool MenuClicked = GUI.Button (new Rect (0.33F * pw, 0.5F * ph, 0.35F*pw, 0.15F*pw),string.Empty, MenuBtnStyle);
			// Unlike the game-over menu button, this loads level 1 and does not call SaveCoins.
			if (MenuClicked) {
				mainCamera.audio.PlayOneShot(ClickAudio);
				Time.timeScale = 1;
				PauseDialog = false;
				isLoading = true;
				GameControl.ResetGameData();
				AdsManager.ShowAd();
				Application.LoadLevel(1);
			}
			bool RestartClicked = GUI.Button (new Rect (0.33F * pw, 0.7F * ph, 0.35F*pw, 0.15F*pw),string.Empty, RestartBtnStyle);
			if (RestartClicked) {
				mainCamera.audio.PlayOneShot(ClickAudio);
				PauseDialog = false;
				isLoading = true;
				Time.timeScale = 1;
				GameControl.ResetGameData();
				Application.LoadLevel(2);
			}
			GUI.EndGroup ();
		}
		
		// The HUD is drawn only when no dialog has cleared ShowHUD.
		if (ShowHUD)
			SetHUD ();
		
		// The loading screen is drawn last so it covers everything for the frames before the scene
		// load.
		if (isLoading)
			ShowLoading ();
	}

	/// <summary>
	/// Adds this run's coins to the stored total. For example, a stored 120 plus 30 from this run
	/// gives 150. Calling it twice in one run adds the coins twice.
	/// </summary>
	public virtual void SaveCoins () 
	{		
		int myCoins = GameControl.coins + PlayerPrefs.GetInt (GameControl.COINS_KEY);
		PlayerPrefs.SetInt (GameControl.COINS_KEY, myCoins);

		PlayerPrefs.Save ();
	}

	public virtual void SetHUD ()
	{
		bool isBoosted = GameControl.isBoosted;

		MainGUI.fontSize = 25;
		// The score panel is a square of side 0.15w at the top-left corner.
		Rect PickableHudRect = new Rect(0.01F*w, 0.01F*h, 0.15F*w, 0.15F*w);

		GUI.BeginGroup(PickableHudRect);
		float width = PickableHudRect.width;
		GUI.DrawTexture(new Rect(0, 0, width, width), NearMissBgTex);

		MainGUI.normal.textColor = Color.cyan;
		MainGUI.fontSize = 40;
		MainGUI.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(0.39F*width, 0.45F*width, 0.2F*width, 0.12F*width), ""+GameControl.score, MainGUI);
		GUI.EndGroup();

			
		bool PauseButtonClicked = GUI.Button (new Rect (w - 0.12F * w, 0.01F * h, 0.1F * w, 0.1F * w), string.Empty, PauseBtnStyle);
		if (PauseButtonClicked) {
			mainCamera.audio.PlayOneShot(ClickAudio);
			AudioListener.pause = true;
			PauseDialog = true;
			ShowHUD = false;
			// Freezing time also stops the boost drain and the physics until Resume sets timeScale
			// back to 1.
			Time.timeScale = 0;
		}
			
		bool SwitchCamera = GUI.Button (new Rect (0.16F * w, 0.01F * h, 0.1F * w, 0.1F * w), string.Empty, CameraBtnStyle);
		if (SwitchCamera) {
			mainCamera.audio.PlayOneShot(ClickAudio);
			// Toggles between a far view (height 5, distance 10) and a closer per-bike view. The
			// exact comparison with 5 works because the far view assigns exactly 5. After a crash,
			// the button can only return to the far view.
			if(cameraScript.height == 5 && !GameControl.GetInstance().isCrashed)
			{
				if(GameControl.PlayerBike == "HayabusaBike" || GameControl.PlayerBike == "HayabusaBikeBlue"){
					cameraScript.height = 3.5F;
					cameraScript.distance = -0.5F;
				}
				else if(GameControl.PlayerBike == "HarleyVRodDef" || GameControl.PlayerBike == "HarleyVRodRed"){
					cameraScript.height = 3.2F;
					cameraScript.distance = -0.1F;
				}
					
				cameraScript.TransformPosZ = 50;
			}
			else{
				cameraScript.height = 5;
				cameraScript.distance = 10;
				cameraScript.TransformPosZ = 0;
			}
		}

		GUI.BeginGroup (BoostHudRect);

		MainGUI.normal.textColor = Color.black;
		MainGUI.fontSize = 40;
		GUI.Label (BoostLabelRect, BoostCountText, MainGUI);

			
		if (isBoosted) {
			GUI.DrawTexture(BoostBtnRect, BoostBtnSelectedTex);
			// Holding boost changes the speed limits only while bars remain, but the button still
			// shows as pressed.
			if(BoostBarsCount > 0)
				GameControl.SetSpeedLimits(0.5f);

			timeCount++;

			if(timeCount >= 50)
			{
				timeCount = 0;
				
				// A lit dot is drained first. When none are lit and more than 6 bars remain, one
				// bar refills all 6 dots. For example, BoostBars 0 with BoostBarsCount 13 becomes
				// 12 and 6. With 0 dots and 6 or fewer bars, nothing drains.
				if(BoostBars > 0)
				{
					BoostBarsCount--;
					BoostBars--;
				}
				else if(BoostBars == 0 && BoostBarsCount > 6)
				{
					BoostBarsCount--;
					BoostBars = 6;
				}
				
				if(BoostBarsCount > 6)
				{
					int count = (BoostBarsCount / 6) + 1;
					BoostCountText = count + "x";
				}
				else if(BoostBarsCount > 0 && BoostBarsCount <= 6)
					BoostCountText = "1x";
				else
					BoostCountText = "0x";	
			}

		} else
			GUI.DrawTexture (BoostBtnRect, BoostBtnTex);
			
		// Dots light cumulatively. BoostBars n draws dots 1 to n with their own textures and the
		// rest with the plain dot.
		if(BoostBars == 0)
		{
			GUI.DrawTexture (BoostDot1Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot2Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot3Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot4Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot5Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot6Rect, BoostDotTex);
		}
		else if(BoostBars == 1)
		{
			GUI.DrawTexture (BoostDot1Rect, BoostDot1Tex);
			GUI.DrawTexture (BoostDot2Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot3Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot4Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot5Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot6Rect, BoostDotTex);
		}
		else if(BoostBars == 2)
		{
			GUI.DrawTexture (BoostDot1Rect, BoostDot1Tex);
			GUI.DrawTexture (BoostDot2Rect, BoostDot2Tex);
			GUI.DrawTexture (BoostDot3Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot4Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot5Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot6Rect, BoostDotTex);
		}
		else if(BoostBars == 3)
		{
			GUI.DrawTexture (BoostDot1Rect, BoostDot1Tex);
			GUI.DrawTexture (BoostDot2Rect, BoostDot2Tex);
			GUI.DrawTexture (BoostDot3Rect, BoostDot3Tex);
			GUI.DrawTexture (BoostDot4Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot5Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot6Rect, BoostDotTex);
		}
		else if(BoostBars == 4)
		{
			GUI.DrawTexture (BoostDot1Rect, BoostDot1Tex);
			GUI.DrawTexture (BoostDot2Rect, BoostDot2Tex);
			GUI.DrawTexture (BoostDot3Rect, BoostDot3Tex);
			GUI.DrawTexture (BoostDot4Rect, BoostDot4Tex);
			GUI.DrawTexture (BoostDot5Rect, BoostDotTex);
			GUI.DrawTexture (BoostDot6Rect, BoostDotTex);
		}
		else if(BoostBars == 5)
		{
			GUI.DrawTexture (BoostDot1Rect, BoostDot1Tex);
			GUI.DrawTexture (BoostDot2Rect, BoostDot2Tex);
			GUI.DrawTexture (BoostDot3Rect, BoostDot3Tex);
			GUI.DrawTexture (BoostDot4Rect, BoostDot4Tex);
			GUI.DrawTexture (BoostDot5Rect, BoostDot5Tex);
			GUI.DrawTexture (BoostDot6Rect, BoostDotTex);
		}
		else if(BoostBars == 6)
		{
			GUI.DrawTexture (BoostDot1Rect, BoostDot1Tex);
			GUI.DrawTexture (BoostDot2Rect, BoostDot2Tex);
			GUI.DrawTexture (BoostDot3Rect, BoostDot3Tex);
			GUI.DrawTexture (BoostDot4Rect, BoostDot4Tex);
			GUI.DrawTexture (BoostDot5Rect, BoostDot5Tex);
			GUI.DrawTexture (BoostDot6Rect, BoostDot6Tex);
		}
		GUI.EndGroup();
		
		
		// The speedometer uses a fixed 200-pixel square and does not scale with the screen.
		GUI.BeginGroup(new Rect(0.03F*w, 0.65F*h, 200, 200));
		Rect SpeedMeterRect = new Rect (0, 0, 200, 200);
		GUI.DrawTexture (SpeedMeterRect, SpeedMeterBackground);
		
		Rect PositionRect = new Rect (94, 25, 12, 80);
		Vector2 pivot = new Vector2 (99.5F, 99.5F); 
		Matrix4x4 tmp = GUI.matrix;
		// The needle angle in degrees is speed*0.78-140. Speed 0 gives -140, 180 gives about 0.4,
		// and 359 gives about 140.
		GUIUtility.RotateAroundPivot ((currentSpeed*0.78F) - 140, pivot);
		GUI.DrawTexture (PositionRect, SpeedMeterNeedle);
		// Restores the matrix so the rotation does not carry over to later GUI drawing.
		GUI.matrix = tmp;
		GUI.EndGroup ();
	}

	public virtual void ShowLoading ()
	{
		GUI.DrawTexture(new Rect(0, 0, w, h), LoadingTex);
		MainGUI.fontSize = 76;
		MainGUI.normal.textColor = Color.white;
		GUI.Label (new Rect (0.5F * w - (0.3F * w) * 0.5F, 0.5F * h - (0.1F * w) * 0.5F, 0.3F * w, 0.1F*w), "Loading...", MainGUI);
	}

	/// <summary>
	/// Registers the typed name with the leaderboard and sends this run's score. If the reply's
	/// error says the username is taken, the dialog stays and the prompt changes. Any other error
	/// text is ignored. Success stores the name and an exists flag in PlayerPrefs, so later runs
	/// skip this dialog and send scores directly.
	/// </summary>
	public virtual IEnumerator CreatePlayer (string PName)
	{
		
		string url = "https://api.scoreoid.com/v1/createPlayer";
		
		WWWForm form = new WWWForm ();
		form.AddField ("api_key", Scoreoid_API_Key);
		form.AddField ("game_id", Scoreoid_GameID);
		form.AddField ("response", "xml");
		form.AddField ("username", PName);
		form.AddField ("score", GameControl.score);
		form.AddField ("unique_id", "2");
		
		WWW www = new WWW (url, form);
		
		yield return www;

		if (www.error == null) {
			
			XmlDocument xml = new XmlDocument ();
			// With no resolver, LoadXml does not fetch external DTDs or entities named in the
			// reply.
			xml.XmlResolver = null;
			xml.LoadXml (www.text);
			XmlNodeList NodesLst = xml.GetElementsByTagName ("error");
			
			if (NodesLst.Count > 0) {
				string Error = NodesLst [0].InnerText;
				
				if (Error.Equals ("A player with that username already exists")) {
					ShowDialog = true;
					lblString = PName+" already exists enter another name.";
				}
			} else {
				Debug.Log ("Request Completed!: " + www.text);
				
				PlayerPrefs.SetString (GameControl.PLAYER_NAME_KEY, PName);
				PlayerPrefs.SetInt (GameControl.PLAYER_EXISTS_KEY, 1);
				PlayerPrefs.Save ();
				
				MainDialog = true;
			}
		} else
			Debug.Log ("WWW Error: " + www.error);
	}

	/// <summary>
	/// Posts this run's score under the stored name. The reply is only logged.
	/// </summary>
	public virtual IEnumerator SendScore (string PName)
	{
		Debug.Log ("Sending Score");
		string url = "https://api.scoreoid.com/v1/createScore";
		
		WWWForm form = new WWWForm ();
		form.AddField ("api_key", Scoreoid_API_Key);
		form.AddField ("game_id", Scoreoid_GameID);
		form.AddField ("response", "xml");
		form.AddField ("username", PName);
		form.AddField ("score", GameControl.score);
		
		WWW www = new WWW (url, form);
		
		yield return www;

		if (www.error == null) {
			Debug.Log ("request completed!: " + www.text);
		} else
			Debug.Log ("WWW Error: " + www.error);
	}

	/// <summary>
	/// Requests one player's record. The reply is only logged.
	/// </summary>
	public virtual IEnumerator GetPlayer ()
	{
		string url = "https://api.scoreoid.com/v1/getPlayer";

		WWWForm form = new WWWForm ();

		form.AddField ("api_key", Scoreoid_API_Key);
		form.AddField ("game_id", Scoreoid_GameID);
		form.AddField ("response", "xml");
		form.AddField ("username", "DefaultPlayer");

		WWW www = new WWW (url, form);
		yield return www;

		if (www.error == null) {
			Debug.Log ("request completed!: " + www.text);
			
		} else
			Debug.Log ("WWW Error: " + www.error);	
		
	}

	/// <summary>
	/// Asks the leaderboard for its single highest entry and caches that player's name and score in
	/// PlayerPrefs for the game-over dialog.
	/// </summary>
	public virtual IEnumerator GetBestScore ()
	{
		string url = "https://api.scoreoid.com/v1/getTopPlayers";

		WWWForm form = new WWWForm ();

		form.AddField ("api_key", Scoreoid_API_Key);
		form.AddField ("game_id", Scoreoid_GameID);
		form.AddField ("response", "xml");
		form.AddField ("limit", "1");
		form.AddField ("order", "DESC");
		
		WWW www = new WWW (url, form);
		yield return www;
		
		if (www.error == null) {
			Debug.Log ("request completed!: " + www.text);
			XmlDocument xml = new XmlDocument ();
			xml.XmlResolver = null;
			xml.LoadXml (www.text);
			
			// Only the first player and score elements are read, since the request asks for the
			// top entry only.
			// An empty leaderboard has no entry, and nothing is cached.
			if (xml.GetElementsByTagName ("player").Count == 0)
				yield break;
			string BestScoredPlayer = xml.GetElementsByTagName ("player")[0].Attributes.GetNamedItem ("username").Value;
			// int.Parse throws on a score attribute that is not numeric, which ends the coroutine
			// before anything is cached.
			int hscore = int.Parse(xml.GetElementsByTagName ("score")[0].Attributes.GetNamedItem ("score").Value);
			
			PlayerPrefs.SetString (GameControl.GAME_BESTSCORED_PLAYER_KEY, BestScoredPlayer);
			PlayerPrefs.SetInt (GameControl.GAME_BESTSCORE_KEY, hscore);
			PlayerPrefs.Save();
		} else
			Debug.Log ("WWW Error: " + www.error);	
	}
	
	public virtual bool CheckInternet ()
	{
		if (Network.player.ipAddress != "0.0.0.0") {
			return true;
		}
		else
			return false;
	}
}
