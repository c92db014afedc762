/*
 * On its first trigger contact only, starts the finish countdown by setting two GameController
 * flags.
 */
using UnityEngine;

public class BunTop : MonoBehaviour {
	private bool isHit=false;
	// Use this for initialization
	void Start () {
		isHit=false;
	}
	
	void OnTriggerEnter(Collider other) {
		if(isHit==false){
			isHit=true;
			GameController.countDownStart=true;
			GameController.isFinish =true;
		}
	}
}
