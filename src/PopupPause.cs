/*
 * Shows a random localized tip; integer Random.Range excludes its upper bound, keeping the index
 * in range.
 */
using UnityEngine;

public class PopupPause : MonoBehaviour {
	public exSpriteFont tips;

	// Use this for initialization
	void Start () {
		tips.text = LanguageManager.Instance.getStringArray("tips", Random.Range(0,LanguageManager.Instance.getArrayLength("tips")));
	}
}
