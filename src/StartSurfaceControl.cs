/*
 * Drives the title screen: Start stores the loading object in GameData, reads the saved audio
 * settings and hides the menu buttons. It then removes the click-to-start overlay straight away
 * and plays the intro, in which the buttons reappear and rotate to rest. Button clicks lead to the
 * level chooser, settings, help or GameData.MoreGames, and Escape on Android quits. The order in
 * Start matters: HideButton must run before OnClickScreen, because ShowMovie scales the buttons
 * back to full size.
 */
using UnityEngine;
using System.Collections;

public class StartSurfaceControl : MonoBehaviour {

	public tk2dSprite buttonBackground;
	public tk2dUIItem b_ClickScreen;
	public tk2dUIItem b_StartGame;
	public tk2dUIItem b_MoreGame;
	public tk2dUIItem b_Setting;
	public tk2dUIItem b_Help;

	public GameObject loadingPlayerPrefs;

	void Start () 
	{
		GameData.loadingPlayerPrefs = loadingPlayerPrefs;
		ReadPlayerPrefs();
		HideButton();
		OnClickScreen();
	}
	
	void Update () 
	{
		if(Application.platform==RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
		{
			Quit();
		}
	}

	void OnEnable()
	{
		b_ClickScreen.OnClick 	+= OnClickScreen;
		b_StartGame.OnClick 	+= StartGame;
		b_MoreGame.OnClick 		+= GameData.MoreGames;
		b_Setting.OnClick 		+= Setting;
		b_Help.OnClick			+= OnHelp;
	}

	void OnDisable()
	{
		b_ClickScreen.OnClick 	-= OnClickScreen;
		b_StartGame.OnClick		-= StartGame;
		b_MoreGame.OnClick		-= GameData.MoreGames;
		b_Setting.OnClick		-= Setting;
		b_Help.OnClick			-= OnHelp;
	}

	private void StartGame()
	{
		if(GameData.isOnSound)
		{
			// Stops the main camera's music so only the click sound is heard.
			Camera.main.audio.Stop();
			b_StartGame.audio.volume = GameData.soundValue;
			b_StartGame.audio.Play();
			// The 1.5-second wait lets the click sound play before the scene changes; with sound
			// off, the scene loads after a zero wait.
			StartCoroutine(WaitAndLoadChooseLevel(1.5f));

		}
		else
		{
			StartCoroutine(WaitAndLoadChooseLevel(0.0f));
		}
	}

	public IEnumerator WaitAndLoadChooseLevel(float sec)
	{
		yield return new WaitForSeconds(sec);
		Application.LoadLevel("ChooseLevel");
	}
	
	private void Setting()
	{
		Application.LoadLevel("Setting");
		Debug.Log("Setting");
	}

	private void OnHelp()
	{
		Debug.Log("Help");
		Application.LoadLevel("Help");
	}

	private void Quit()
	{
		Application.Quit();
	}
	
	private void ReadPlayerPrefs()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			GameData.isPC = false;
		}
		
		if( Application.systemLanguage == SystemLanguage.English)
		{
			GameData.isEnglisgVersion	= true;
		}
		else
		{
			GameData.isEnglisgVersion 	= true;
		}
		
		// The default of 2.0 counts as on when nothing has been saved. A stored value above 1.001
		// means on, because the settings screen adds 1 to the level when a setting is enabled. The
		// level itself is not restored, since both volumes are reset to 1.0.
		float sound = PlayerPrefs.GetFloat("SoundValue",2.0f);

		if( sound>1.001f) 
			GameData.isOnSound = true;  
		else
			GameData.isOnSound = false;
		GameData.soundValue = 1.0f;

		float bgm = PlayerPrefs.GetFloat("BgmValue",2.0f);
		
		if( bgm>1.001f) 
			GameData.isOnBgm = true;
		else
			GameData.isOnBgm = false;
		GameData.bgmValue = 1.0f;
		
		Camera.main.audio.mute = !GameData.isOnBgm;
		Camera.main.audio.volume = GameData.bgmValue;
		
	}
	
	private IEnumerator ShowMovie()
	{
		float m_time	= 1.5f;
		buttonBackground.transform.localScale 	= new Vector3(1.0f,1.0f,1.0f);
		b_StartGame.transform.localScale		= new Vector3(1.0f,1.0f,1.0f);
		b_Help.transform.localScale 			= new Vector3(1.0f,1.0f,1.0f);
		b_Setting.transform.localScale			= new Vector3(1.0f,1.0f,1.0f);
		b_MoreGame.transform.localScale			= new Vector3(1.0f,1.0f,1.0f);
	
		// iTween rotates each item to zero rotation over 1.5 seconds. The coroutine only yields
		// once and does not wait for the tweens to finish.
		iTween.RotateTo(buttonBackground.gameObject,new Vector3(0.0f, 0.0f, 0.0f),m_time);
		iTween.RotateTo(b_StartGame.gameObject,		new Vector3(0.0f, 0.0f, 0.0f),m_time);
		iTween.RotateTo(b_Help.gameObject,			new Vector3(0.0f, 0.0f, 0.0f),m_time);
		iTween.RotateTo(b_Setting.gameObject,		new Vector3(0.0f, 0.0f, 0.0f),m_time);
		iTween.RotateTo(b_MoreGame.gameObject,		new Vector3(0.0f, 0.0f, 0.0f),m_time);

		yield return new WaitForSeconds(0.0f);
	}	
	
	private void HideButton()
	{
		buttonBackground.transform.localScale	= new Vector3(0.0f,0.0f,0.0f);
		b_StartGame.transform.localScale		= new Vector3(0.0f,0.0f,0.0f);
		b_Help.transform.localScale 			= new Vector3(0.0f,0.0f,0.0f);
		b_Setting.transform.localScale			= new Vector3(0.0f,0.0f,0.0f);
		b_MoreGame.transform.localScale			= new Vector3(0.0f,0.0f,0.0f);
	}

	private void OnClickScreen()
	{
		// Once destroyed, the overlay is gone for the rest of this scene.
		Destroy(b_ClickScreen.gameObject);
		StartCoroutine(ShowMovie());
	}	
}
