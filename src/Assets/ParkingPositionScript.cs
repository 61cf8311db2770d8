/*
 * Parking zone that waits until the "GameController"-tagged collider has stayed inside for about
 * one second. It then snaps every listed bus onto the zone, freezes it, and waits for three
 * passengers before releasing the buses and destroying itself. The static PassengerCount is shared
 * with PassengerEndPosition, which increments it for each passenger trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkingPositionScript : MonoBehaviour {

	bool isInParkingPosition,isReadyTostartParking;
	public Image parkingImage;
	public GameObject[] Buses;
    /// <summary>
    /// Static, so it is shared across instances and reset to 0 by each Start.
    /// </summary>
    public static int PassengerCount;

    bool isPassengerIsInTheBus;

    void Start () {
        PassengerCount = 0;
        isPassengerIsInTheBus = false;
        isInParkingPosition = false;
        isReadyTostartParking = false;
	}
	
	// Update is called once per frame
	void Update () {
	
        // fillAmount grows by deltaTime, so a full bar takes about one second inside the zone;
        // once parking is ready, both branches are skipped.
        if(isInParkingPosition && parkingImage.fillAmount <1 && !isReadyTostartParking)
        {
            parkingImage.fillAmount += Time.deltaTime;
        }
        else if(isInParkingPosition && !isReadyTostartParking)
        {
            ActivateParking();
          
        }
        // The count must equal exactly 3; isPassengerIsInTheBus prevents a second release.
        if(PassengerCount == 3 && !isPassengerIsInTheBus)
        {
            DriveBusAgain();
        }
	}

    void DriveBusAgain()
    {
        isPassengerIsInTheBus = true;
        foreach (GameObject Bus in Buses)
            {
                Bus.GetComponent<Rigidbody>().isKinematic = false;
            }

        Destroy(gameObject);
	}
	void ActivateParking(){
    
        parkingImage.fillAmount = 0;
        isReadyTostartParking = true;
		foreach (GameObject Bus in Buses) {

				// Each bus keeps its own height but takes x, z and rotation from the zone;
				// isKinematic stops physics from moving it.
				Bus.transform.position = new Vector3 (transform.position.x, Bus.transform.position.y, transform.position.z);
			Bus.transform.rotation = transform.rotation;

				Bus.GetComponent<Rigidbody> ().isKinematic = true;

		}
		// Hides the first child, so the zone needs at least one child.
		transform.GetChild (0).gameObject.SetActive (false);
		
	}
    void OnTriggerEnter(Collider other)
	{
		if (other.tag.Equals("GameController"))
		{
            isInParkingPosition = true;
            parkingImage.gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// Leaving before the bar fills resets the progress.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("GameController"))
        {
            isInParkingPosition = false;
            parkingImage.fillAmount = 0;
            parkingImage.gameObject.SetActive(false);
        }
    }
}
