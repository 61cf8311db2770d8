using UnityEngine;

public class PassengerEndPosition : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("passengers"))
        {
            // Deactivating the passenger stops it from triggering again and being counted twice.
            ParkingPositionScript.PassengerCount++;
            other.gameObject.SetActive(false);
        }
    }
}
