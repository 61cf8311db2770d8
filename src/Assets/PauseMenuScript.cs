/*
 * Pause menu for gameplay. Pausing sets the static isGamePaused flag, shows the dialog, hides
 * GameplayScript's controls and sets Time.timeScale to 0, and resuming reverses these steps. The
 * restart, home and mission buttons set timeScale back to 1 before loading, because the value
 * carries over into the next scene.
 */
using UnityEngine;

public class PauseMenuScript : MonoBehaviour {

    public GameObject PauseDialog;

    public static bool isGamePaused;
    int busNo;
    GameObject GOB;
    void Start () {
		// Forces the Controls key to 1 each time the scene starts.
		PlayerPrefs.SetInt ("Controls", 1);
        busNo = PlayerPrefs.GetInt("SelectedBus", 1);
        isGamePaused = false;
	}

    public void ShowPauseDailog()
    {
        PauseDialog.SetActive(true);
		FindObjectOfType<GameplayScript>().ControlsButtonsHide();
        // A timeScale of 0 stops physics and deltaTime-driven movement until a handler sets it
        // back.
        Time.timeScale = 0;
    }

    public void HidePauseDialog()
    {
        PauseDialog.SetActive(false);
		FindObjectOfType<GameplayScript>().ControlsButtonsActive();
        Time.timeScale = 1;
    }

    public void PauseButtonClicked()
    {
        isGamePaused = true;
        ShowPauseDailog();
        Time.timeScale = 0;
        print(Time.timeScale);
    }

    public void ResumeButtonClicked()
    {
        isGamePaused = false;
		FindObjectOfType<GameplayScript>().ControlsButtonsActive();
        HidePauseDialog();
    }

    public void RestartButtonClicked()
    {
        isGamePaused = false;
        Time.timeScale = 1;
		FindObjectOfType<GameplayScript>().ControlsButtonsActive();
        // Reloads the current scene by its index.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void HomeButtonClicked()
    {
		// Requests the interstitial before the scene changes.
		FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        isGamePaused = false;
        Time.timeScale = 1;
        Application.LoadLevel("BusSelection");
    }

    public void MissionButtonClicked()
    {
        Time.timeScale = 1;
        Application.LoadLevel("LevelSelection");
    }

    public void corssButtonClicked()
    {
        // Hides only this object; the time scale and the pause flag stay as they are.
        gameObject.SetActive(false);
    }
       
}
