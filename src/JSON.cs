/*
 * Copies the current level's text file from streaming assets into persistent data, then loads the
 * scene named for that level.
 */
using UnityEngine;
using System.Collections;

public class JSON : MonoBehaviour {

    public string carName;
    public int level;
    private string mLevelName;

    // Use this for initialization
    IEnumerator Start () {
        level = GameData.currentLevel;
        // For level 3 this is Level3.txt, the name used for both source and copy.
        mLevelName = "Level" + level.ToString() + ".txt";
        yield return StartCoroutine(loadJson(Application.streamingAssetsPath + "/" + mLevelName));
        Application.LoadLevel("Level" + level.ToString());

        yield return new WaitForSeconds(0);
	}    
    IEnumerator loadJson(string filepath)
    {
        WWW www = new WWW(filepath);   
        yield return www;
        byte[] datas = www.bytes;
        Debug.Log(filepath);
        // Overwrites any earlier copy with the same name.
        System.IO.File.WriteAllBytes(Application.persistentDataPath
        + "/" + mLevelName, datas);
    }
	// Update is called once per frame
	void Update () {
	
	}
    void OnGUI()
    {
    }
}
