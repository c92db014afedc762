using UnityEngine;

public class GameCenter : MonoBehaviour
{
	[System.NonSerialized]
	public static System.Action<int> sendScore=ReportScore;
	
	// Use this for initialization
	void Start() {}
	
	// Update is called once per frame
	void Update() {}

	static void ReportScore(int score)
	{
		// Reports to the leaderboard with this ID; the callback only logs success or failure and
		// never retries.
		Social.ReportScore(score,"com.dorneno.GigamoriBurger.HighScore",result=>
			{
				if(result==true){
					Debug.Log("Successfully send score : "+score);
					
				}else{
					Debug.Log("Failed to send score : "+score);
				}
			});
	}
}
