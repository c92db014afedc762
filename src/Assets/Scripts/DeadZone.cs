using UnityEngine;

public class DeadZone : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		// Anything entering this trigger fails the round, and GameController then plays the
		// game-over sequence.
		GameController.isFail=true;
	}
}
