/*
 * Main menu controller that swaps the button group against the rate-us and exit dialogs, asks for
 * a rating on some launches, and loads the level or environment selection scene. Each dialog hides
 * MainMenuButtons when shown, and each close path restores it. The launch counter and the rated
 * flag persist in PlayerPrefs.
 */
using UnityEngine;

public class MainMenuScriptNew : MonoBehaviour {

    public GameObject MainMenuButtons;
    public GameObject RateUsDialog;
	public GameObject ExitDialog;

	void Awake () {
		
	}
    void Start () {
		Time.timeScale = 1;
        RateUsDialog.SetActive(false);
		ExitDialog.SetActive (false);

        MainMenuButtons.SetActive(true);

        
        // The counter starts at 1 and is checked before it is incremented, so the prompt appears
        // on the third, sixth, ninth launch and so on until AlreadyRated is set.
        int showRateDialog = PlayerPrefs.GetInt("ShowRateDialog", 1);
        int alreadyRated = PlayerPrefs.GetInt("AlreadyRated", 0);
        if (alreadyRated == 0 && showRateDialog % 3 == 0)
        {
            ShowRateDialog();
        }

        showRateDialog++;
        PlayerPrefs.SetInt("ShowRateDialog", showRateDialog);
    
      
    }

    public void FreeModeButtonClicked()
    {
        // Free mode is passed on only through the ModeSelection key.
        PlayerPrefs.SetInt("ModeSelection", 0);
            
        Application.LoadLevel("Environment Selection");
    }

    public void PlayButtonClicked()
    {
        Application.LoadLevel("LevelSelection");
    }
    // Update is called once per frame
    void Update () {
		// GetKeyDown fires once per press, so the exit dialog opens once per press.
		if (Input.GetKeyDown (KeyCode.Escape)) {

			ShowExitDialog();

		}
	}

    public void ShowRateDialog()
    {
        RateUsDialog.SetActive(true);
        MainMenuButtons.SetActive(false);
    }

    #region RateUsDialogCallbacks
    public void LikeButtonClicked()
    {
        // Setting AlreadyRated stops the prompt on all later launches.
        PlayerPrefs.SetInt("AlreadyRated", 1);
        RateUsDialog.SetActive(false);
        MainMenuButtons.SetActive(true);
	    Application.OpenURL ("https://itunes.apple.com/us/app/offroad-jeep-mountain-climb/id0000000000?ls=1&mt=8");
    }

    public void LaterButtonClicked()
    {
        RateUsDialog.SetActive(false);
        MainMenuButtons.SetActive(true);
    }
    #endregion

	#region

	public void ShowExitDialog()
	{
		MainMenuButtons.SetActive (false);
		ExitDialog.SetActive (true);

	}
	public void YesButtonClicked()
	{
		Application.Quit ();
	}
	public void NoButtonClicked()
	{
		MainMenuButtons.SetActive (true);
		ExitDialog.SetActive (false);
	}
    #endregion

    #region Button CallBacks

    public void QuitButtonClicked()
    {
        ShowExitDialog();
    }
    
	public void MoreAppsButtonClicked()
	{
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Placeholder+Studio");
	}
    #endregion
}
