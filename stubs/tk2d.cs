// A stand-in for 2D Toolkit's buttons and sprites (a paid engine add-on that can't be had here),
// written from its callers only: a click for the host, a sprite's id in the collection the scene
// hands it, and a toggle button.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event System.Action OnClick;

	// The host's tap: only an enabled item whose object is active in the scene answers it.
	public void SimulateClick()
	{
		if(enabled && gameObject.activeInHierarchy && Engine.scene.Contains(gameObject) && OnClick != null)
			OnClick();
	}
}

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	public string[] collection = new string[0];

	public int GetSpriteIdByName(string name)
	{
		return System.Array.IndexOf(collection, name);
	}
}

public class tk2dUIToggleButton : tk2dUIItem
{
	public event System.Action<tk2dUIToggleButton> OnToggle;
	private bool isOn;

	public tk2dUIToggleButton()
	{
		OnClick += () => IsOn = !IsOn;
	}

	public bool IsOn
	{
		get { return isOn; }
		set
		{
			if(isOn == value) return;
			isOn = value;
			if(OnToggle != null) OnToggle(this);
		}
	}
}
