/*
 * Shows and hides the level objective dialog; confirming it enables the driving controls and sets
 * GameplayScript.isGameStarted.
 */
using UnityEngine;

public class ObjectiveDialogScript : MonoBehaviour {
    public GameObject ObjectiveDialog;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowObjectiveDialog()
    {
        ObjectiveDialog.SetActive(true);
    }

    public void HideObjectiveDialog()
    {
        ObjectiveDialog.SetActive(false);
    }
    public void OkButtonClicked()
    {
       // Controls are enabled and the static start flag is set before the dialog closes.
       FindObjectOfType<GameplayScript>().ControlsButtonsActive();
        GameplayScript.isGameStarted = true;
        HideObjectiveDialog();
    }
}
