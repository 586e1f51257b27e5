/*
 * Highlights or resets one high-score row by recolouring its name, rank and score fonts.
 * makeMeBold applies a green gradient with a 2-wide outline, and makeMeNormal returns them to
 * plain white.
 */
using UnityEngine;

public class HighScoreLine : MonoBehaviour 
{
	public exSpriteFont 	scoreValue;
	public exSpriteFont 	rankValue;
	public exSpriteFont		nameValue;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void makeMeBold()
	{
		colorInGreen(nameValue);
		colorInGreen(rankValue);
		colorInGreen(scoreValue);
	}
	
	public void makeMeNormal()
	{
		colorInWhite(nameValue);
		colorInWhite(rankValue);
		colorInWhite(scoreValue);
	}
	
	private void colorInGreen(exSpriteFont pFont)
	{
		pFont.topColor		 = new Color(0.12f, 1f, 0.12f);
		pFont.botColor		 = new Color(0f, 0.61f, 0.0f);
		pFont.outlineWidth	 = 2f;
		pFont.useOutline	 = true;
	}
	
	private void colorInWhite(exSpriteFont pFont)
	{
		pFont.topColor		 = new Color(1f, 1f, 1f);
		pFont.botColor		 = new Color(1f, 1f, 1f);
		// The outline stays on but thins to 1, so normal rows keep a slim border.
		pFont.outlineWidth	 = 1f;
		pFont.useOutline	 = true;
	}
}
