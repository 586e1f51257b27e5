/*
 * Treats the sprite font's authored text as a language key and replaces it with the translated
 * string. For arrays, a negative index picks a random entry from 0 to length minus one.
 */
using UnityEngine;

public class MultiLangText : MonoBehaviour {

	public bool isArray;
	public int index;
	
	void Start () {

		exSpriteFont message = GetComponent<exSpriteFont>();
		string label = message.text;
		
		if(!isArray){
			message.text = LanguageManager.Instance.getString(label);
		}
		else{
			if(index >= 0){
				message.text = LanguageManager.Instance.getStringArray(label, index);
			}else{
				message.text = LanguageManager.Instance.getStringArray(label,Random.Range(0, LanguageManager.Instance.getArrayLength(label)));
			}
			
		}
	
	}
	

	void Update () {
	
	}
}
