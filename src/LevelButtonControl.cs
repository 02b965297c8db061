/*
 * Shows one level-select button's state: on enable it takes the level number from the button's
 * name, reads that level's saved star grade from PlayerPrefs, and sets the three star sprites plus
 * the lock and digit sprites to match. SetButtonEnable decides whether the button can be clicked
 * and subscribes LoadLevel, which stores the level in GameData and starts the delayed scene load.
 * OnDisable removes that subscription.
 */
using UnityEngine;

public class LevelButtonControl : MonoBehaviour {
	private int level = -1;
	private int grade = -1;
	public tk2dUIItem button;
	public tk2dSprite lockLevel;
	public tk2dSprite one;
	public tk2dSprite ten;
	public tk2dSprite star1;
	public tk2dSprite star2;
	public tk2dSprite star3;

	void OnEnable ()
	{
		// Everything after the first seven characters of the button's name must be digits: a
		// seven-character prefix followed by "12" gives level 12, and any other text makes ToInt32
		// throw.
		level = System.Convert.ToInt32(button.name.Substring(7));

		if(GameData.isDebugVersioin)
			grade = PlayerPrefs.GetInt("DebugLevel"+level.ToString(),-1);
		else
			grade = PlayerPrefs.GetInt("Level"+level.ToString(),-1);

		switch(grade)
		{
			// -1 means no saved grade. The level can still be played if it is level 1 or the
			// previous level has a grade above 0; otherwise it is locked and its stars are scaled
			// to nothing. Grades outside -1..3 match no case and leave the sprites as they were.
			case -1:
				star1.spriteId = star1.GetSpriteIdByName("DarkStar");
				star2.spriteId = star2.GetSpriteIdByName("DarkStar");
				star3.spriteId = star3.GetSpriteIdByName("DarkStar");
				if(level==1 || PlayerPrefs.GetInt("Level"+(level-1).ToString(),-1)>0)
				{
					SetButtonEnable(true);
				}
				else
				{	
					SetButtonEnable(false);
					star1.gameObject.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
					star2.gameObject.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
					star3.gameObject.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
				}
				break;
			
			case 0:
				SetButtonEnable(true);
				star1.spriteId = star1.GetSpriteIdByName("DarkStar");
				star2.spriteId = star2.GetSpriteIdByName("DarkStar");
				star3.spriteId = star3.GetSpriteIdByName("DarkStar");
				break;
			case 1:
				SetButtonEnable(true);
				star1.spriteId = star1.GetSpriteIdByName("LightStar");
				star2.spriteId = star2.GetSpriteIdByName("DarkStar");
				star3.spriteId = star3.GetSpriteIdByName("DarkStar");
				break;
			case 2:
				SetButtonEnable(true);
				star1.spriteId = star1.GetSpriteIdByName("LightStar");
				star2.spriteId = star2.GetSpriteIdByName("LightStar");
				star3.spriteId = star3.GetSpriteIdByName("DarkStar");
				break;
			case 3:
				SetButtonEnable(true);
				star1.spriteId = star1.GetSpriteIdByName("LightStar");
				star2.spriteId = star2.GetSpriteIdByName("LightStar");
				star3.spriteId = star3.GetSpriteIdByName("LightStar");
				break;
		}

		// Debug builds unlock every button after the grade display has been set.
		if( GameData.isDebugVersioin )
		{
			SetButtonEnable(true);
		}
	}

	void OnDisable()
	{
		button.OnClick -= LoadLevel;
	}

	void LoadLevel()
	{
		GameData.currentLevel = level;
		GameData.InstantiateLoading ();
		StartCoroutine( GameData.WaitAndLoadLevel(2.0f) );
	}

	void Start () {
	
	}
	
	void Update () {
	
	}

	void SetButtonEnable(bool flag)
	{
		if(flag)
		{
			lockLevel.renderer.enabled = false;
			lockLevel.gameObject.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
			one.renderer.enabled = true;
			// The tens-digit sprite is only changed for two-digit levels.
			if(level>9)
			{
				ten.renderer.enabled = true;
			}
			
			// Removing before adding leaves exactly one LoadLevel subscription, even though this
			// runs on every enable.
			button.OnClick -= LoadLevel;
			button.OnClick += LoadLevel;
			button.enabled = true;
		}
		else
		{
			one.renderer.enabled = false;
			if(level>9)
			{
				ten.renderer.enabled = false;
			}			

			button.enabled = false;
		}
		
	}

}
