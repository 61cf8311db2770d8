/*
 * Completes the level once three passengers reach the final stop. Start zeroes the shared static
 * PassengerCount and clears the flag, and Update watches the count. LevelComplete then runs once,
 * advancing CurrentLevel, hiding the controls and showing the dialog.
 */
using UnityEngine;

public class FinalPositionScript : MonoBehaviour {

    public GameObject LevelCompleteDialog;
    public static int PassengerCount;

    bool isLevelComplete;

    void Start () {
        PassengerCount = 0;
        isLevelComplete = false;
    }

    void Update () {
        if (PassengerCount == 3 && !isLevelComplete)
        {
            LevelComplete();
        }
    }

    void LevelComplete()
    {
        isLevelComplete = true;
        int currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        // With CurrentLevel 2 and totalLevels 2, both become 3; a totalLevels already above 3 is
        // kept.
        if (PlayerPrefs.GetInt("totalLevels", 1) < currentLevel + 1)
        {
            PlayerPrefs.SetInt("totalLevels", currentLevel + 1);
        }
        PlayerPrefs.SetInt("CurrentLevel", currentLevel + 1);
        PlayerPrefs.Save();
        FindObjectOfType<GameplayScript>().ControlsButtonsHide();
        LevelCompleteDialog.SetActive(true);
    }
}
