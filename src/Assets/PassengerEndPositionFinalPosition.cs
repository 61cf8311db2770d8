using UnityEngine;

public class PassengerEndPositionFinalPosition : MonoBehaviour {

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	void OnTriggerEnter(Collider other)
	{
		if (other.tag.Equals("passengers"))
		{
			// The passenger is deactivated so it is counted only once.
			FinalPositionScript.PassengerCount++;
			other.gameObject.SetActive(false);
		}
	}
}
