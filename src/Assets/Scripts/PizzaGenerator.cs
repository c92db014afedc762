/*
 * Spawns one pizza clone with gravity off at the mouse position, 10 units in front of the camera,
 * and exposes it through the static pizzaClone.
 */
using UnityEngine;

public class PizzaGenerator : MonoBehaviour {

	public Rigidbody pizza;
	
	[System.NonSerialized]
	public static Rigidbody pizzaClone;
	private Vector3 mousePos;
	private Vector3 worldPos;
	
	[System.NonSerialized]
	public static
	bool gravity;
	
	// Use this for initialization
	void Start () {	
		
		
		mousePos= new Vector3(Input.mousePosition.x,Input.mousePosition.y,10);
		worldPos = Camera.main.ScreenToWorldPoint(mousePos);
		
		pizzaClone=Instantiate(pizza,worldPos, Quaternion.identity) as Rigidbody;
		pizzaClone.useGravity=false;
		
	}
}
