/*
 * Runs the end of a round from static flags that other scripts set. After isFinish, a 5-second
 * countdown runs, and when it ends Burger.freeze is set and the score is shown. Once frozen, one
 * of two finish sounds plays depending on the stored HighScore, which is raised on a new record.
 * isFail instead plays the game-over sound and shows the fail screen. audioDone makes the finish
 * or fail sequence start only once.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
	
	public AudioClip finshSound;
	public AudioClip finshSoundHighScore;
	public AudioClip countDownAudio;
	public AudioClip gameOverAudio;
	private AudioSource musicAudio;
	
	private bool audioDone;
	/// <summary>
	/// Length of the countdown in seconds after the top bun lands.
	/// </summary>
	private float countDown=5;
	
	[System.NonSerialized]
	public static bool
	isFinish;
	
	[System.NonSerialized]
	public static bool
	isFail;
	private bool sparkStart;
	private bool fireWorks;
	private GameObject sparkParticle;
	private GameObject fireworksParticle;
	
	[System.NonSerialized]
	public static bool
	countDownStart;
	private bool isHighScore;
	private GameObject countLabelObj;
	private GameObject countDownLabelObj;
	private GameObject burgerCountLabelObj;
	private GameObject danSpriteObj;
	private GameObject highScoreSpriteObj;
	private GameObject replayButton;
	private GameObject failSpriteObj;
	private UILabel countLabel;
	private UILabel countDownLabel;
	private UILabel burgerCountLabel;
	private UISprite danSprite;
	private UISprite highScoreSprite;
	
	private int gameCount;
	
	// Use this for initialization
	void Start () {
		
		// Static fields keep their values across scene loads, so each new round resets them here.
		isHighScore=false;
		
		countDownStart=false;
		sparkStart=false;
		fireWorks=false;
		isFail=false;
		countDown=5;
		isFinish=false;
		sparkParticle=GameObject.Find("Sparkle Rising");
		sparkParticle.SetActive(false);
		fireworksParticle=GameObject.Find("Fireworks");
		fireworksParticle.SetActive(false);
		
		musicAudio=gameObject.AddComponent(typeof(AudioSource))as AudioSource;//add AudioSource
		
		audioDone=false;
		
		countLabelObj=GameObject.Find("CountLabel");
		countLabel=(UILabel)countLabelObj.GetComponent("UILabel");
		
		countDownLabelObj=GameObject.Find("CountDownLabel");
		countDownLabel=(UILabel)countDownLabelObj.GetComponent("UILabel");
		NGUITools.SetActive(countDownLabelObj, false);
		
		burgerCountLabelObj=GameObject.Find("BurgerCountLabel");
		burgerCountLabel=(UILabel)burgerCountLabelObj.GetComponent("UILabel");
		NGUITools.SetActive(burgerCountLabelObj, false);
		
		danSpriteObj=GameObject.Find("DanSprite");
		danSprite=(UISprite)danSpriteObj.GetComponent("UISprite");
		NGUITools.SetActive(danSpriteObj, false);
		
		highScoreSpriteObj=GameObject.Find("HighScoreSprite");
		highScoreSprite=(UISprite)highScoreSpriteObj.GetComponent("UISprite");
		NGUITools.SetActive(highScoreSpriteObj, false);
		
		replayButton=GameObject.Find("ReplayButton");
		NGUITools.SetActive(replayButton, false);
		
		failSpriteObj=GameObject.Find("FailSprite");
		NGUITools.SetActive(failSpriteObj, false);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(isFail==false){
			
			
			if(isFinish==true){
				if(countDown>0)
					countDown-=Time.deltaTime;
				
				
				// The label shows the ceiling of the time left: 0.3 seconds shows "1".
				// Decrementing stops once countDown is at or below 0, and its ceiling is then 0.
				if(Mathf.Ceil(countDown)==0){
					Burger.freeze=true;
				
					
					NGUITools.SetActive(countDownLabelObj, false);
					NGUITools.SetActive(burgerCountLabelObj, true);
					burgerCountLabel.text=""+Burger.burgerCount;
					
					NGUITools.SetActive(danSpriteObj, true);
					// isHighScore is set in the lower block after freeze, so this sprite appears
					// one frame after the score does.
					if(isHighScore==true)
						NGUITools.SetActive(highScoreSpriteObj, true);
				}else{
					NGUITools.SetActive(countDownLabelObj, true);
					countDownLabel.text =""+Mathf.Ceil(countDown);
				}
				
				
			}
			
			countLabel.text=""+Burger.burgerCount;
			
			
		}
		
		
		
		
		if(isFail==false){
			if(Burger.freeze==true){
				
				countLabel.text="";
				NGUITools.SetActive(replayButton, true);
				
				
				// A stored score that is nonzero and at least the current count means no record,
				// so ties are not records. With a stored 12, a count of 12 plays the plain sound,
				// and 13 plays the record sound and stores 13.
				if(PlayerPrefs.GetInt("HighScore",0) !=0 && PlayerPrefs.GetInt("HighScore",0) >=Burger.burgerCount){//if not HighScore
					
					if(audioDone==false){
						BGM.audioFadeOut=true;
						audioDone=true;
						musicAudio.loop=false;//if true loop
						musicAudio.clip=finshSound;//what sound
						musicAudio.volume=1;//volume
						musicAudio.pitch=1;//speed
						musicAudio.Play();
						
						sparkParticle.SetActive(true);
					}
				}else if(PlayerPrefs.GetInt("HighScore",0)==0||PlayerPrefs.GetInt("HighScore",0) <Burger.burgerCount){
					
					if(audioDone==false){
						isHighScore=true;
						BGM.audioFadeOut=true;
						audioDone=true;
						musicAudio.loop=false;//if true loop
						musicAudio.clip=finshSoundHighScore;//what sound
						musicAudio.volume=1;//volume
						musicAudio.pitch=1;//speed
						musicAudio.Play();
						
						PlayerPrefs.SetInt("HighScore",Burger.burgerCount);
						
						fireworksParticle.SetActive(true);
					}
				}				
				

				Binding.SendScore(Burger.burgerCount);
			}
			
			// countDownStart comes from BunTop and is cleared here, so the looping countdown sound
			// starts once; a finish sound later replaces it on the same source.
			if(isFinish==true&&Mathf.Ceil(countDown)>0&&countDownStart==true){
				countDownStart=false;
				musicAudio.loop=true;//if true loop
				musicAudio.clip=countDownAudio;//what sound
				musicAudio.volume=1;//volume
				musicAudio.pitch=1;//speed
				musicAudio.Play();
			}
		}else{//if fail
			
			// The finish branches set the same audioDone flag, so this block runs only if no
			// finish sound has started.
			if(audioDone==false){
				countLabel.text="";
				audioDone=true;
				BGM.audioFadeOut=true;
				musicAudio.loop=false;//if true loop
				musicAudio.clip=gameOverAudio;//what sound
				musicAudio.volume=1;//volume
				musicAudio.pitch=1;//speed
				musicAudio.Play();
				NGUITools.SetActive(replayButton, true);
				NGUITools.SetActive(failSpriteObj, true);
				NGUITools.SetActive(countDownLabelObj, false);
			}
		}
	}
}
