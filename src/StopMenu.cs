/*
 * Pause menu: Show activates the panel, scales it in with a named iTween and sets GameData.isStop.
 * Hide stops that tween, collapses the panel and clears the flag. Start hides the menu at first,
 * and its buttons continue, retry the level, or go to the level chooser or the start screen.
 */
using UnityEngine;

public class StopMenu : MonoBehaviour {

	public tk2dUIItem continueButton;
	public tk2dUIItem chooseButton;
	public tk2dUIItem retryButton;
	public tk2dUIItem backButton;
	public tk2dSprite textSprite;
	public tk2dUIToggleButton stopButton;

	void OnEnable ()
	{
		backButton.OnClick += GameData.LoadStartSurface;
		chooseButton.OnClick += GameData.LoadChooseLevel;
	}
	
	void OnDisable()
	{
		backButton.OnClick -= GameData.LoadStartSurface;
		chooseButton.OnClick -= GameData.LoadChooseLevel;
	}


	void Start () {
		// These handlers are added once in Start, unlike the back and choose handlers, which are
		// added on enable and removed on disable.
		continueButton.OnClick += ContinueGame;
		retryButton.OnClick += OnReset;
		transform.localScale = new Vector3(0.0f,0.0f,1.0f);
		gameObject.active = false;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void OnReset()
	{
			GameData.Reset();
			// Once the counter reaches six or more, it is cleared and the "loading" scene is
			// loaded instead of reloading the current one.
			if( GameData.showadsdeada>=6 )
			{
				GameData.showadsdeada=0;
				Application.LoadLevel( "loading" );
			}else
				Application.LoadLevel( Application.loadedLevelName );
	}	
	
	public void Show()
	{
		gameObject.active = true;
		transform.localScale = new Vector3( 1.0f,1.0f,1.0f );
		GameData.isStop = true;
		iTween.ScaleTo(gameObject,iTween.Hash("name","stopmenu","time",.3,
		                                      "x",1,"y",1,"EaseType","easeOutBack"));			
	}
	
	private void ContinueGame()
	{
		stopButton.IsOn = true;
	}
	
	public void Hide()
	{
		iTween.StopByName("stopmenu");
		transform.localScale = new Vector3(0.0f,0.0f,1.0f);
		GameData.isStop = false;
		gameObject.active = false;
	}
}
