/*
 * Level-select screen that unlocks the first totalLevels buttons read from PlayerPrefs. A click on
 * an unlocked level saves it as CurrentLevel and loads the gameplay scene; a click on a locked one
 * shows a dialog.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelSelectionScript : MonoBehaviour {

    public GameObject[] locks;
    public GameObject LevelLockedDialog;
   public int currentLevel;
    int totalLevels;
	void Start () {
        Time.timeScale = 1;
        totalLevels = PlayerPrefs.GetInt("totalLevels",1);
        currentLevel = PlayerPrefs.GetInt("CurrentLevel");
        // locks must have at least totalLevels entries; with no saved value only one level is
        // unlocked.
        for (int i = 0; i < totalLevels; i++)
        {
            locks[i].SetActive(false);
        }
	}

    public void LevelButtonClicked(int level)
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        currentLevel = PlayerPrefs.GetInt("CurrentLevel");
        // level is zero-based: with totalLevels 3, level 2 passes (3 ≤ 3) and level 3 is locked.
        // "Level"+1 always names Level1; the chosen level reaches it only through CurrentLevel.
        if (level + 1 <= totalLevels)
        {
        
        PlayerPrefs.SetInt("CurrentLevel", level + 1);
			GameObject.Find("Loading").GetComponent<Image>().enabled = true;

            Application.LoadLevel("Level"+1);
        }
        else
        {

            LevelLockedDialog.SetActive(true);
            Debug.Log("Level Locked");

        }
     
    }


    public void BackButtonClicked()
    {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        Application.LoadLevel("BusSelection");
    }

    public void OnClickOkButton()
    {
        LevelLockedDialog.SetActive(false);
    }

   
}
