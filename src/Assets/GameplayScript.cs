/*
 * Shows or hides ControlsButtons on request; Start resets the shared static isGameStarted, so each
 * level load begins unstarted.
 */
using UnityEngine;

public class GameplayScript : MonoBehaviour {

    public GameObject ControlsButtons;

    public static bool isGameStarted;

    void Start () {
        isGameStarted = false;
    }

    public void ControlsButtonsActive()
    {
        ControlsButtons.SetActive(true);
    }

    public void ControlsButtonsHide()
    {
        ControlsButtons.SetActive(false);
    }
}
