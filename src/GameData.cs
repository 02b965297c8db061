using UnityEngine;
using System.Collections;

public class GameData {

	// A fresh install's values: level 1, sound and music on at full volume.
	public static int currentLevel = 1;
	public static bool isDebugVersioin = false;
	public static bool isPC = true;
	public static bool isEnglisgVersion = true;
	public static bool isOnSound = true;
	public static bool isOnBgm = true;
	public static bool isStop = false;
	public static float soundValue = 1.0f;
	public static float bgmValue = 1.0f;
	// Retries since the last trip through the loading scene; StopMenu reads it.
	public static int showadsdeada = 0;
	// The loading prefab, handed over by the title screen.
	public static GameObject loadingPlayerPrefs;

	public static void SetSound(bool flag)
	{
		isOnSound = flag;
	}

	public static void LoadStartSurface()
	{
		Application.LoadLevel("StartSurface");
	}

	public static void LoadChooseLevel()
	{
		Application.LoadLevel("ChooseLevel");
	}

	public static void MoreGames()
	{
		Application.OpenURL("market://search?q=pub:XXXXXXXXXXXXXXXX_PUBLISHER_NAME");
	}

	public static void InstantiateLoading()
	{
		Object.Instantiate(loadingPlayerPrefs);
	}

	// The loading scene copies the level's file and then opens the level.
	public static IEnumerator WaitAndLoadLevel(float sec)
	{
		yield return new WaitForSeconds(sec);
		Application.LoadLevel("loading");
	}

	public static void Reset()
	{
		isStop = false;
		showadsdeada++;
	}
}
