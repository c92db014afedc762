/*
 * On a piece's first trigger contact only, sets its drag to 1, plays its sound and counts it.
 */
using UnityEngine;

public class MassChange : MonoBehaviour {
	
	private bool sound;
	// Use this for initialization
	void Start () {
		sound=true;
	}
	
	void OnTriggerEnter(Collider other) {
		if(sound==true){
			rigidbody.drag = 1;
			sound=false;
			audio.Play();
			Burger.burgerCount++;
		}
		
	}
	
}
