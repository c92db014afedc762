/*
 * Turns touches into burger pieces stacked under gravity, and zooms the camera out as the stack
 * grows. A touch inside the allowed band spawns a clone with gravity off. The clone follows a
 * still finger, and lifting the finger drops it and blocks new drops until that clone's drag
 * becomes 1. FinishButton sets isFinishButton, which drops the top bun. GameController sets freeze
 * to lock the last clone in place.
 */
using UnityEngine;

public class Burger : MonoBehaviour {

	public Rigidbody burger;
	private Vector3 mousePos;
	private Vector3 worldPos;
	private Rigidbody burgerClone;
	private Quaternion rotation;
	
	[System.NonSerialized]
	
	 public static int burgerCount;
	private bool cameraZoomOut;
	private bool bunZoomOut;
	private bool isFinish;
	private GameObject bunTop;
	private GameObject finishButton;
	
	[System.NonSerialized]
	public static bool freeze;
	private float screenPer;
	private bool stationaryCheck;
	private float zoomCount;
	private float bunZoomCount;
	
	[System.NonSerialized]
	public static bool
	canDrop;
	private int clickState;
	
	[System.NonSerialized]
	public static bool
	isFinishButton;
	private bool isFail;
	
	// Use this for initialization
	void Start () {
		isFinishButton=false;
		clickState=0;
		canDrop=true;
		zoomCount=0;
		bunZoomCount=0;
		stationaryCheck=false;
		freeze=false;
		bunTop=GameObject.Find("BunTop");
		// The bun waits at z 2, away from the z 0 plane that dropped pieces use, until the finish
		// moves it back to 0.
		bunTop.transform.position =new Vector3(bunTop.transform.position.x,bunTop.transform.position.y,2);
		finishButton=GameObject.Find("FinishButton");
		isFinish=false;
		burgerCount=0;
		cameraZoomOut=false;
		rotation=Quaternion.identity;
		rotation.eulerAngles = new Vector3(-90, 0, 0);
		
		// Scales the 610-pixel upper touch limit to the screen height against 800; on a
		// 1600-pixel-high screen the limit becomes 1220.
		screenPer=Screen.height/800f;
		finishButton.SetActive(false);
		
	}
	
	void CameraZoomOut(){}
	// Update is called once per frame
	void Update () {
		// Only the clone held in burgerClone is locked; earlier pieces keep their own physics
		// settings.
		if(freeze==true){//freeze gravity
			burgerClone.useGravity=false;
			burgerClone.freezeRotation =true;
			burgerClone.constraints=RigidbodyConstraints.FreezeAll;
		}			
		
		//zoom effect
		if(cameraZoomOut==true){
			// Lerp(a, a+zoomCount, deltaTime) adds zoomCount*deltaTime, so the size grows by
			// zoomCount per second until it reaches 1 + zoomCount. With zoomCount 0.5 and a
			// starting size of 1, that takes about one second.
			Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, Camera.main.orthographicSize+zoomCount, Time.deltaTime);
			float cameraPosY=Mathf.Lerp(Camera.main.transform.position.y, Camera.main.transform.position.y+zoomCount, Time.deltaTime);
			
			Vector3 temp=Camera.main.transform.position;
			temp.y=cameraPosY;
			Camera.main.transform.position=temp;
			
			if(Camera.main.orthographicSize>= 1+zoomCount)			
				cameraZoomOut=false;
		}
		
		if(bunZoomOut==true){
			
			// Same rate rule as the camera: the bun rises bunZoomCount units per second until y
			// reaches 0.65 + bunZoomCount.
			float bunPosY=Mathf.Lerp(bunTop.transform.position.y, bunTop.transform.position.y+bunZoomCount, Time.deltaTime);
			
			Vector3 temp=bunTop.transform.position;
			temp.y=bunPosY;
			bunTop.transform.position=temp;
			if(bunTop.transform.position.y>=0.65f+bunZoomCount)	
				bunZoomOut=false;
		}
		
		// Once the round has finished or failed, all of the input and finish handling below stops.
		if(isFinish==false && GameController.isFail==false){
			isFail=GameController.isFail;
			if(burgerCount>0){
				finishButton.SetActive(true);
			}
			
			if(isFinishButton==true && burgerCount>0){
				finishButton.SetActive(false);
				isFinish=true;
				
				bunTop.transform.position =new Vector3(bunTop.transform.position.x,bunTop.transform.position.y,0);
				bunTop.rigidbody.useGravity=true;
			}
			
			if(Input.touchCount > 0) {
				if( !isFinishButton && !isFail && canDrop==true){
						
						// A touch spawns a piece only if its y is above 100 pixels and below the
						// scaled upper limit.
						if(Input.GetTouch(0).position.y >100){
					
							if(Input.GetTouch(0).position.y <610*screenPer){
						
								if(Input.GetTouch(0).phase==TouchPhase.Began || Input.GetTouch(0).phase==TouchPhase.Moved){
				
									// stationaryCheck and clickState allow one clone per touch;
									// both reset only when that touch ends.
									if(stationaryCheck==false && clickState==0){
										stationaryCheck=true;
										
										mousePos= new Vector3(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y,-0.1f);
										worldPos = Camera.main.ScreenToWorldPoint(mousePos);
										burgerClone=Instantiate(burger,worldPos, rotation) as Rigidbody;
										burgerClone.useGravity=false;
										clickState++;
									}
								}
							}
						}
						
						// After the spawn, the clone is moved only on Stationary frames, so it
						// lags behind a finger that keeps moving.
						if( Input.GetTouch(0).phase == TouchPhase.Stationary &&burgerClone!=null&&canDrop==true && clickState==1)
						{
							mousePos= new Vector3(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y,-0.1f);
							worldPos = Camera.main.ScreenToWorldPoint(mousePos);
							burgerClone.transform.position=worldPos;
							burgerClone.freezeRotation =true;
						}else if(Input.GetTouch(0).phase == TouchPhase.Ended&&burgerClone!=null&&canDrop==true&& clickState==1)
						{
							clickState=0;
							canDrop=false;	
							burgerClone.transform.position =new Vector3(burgerClone.transform.position.x,burgerClone.transform.position.y,0);
							burgerClone.useGravity=true;
							
							
							burgerClone.freezeRotation =false;
							burgerClone.constraints =RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY;
							
							
							// The zoom steps when the landed count is a nonzero multiple of 5 at
							// release, such as 5 or 10. Each step raises the camera target by 0.5
							// and the bun target by 0.85.
							if(burgerCount!=0&&burgerCount%5==0 && cameraZoomOut==false){
								cameraZoomOut=true;
								bunZoomOut=true;
								
								bunZoomCount+=0.85f;
								zoomCount+=0.5f;
							}
							
							stationaryCheck=false;
						}
					}
				
				// MassChange sets drag to 1 on the clone's first trigger contact, and that contact
				// is what allows the next drop; this check runs only while a touch is present.
				if(burgerClone && burgerClone.drag==1)
					canDrop=true;
			
			}
		}
	}
}
