/*
 * Runs the settings screen: two pairs of on/off buttons toggle sound effects and background music
 * held in GameData. Each change mutes the main camera's AudioSource and sets its volume to match,
 * then writes the setting to PlayerPrefs. SetPointer redraws one pair: the off button is scaled to
 * zero while the setting is on and to full size while it is off, and for music it also reapplies
 * mute and volume. The stored float holds both state and level: the level plus 1 when on and the
 * level alone when off. Escape on Android and the back button return to the start screen.
 */
using UnityEngine;

public class SettingControl : MonoBehaviour {

	public tk2dSprite sound;
	public tk2dUIItem soundOn;
	public tk2dUIItem soundOff;
	public tk2dSprite Bgm;
	public tk2dUIItem BgmOn;
	public tk2dUIItem BgmOff;
	private Vector2 begin;
	public tk2dUIItem b_Goback;

	void OnEnable ()
	{
		b_Goback.OnClick += GameData.LoadStartSurface;
		// Both buttons of a pair call the same toggle, so a click on either one flips the state.
		soundOn.OnClick += SetSoundState;
		soundOff.OnClick += SetSoundState;
		BgmOn.OnClick += SetBGMState;
		BgmOff.OnClick += SetBGMState;
	}
	
	void OnDisable()
	{
		b_Goback.OnClick -= GameData.LoadStartSurface;
		soundOn.OnClick -= SetSoundState;
		soundOff.OnClick -= SetSoundState;
		BgmOn.OnClick -= SetBGMState;
		BgmOff.OnClick -= SetBGMState;
	}

	void Start () {
		SetPointer(true);
		SetPointer(false);

		// Music volume is reset to full each time this screen starts, before it is applied to the
		// camera audio.
		GameData.bgmValue = 1.0f;

		Camera.main.audio.mute = !GameData.isOnBgm;

		Camera.main.audio.volume = GameData.bgmValue;
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Application.platform==RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
		{
			GameData.LoadStartSurface();
		}
	}

	private void OnGUI()
	{
	}

	private void SetPointer(bool isSound)
	{
		if(isSound)
		{
			if(GameData.isOnSound)
			{
				soundOff.transform.localScale = new Vector3( 0.0f, 0.0f, 0.0f);
			}
			else
			{
				soundOff.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f);
			}
		}
		else
		{
			if(GameData.isOnBgm)
			{
				BgmOff.transform.localScale = new Vector3( 0.0f, 0.0f, 0.0f);
			}
			else
			{
				BgmOff.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f);
			}

			Camera.main.audio.mute = !GameData.isOnBgm;
			Camera.main.audio.volume = GameData.bgmValue;
		}	
	}

	private void IncreaseSound()
	{
		if(!GameData.isOnSound) SetSoundState();
		// The 0.801 bound lets 0.8 step once more to 1.0 but no further, with slack for float
		// rounding. The 0.4 bound in the decrease methods stops the steps before they reach zero.
		if(GameData.soundValue<0.801)
		{
			GameData.soundValue+=0.2f;
			SetPointer(true);
			SaveSoundSetting();
		}
	}

	private void DecreaseSound()
	{
		if(!GameData.isOnSound) SetSoundState();
		if(GameData.soundValue>0.4)
		{
			GameData.soundValue-=0.2f;
			SetPointer(true);
			SaveSoundSetting();
		}
	}

	private void IncreaseBGM()
	{
		if(!GameData.isOnBgm) SetBGMState();
		if(GameData.bgmValue<0.801)
		{
			GameData.bgmValue+=0.2f;
			SetPointer(false);

			Camera.main.audio.volume = GameData.bgmValue;

			SaveBgmSetting();
		}
	}

	private void DecreaseBGM()
	{
		if(!GameData.isOnBgm) SetBGMState();
		if(GameData.bgmValue>0.4)
		{
			GameData.bgmValue-=0.2f;
			SetPointer(false);

			Camera.main.audio.volume = GameData.bgmValue;

			SaveBgmSetting();
		}
	}

	private void SaveBgmSetting()
	{
		if(GameData.isOnBgm)
		{
			// For example, an enabled level of 0.6 is saved as 1.6 and a disabled one as 0.6.
			PlayerPrefs.SetFloat("BgmValue",GameData.bgmValue+1f);
		}
		else
		{
			PlayerPrefs.SetFloat("BgmValue", GameData.bgmValue);
		}
	}

	private void SaveSoundSetting()
	{
		if(GameData.isOnSound)
		{
			PlayerPrefs.SetFloat("SoundValue",GameData.soundValue+1f);
		}
		else
		{
			PlayerPrefs.SetFloat("SoundValue", GameData.soundValue);
		}
	}

	private void SetSoundState()
	{
		GameData.SetSound(!GameData.isOnSound);
		SetPointer(true);
		SaveSoundSetting();
	}

	private void SetSoundStateOn()
	{
		GameData.SetSound(true);
		SetPointer(true);
		SaveSoundSetting();
	}

	private void SetSoundStateOff()
	{
		GameData.SetSound(false);
		SetPointer(true);
		SaveSoundSetting();
	}

	/// <summary>
	/// Flips music and applies the mute straight away, then redraws the pair and saves.
	/// </summary>
	private void SetBGMState()
	{
		GameData.isOnBgm = !GameData.isOnBgm;
		Camera.main.audio.mute = !GameData.isOnBgm;
		SetPointer(false);
		SaveBgmSetting();
	}

	private void SetBGMStateOn()
	{
		GameData.isOnBgm = true;
		Camera.main.audio.mute = !GameData.isOnBgm;
		SetPointer(false);
		SaveBgmSetting();
	}

	private void SetBGMStateOff()
	{
		GameData.isOnBgm = false;
		Camera.main.audio.mute = !GameData.isOnBgm;
		SetPointer(false);
		SaveBgmSetting();
	}
}
