/*
 * Each test plays the example in-process, on shared static state, so tests must not run in
 * parallel. The constructor puts the static fields of GameData, Engine, PlayerPrefs and AdmobAd
 * back as they were before the first test, captures the console in a StringWriter, and calls
 * Program.Setup, so every test starts on the title after its first frame. Tests then drive the
 * game with Program.Run commands and Engine.Load, and check objects found by name, static fields
 * and printed lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example afresh, on the title screen, and plays it through its commands.
public class JobTests
{
	// The shared state as a fresh start has it, taken before any test runs; collections and the ad
	// service start empty again.
	static Dictionary<FieldInfo, object> fresh = new[] { typeof(GameData), typeof(Engine), typeof(PlayerPrefs), typeof(AdmobAd) }
		.SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.ToDictionary(field => field, field => field.GetValue(null));
	StringWriter output = new StringWriter();

	public JobTests()
	{
		// Null, strings and value types are put back as captured. Any other value, such as a list,
		// the PlayerPrefs dictionary or the AdmobAd instance, is replaced by a fresh object of its
		// type, so collections start empty and no ad has been shown.
		foreach(var field in fresh)
			field.Key.SetValue(null, field.Value == null || field.Value is string || field.Value.GetType().IsValueType
				? field.Value : Activator.CreateInstance(field.Value.GetType()));
		// Everything printed lands here, including the LoadLevel, OpenURL and ad lines the tests
		// search for.
		Console.SetOut(output);
		// Runs after the reset, so the title is built into an empty scene.
		Program.Setup();
	}

	static void Run(string command)
	{
		Program.Run(command);
	}

	static void Open(string scene)
	{
		Engine.Load(scene);
		// Engine.Load builds the scene at once; "wait 0" runs only its first frame, plus one more
		// for any scene that frame loads.
		Run("wait 0");
	}

	static T Part<T>(string name) where T : Component
	{
		// The name must be in the scene, since Find returns null otherwise.
		return GameObject.Find(name).GetComponent<T>();
	}

	static float Scale(string name)
	{
		return GameObject.Find(name).transform.localScale.x;
	}

	static string[] Stars(int level)
	{
		// Gives the name each star's spriteId picks: 0 is Star, 1 DarkStar, 2 LightStar.
		return new[] { 1, 2, 3 }.Select(i => Part<tk2dSprite>("Button_" + level + " star" + i)).Select(s => s.collection[s.spriteId]).ToArray();
	}

	/// <summary>
	/// The items the title builds turned to 90 degrees.
	/// </summary>
	static string[] TitleItems = { "buttonBackground", "b_StartGame", "b_Help", "b_Setting", "b_MoreGame" };

	[Fact]
	public void TitleOpensAndTurnsItsButtonsBack()
	{
		Assert.Same(Program.loadingPrefab, GameData.loadingPlayerPrefs);
		Assert.False(GameData.isPC);
		Assert.Null(GameObject.Find("b_ClickScreen"));
		Assert.All(TitleItems, name => Assert.Equal(1.0f, Scale(name)));
		// 1.4 s is 90 frames, and the items are still partly turned.
		Run("wait 1.4");
		Assert.All(TitleItems, name => Assert.True(GameObject.Find(name).transform.localEulerAngles.z > 0.0f));
		// 0.1 s adds 6 frames (6.4 rounded down), 96 in all, which is 1.5 s; by then every item is
		// back at 0.
		Run("wait 0.1");
		Assert.All(TitleItems, name => Assert.Equal(0.0f, GameObject.Find(name).transform.localEulerAngles.z));
	}

	[Fact]
	public void StartGameWaitsForItsSoundOnlyWhenSoundIsOn()
	{
		GameData.soundValue = 0.6f;
		Run("tap b_StartGame");
		Assert.False(Camera.main.audio.isPlaying);
		Assert.True(Part<AudioSource>("b_StartGame").isPlaying);
		// The volume set in GameData is expected to appear on the button's own AudioSource.
		Assert.Equal(0.6f, Part<AudioSource>("b_StartGame").volume);
		Run("wait 1.4");
		Assert.Equal("StartSurface", Application.loadedLevelName);
		Run("wait 0.1");
		Assert.Equal("ChooseLevel", Application.loadedLevelName);

		// Stored as a float because of the dot; after the title reopens, the one tap is expected
		// to reach ChooseLevel with no wait.
		Run("pref SoundValue 0.5");
		Open("StartSurface");
		Run("tap b_StartGame");
		Assert.Equal("ChooseLevel", Application.loadedLevelName);
	}

	[Fact]
	public void TitleLeadsToSettingHelpMoreGamesAndQuits()
	{
		Run("tap b_MoreGame");
		Assert.Contains("OpenURL market://", output.ToString());
		Run("tap b_Setting");
		Assert.Equal("Setting", Application.loadedLevelName);
		Open("StartSurface");
		Run("tap b_Help");
		Assert.Equal("Help", Application.loadedLevelName);
		Open("StartSurface");
		// Escape is up for one frame, and the title is expected to call Application.Quit, which
		// sets Engine.quit.
		Run("back");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void LevelSelectLocksLevelsAfterAnUnstarredOne()
	{
		// Level1 holding 1 opens Button_2. Level2 has no pref, so Button_3 stays locked even
		// though Level9 holds 1.
		Run("pref Level1 1");
		Run("pref Level9 1");
		Open("ChooseLevel");
		Assert.True(Part<tk2dUIItem>("Button_2").enabled);
		Assert.False(Part<Renderer>("Button_2 lock").enabled);
		Assert.True(Part<Renderer>("Button_2 one").enabled);
		Assert.False(Part<Renderer>("Button_2 ten").enabled);
		Assert.True(Part<Renderer>("Button_10 ten").enabled);
		Assert.Equal(new[] { "DarkStar", "DarkStar", "DarkStar" }, Stars(2));

		Assert.False(Part<tk2dUIItem>("Button_3").enabled);
		Assert.True(Part<Renderer>("Button_3 lock").enabled);
		Assert.False(Part<Renderer>("Button_3 one").enabled);
		// A locked level's stars are expected at scale 0.
		Assert.Equal(0.0f, Scale("Button_3 star1"));
	}

	[Theory]
	[InlineData(0, "DarkStar", "DarkStar", "DarkStar")]
	[InlineData(1, "LightStar", "DarkStar", "DarkStar")]
	[InlineData(2, "LightStar", "LightStar", "DarkStar")]
	[InlineData(3, "LightStar", "LightStar", "LightStar")]
	[InlineData(7, "Star", "Star", "Star")]
	public void GradeShowsThatManyLightStarsAndOpens(int grade, params string[] stars)
	{
		Run("pref Level4 " + grade);
		Open("ChooseLevel");
		Assert.Equal(stars, Stars(4));
		// Grades 0 to 3 light that many stars; a grade above 3, such as 7, shows plain Star on all
		// three and the lock.
		Assert.Equal(grade > 3, Part<Renderer>("Button_4 lock").enabled);
	}

	[Fact]
	public void UnplayedLevelOpensOnlyAfterAStarOnTheOneBefore()
	{
		// Only Level2 is saved, as 0: Button_1 and Button_2 open, and Button_3 stays locked.
		Run("pref Level2 0");
		Open("ChooseLevel");
		Assert.True(Part<tk2dUIItem>("Button_1").enabled);
		Assert.True(Part<tk2dUIItem>("Button_2").enabled);
		Assert.False(Part<tk2dUIItem>("Button_3").enabled);
	}

	[Fact]
	public void DebugBuildReadsDebugGradesAndOpensEveryLevel()
	{
		// With the debug flag, grades come from DebugLevel keys, and Button_7 opens with nothing
		// saved for it.
		GameData.isDebugVersioin = true;
		Run("pref DebugLevel5 2");
		Open("ChooseLevel");
		Assert.Equal(new[] { "LightStar", "LightStar", "DarkStar" }, Stars(5));
		Assert.True(Part<tk2dUIItem>("Button_7").enabled);
		Assert.False(Part<Renderer>("Button_7 lock").enabled);
	}

	[Fact]
	public void OpenLevelPutsTheLoadingCopyInAndLoadsAfterTwoSeconds()
	{
		Run("pref Level1 1");
		Open("ChooseLevel");
		// Button_3 is locked, so the tap must do nothing.
		Run("tap Button_3");
		Assert.Null(GameObject.Find("loading(Clone)"));
		Run("tap Button_2");
		Assert.Equal(2, GameData.currentLevel);
		Assert.NotNull(GameObject.Find("loading(Clone)"));
		// 1.9 s is 122 frames, and the scene must still be ChooseLevel; 0.1 s more makes 128
		// frames, which is 2.0 s.
		Run("wait 1.9");
		Assert.Equal("ChooseLevel", Application.loadedLevelName);
		Run("wait 0.1");
		Assert.Contains("LoadLevel loading", output.ToString());
		// The loading scene opened and, within the same wait, handed over to Level2.
		Assert.Equal("Level2", Application.loadedLevelName);
	}

	[Fact]
	public void LoadingCopiesTheLevelFileThenOpensTheLevel()
	{
		Directory.CreateDirectory(Application.streamingAssetsPath);
		File.WriteAllBytes(Application.streamingAssetsPath + "/Level3.txt", new byte[] { 1, 2, 3 });
		File.Delete(Application.persistentDataPath + "/Level3.txt");
		GameData.currentLevel = 3;
		// Load and the first frame run here; the frame's own LoadLevel of Level3 is followed
		// because RunFrames goes on while a new scene is just opening.
		Open("loading");
		Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Application.persistentDataPath + "/Level3.txt"));
		Assert.Equal("Level3", Application.loadedLevelName);

		File.Delete(Application.streamingAssetsPath + "/Level4.txt");
		GameData.currentLevel = 4;
		// Level4.txt is missing, and the level is still expected to open.
		Open("loading");
		Assert.Equal("Level4", Application.loadedLevelName);
	}

	[Fact]
	public void SettingsFlipTheSwitchesAndGoBack()
	{
		GameData.isOnBgm = false;
		GameData.bgmValue = 0.4f;
		Run("tap b_Setting");
		// With sound on, soundOff starts at scale 0. With music off, BgmOff starts at scale 1, the
		// volume resets to 1 and the camera's music is muted.
		Assert.Equal(0.0f, Scale("soundOff"));
		Assert.Equal(1.0f, Scale("BgmOff"));
		Assert.Equal(1.0f, GameData.bgmValue);
		Assert.True(Camera.main.audio.mute);

		Run("tap soundOn");
		Assert.False(GameData.isOnSound);
		Assert.Equal(1.0f, Scale("soundOff"));
		Run("tap BgmOff");
		Assert.True(GameData.isOnBgm);
		Assert.False(Camera.main.audio.mute);
		Assert.Equal(0.0f, Scale("BgmOff"));

		Run("tap b_Goback");
		Assert.Equal("StartSurface", Application.loadedLevelName);
		Assert.False(GameData.isOnSound);
		Assert.True(GameData.isOnBgm);
	}

	[Fact]
	public void SwitchesAreSavedInTheVolumeAndReadBackByTheTitle()
	{
		Run("tap b_Setting");
		GameData.soundValue = 0.6f;
		GameData.bgmValue = 0.6f;
		Run("tap soundOff");
		Run("tap BgmOn");
		// Each switch turned off while its volume is 0.6 is expected to save 0.6.
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("SoundValue", -1.0f));
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("BgmValue", -1.0f));
		Run("tap soundOn");
		// Turning sound back on is expected to save 1.6.
		Assert.Equal(1.6f, PlayerPrefs.GetFloat("SoundValue", -1.0f));

		Run("back");
		Assert.True(GameData.isOnSound);
		Assert.False(GameData.isOnBgm);
		Assert.Equal(1.0f, GameData.soundValue);
		Assert.Equal(1.0f, GameData.bgmValue);
		Assert.True(Camera.main.audio.mute);

		// With both values saved as 1.001, the reopened title is expected to read both switches as
		// off.
		Run("pref SoundValue 1.001");
		Run("pref BgmValue 1.001");
		Open("StartSurface");
		Assert.False(GameData.isOnSound);
		Assert.False(GameData.isOnBgm);
	}

	[Fact]
	public void PauseMenuShowsHidesAndLeadsOut()
	{
		Open("Level2");
		GameObject menu = GameObject.Find("StopMenu");
		Assert.False(menu.active);
		// Find also returns the inactive menu, which starts hidden at scale 0.
		Assert.Equal(0.0f, Scale("StopMenu"));
		Run("tap stopButton");
		Assert.True(menu.active);
		Assert.Equal(1.0f, Scale("StopMenu"));
		Assert.True(GameData.isStop);
		// Showing the menu is expected to start an iTween named stopmenu on it.
		Assert.Contains(menu.components, part => part is iTween && ((iTween)part).tweenName == "stopmenu");

		Run("tap continueButton");
		Assert.False(menu.active);
		Assert.False(GameData.isStop);
		Assert.True(Part<tk2dUIToggleButton>("stopButton").IsOn);
		// Continue is expected to remove any iTween on the menu and turn the toggle back on.
		Assert.DoesNotContain(menu.components, part => part is iTween);

		Run("tap stopButton");
		Run("tap backButton");
		Assert.Equal("StartSurface", Application.loadedLevelName);
		Open("Level2");
		Run("tap stopButton");
		Run("tap chooseButton");
		Assert.Equal("ChooseLevel", Application.loadedLevelName);
	}

	[Fact]
	public void RetryReloadsTheLevelUntilTheSixthGoesThroughLoading()
	{
		GameData.currentLevel = 2;
		Open("Level2");
		for(int retry = 1; retry <= 5; retry++)
		{
			Run("tap stopButton");
			Run("tap retryButton");
			// Each retry adds one to showadsdeada and reloads the level directly.
			Assert.Equal(retry, GameData.showadsdeada);
			Assert.False(GameData.isStop);
		}
		Assert.DoesNotContain("LoadLevel loading", output.ToString());
		Run("tap stopButton");
		Run("tap retryButton");
		// The sixth retry is expected to reset the count, pass through loading and end on Level2.
		Assert.Equal(0, GameData.showadsdeada);
		Assert.Contains("LoadLevel loading", output.ToString());
		Assert.Equal("Level2", Application.loadedLevelName);
	}

	[Fact]
	public void AdsFollowTheLoadType()
	{
		AdmobAd ad = AdmobAd.Instance();
		// The title is expected to show a smart banner at the top as soon as it opens.
		Assert.True(ad.bannerShown);
		Assert.Equal(AdmobAd.BannerAdType.Type_SmartBanner, ad.bannerType);
		Assert.Equal(AdmobAd.AdLayout.AdPosition_TOP_CENTER, ad.bannerLayout);
		Open("loading");
		Assert.Equal("ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID", ad.interstitialUnit);
		// Orientation 2 makes the next banner a landscape one.
		Run("device 0 2");
		Open("StartSurface");
		Assert.Equal(AdmobAd.BannerAdType.Type_SmartBanner_InLandscape, ad.bannerType);
		Open("Setting");
		Assert.False(ad.bannerShown);

		Open("ChooseLevel");
		ad.LoadBannerAd(AdmobAd.BannerAdType.Type_SmartBanner, AdmobAd.AdLayout.AdPosition_TOP_CENTER, false);
		// The banner is expected to still be up after 8.1 s in ChooseLevel.
		Run("wait 8.1");
		Assert.True(ad.bannerShown);
		Run("device 0 1");
		// After the phone is turned, the banner must survive 7.9 s and be gone 0.2 s later.
		Run("wait 7.9");
		Assert.True(ad.bannerShown);
		Run("wait 0.2");
		Assert.False(ad.bannerShown);
	}

	[Theory]
	[InlineData(0, 2, 2)]
	[InlineData(2, 2, 2)]
	[InlineData(1, 1, 2)]
	[InlineData(3, 1, 2)]
	[InlineData(0, 1, 0)]
	[InlineData(2, 1, 0)]
	[InlineData(1, 2, 0)]
	[InlineData(3, 2, 0)]
	public void NaturalOrientationFollowsRotationAndConfiguration(int rotation, int orientation, int natural)
	{
		// An even rotation with orientation 2, or an odd one with orientation 1, is expected to
		// give 2; every other pairing gives 0.
		Run("device " + rotation + " " + orientation);
		Assert.Equal(natural, Part<advertisement>("advertisement").GetDeviceDefaultOrientation());
	}
}
