/*
 * Shows a cross-promotion screen: its display is logged as an analytics event, and each game
 * button opens that game's store page.
 */
using UnityEngine;
using System.Collections;

public class MoreGamesScene : MonoBehaviour 
{
	private Transform currentPopup;
	
	// Use this for initialization
	void Start () 
	{
		FlurryAgent.Instance.logEvent("[More Games] Display");
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Clicks reach only colliders tagged "button" within 100 units; the action runs as a
		// coroutine so it can wait.
		if(Input.GetButtonDown("Fire1"))
		{
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit, 100))
			{
				if(hit.transform.tag == "button")
				{
					Button button = hit.transform.GetComponent<Button>();
					if(button.clickAction())
					{
						string name = hit.transform.name;
						StartCoroutine(buttonAction(name));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Each button waits 0.3 s, presumably for the button's click feedback to play, then logs an
	/// event and opens the store page; buttons with other names do nothing.
	/// </summary>
	private IEnumerator buttonAction(string pButtonName)
	{
		if(pButtonName == "btPuzzleForge" && currentPopup == null)
		{
			yield return new WaitForSeconds(0.3f);
			FlurryAgent.Instance.logEvent("[More Games] Puzzle Forge");
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.calralor.puzzleforge");
		}
		else if(pButtonName == "btHungryCat" && currentPopup == null)
		{
			yield return new WaitForSeconds(0.3f);
			FlurryAgent.Instance.logEvent("[More Games] Hungry Cat");
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.calralor.hungrycat");
		}
		else if(pButtonName == "btGoblinsRush" && currentPopup == null)
		{
			yield return new WaitForSeconds(0.3f);
			FlurryAgent.Instance.logEvent("[More Games] Goblins Rush");
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.goblinsrush");
		}
	}
}
