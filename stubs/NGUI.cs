// Stand-in for NGUI, the Unity UI package that the game's labels and sprites come from: only what the scripts use.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISprite : MonoBehaviour {}

public static class NGUITools {
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
