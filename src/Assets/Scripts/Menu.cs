/*
 * Sets up the menu screen. Awake starts the ad and splash hooks, and Start shows the stored high
 * score, or hides its sprite, label and rank sprite when it is not above 0. On Android, the Escape
 * key shows the back-key ad.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	
	private GameObject highScoreSpriteObj;
	private GameObject highScoreLabelObj;
	private GameObject danSpriteObj;
	private int gameCount;
	private bool isPress;
	
	void Awake(){
		
		AdBannerObserver.Initialize();
		Binding.SplashPreload();
	}
	
	// Use this for initialization
	void Start () {
		
		
		
		highScoreSpriteObj=GameObject.Find("HighScoreSprite");
		highScoreLabelObj=GameObject.Find("HighScoreLabel");
		danSpriteObj=GameObject.Find("DanSprite");
		
		if(PlayerPrefs.GetInt("HighScore")>0){
			UILabel labelText=(UILabel)highScoreLabelObj.GetComponent("UILabel");
			labelText.text=""+PlayerPrefs.GetInt("HighScore");
			
		}else{
			NGUITools.SetActive(highScoreSpriteObj, false);
			NGUITools.SetActive(highScoreLabelObj, false);
			NGUITools.SetActive(danSpriteObj, false);
		}

	}
	
	void OnApplicationFocus( bool focusStatus ) 
			{
				// Gaining or losing focus re-arms the Escape handler.
				isPress=false;
				
			}
	
	// Update is called once per frame
	void Update () {
		if(Application.platform==RuntimePlatform.Android){
			// GetKey is true on every frame the key is held, so isPress keeps one press from
			// opening the ad repeatedly.
			if(Input.GetKey(KeyCode.Escape)==true&&isPress==false)
			{
				isPress=true;
				Binding.showBackKeyAd();
			}
		}
	}
}
