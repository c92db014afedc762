/*
 * Acts on a click according to the clicked object's name, and waits 0.1 seconds before loading a
 * scene or calling the Binding functions. Start and Replay clear both BGM flags so the main music
 * restarts, while Finish only signals Burger.
 */
using UnityEngine;
using System.Collections;

public class ButtonClick : MonoBehaviour
{
	
	public  IEnumerator OnClick ()
	{
		if(gameObject.name=="StartButton"){
			BGM.initAudio=false;
			BGM.audioFadeOut=false;
			
			yield return new WaitForSeconds(0.1f);
			Application.LoadLevel("GameScene");
			
		}else if(gameObject.name=="ReplayButton"){
			BGM.audioFadeOut=false;
			BGM.initAudio=false;
			
			yield return new WaitForSeconds(0.1f);
			Application.LoadLevel("GameScene");
		}else if(gameObject.name=="HowtoButton"){
			yield return new WaitForSeconds(0.1f);
			Application.LoadLevel("Howto");
		}else if(gameObject.name=="BackButton"){
			// Setting initAudio true stops BGM from restarting the main clip, so the music fades
			// out instead.
			BGM.audioFadeOut=true;
			BGM.initAudio=true;
			
			yield return new WaitForSeconds(0.1f);
			Application.LoadLevel("Menu");
		}else if(gameObject.name=="FinishButton"){
			Burger.isFinishButton=true;
			
			
		}else if(gameObject.name=="RankingButton"){
			yield return new WaitForSeconds(0.1f);
			Binding.ShowRanking();
		}else if(gameObject.name=="MoreGamesButton"){
			yield return new WaitForSeconds(0.1f);
			Binding.showMoreGames();
		}else if(gameObject.name=="RecommendButton"){
			yield return new WaitForSeconds(0.1f);
			Binding.showRecommend();
		}
	}
}
