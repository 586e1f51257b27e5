/*
 * Builds and pages through a grid of hat slots, lets the player equip or unequip unlocked hats,
 * and offers a ticket purchase for locked ones. Start measures the hat prefab, spawns the first
 * page of 25 hats and finds the HUD. Update turns each click on a "button"-tagged collider into
 * buttonAction. Paging does not create new hats: it slides the existing ones off screen, then
 * displayHats re-initialises them with ids shifted by one page and slides them back in from the
 * other side. currentIndex, the first hat id on the page, is the state that paging, the bounds
 * checks and the page label share.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HatSelectionScene : MonoBehaviour 
{
	public Hat hatPrefab;
	public PopupConfirmation buyPopup;
	public exSpriteFont pageNumber;
	public exSpriteFont hatEquiped;

	/// <summary>
	/// Measured from the prefab's sprite in Start; together with the margins, these give the cell
	/// pitch of the 5-column grid.
	/// </summary>
	private float hatPrefabWidth;
	private float hatPrefabHeight;
	private float margeX = 10.0f;
	private float margeY = 10.0f;
	private HudButtons hudButtons;
	private PopupConfirmation currentPopup;
	private Hat currentHat;
	
	/// <summary>
	/// Id of the first hat on the visible page; paging moves it by 25, so it stays between 0 and
	/// 75.
	/// </summary>
	private int currentIndex = 0;
	private int numberOfHatsToDisplay = 25;
	private int numberOfHatsTotal = 100;
	
	private void Start()
	{		
		hatPrefabHeight = hatPrefab.GetComponent<exSprite>().height;
		hatPrefabWidth = hatPrefab.GetComponent<exSprite>().width;

		createHats(currentIndex, numberOfHatsToDisplay);
		
		hudButtons = FindObjectOfType(typeof(HudButtons)) as HudButtons;
	}

	// Update is called once per frame
	void Update () 
	{	
		// Clicks are ignored while the HUD shows a popup; the ray only reaches colliders within
		// 100 units.
		if(hudButtons.currentPopup == null && Input.GetButtonDown("Fire1"))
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
						buttonAction(button);
					}
				}
			}
		}
	}

	private void buttonAction(Button pButton)
	{
		if(pButton.transform.name == "btNext")
		{
			// With 100 hats and 25 per page, the last page starts at 75, so Next only works while
			// currentIndex is 0, 25 or 50.
			if(currentIndex < numberOfHatsTotal - numberOfHatsToDisplay)
			{
				gotoToNext();
			}
		}
		else if(pButton.transform.name == "btPrev")
		{
			// Prev needs at least one full page before the current one, so it is refused on the
			// first page (index 0).
			if(currentIndex >= numberOfHatsToDisplay)
			{
				gotoToPrev();
			}
		}

		if(pButton.transform.name.Contains("HatMenu")) // slot button clicked
		{
			Hat hat = pButton.GetComponent<Hat>();
			// Unlocked hats toggle between equipped and unequipped, and the equipped counter is
			// refreshed; locked hats open the buy popup instead.
			if(hat.isHatUnlocked()) // so we can equip it or unequip it
			{
				if(hat.isHatEquiped())
				{
					PlayerInfo.Instance.unequipHat(hat.getId());
				}
				else
				{
					PlayerInfo.Instance.equipHat(hat.getId());					
				}
				hatEquiped.text = PlayerInfo.Instance.getHatEquipedNumber().ToString();
			}
			else
			{
				// Kept so that a later click on btOk knows which hat to buy.
				currentHat = hat;
				currentPopup = Instantiate(this.buyPopup, new Vector3(0, 0, -25), Quaternion.identity) as PopupConfirmation;
				currentPopup.title.text = LanguageManager.Instance.getString("buy_new_theme");
				currentPopup.description.text = LanguageManager.Instance.getString("buy_new_theme_desc");
				currentPopup.hideGold();
				currentPopup.transform.parent = this.gameObject.transform;
			}
			hat.updateDisplay();
		}
		else if(pButton.transform.name == "btOk" && currentPopup != null)
		{
			// A purchase costs one ticket. The hat is bought, its slot redrawn, the ticket spent
			// and the HUD ticket count and equipped counter updated; with no tickets, only a
			// message is shown.
			if(PlayerInfo.Instance.getTicket() > 0)
			{
				PlayerInfo.Instance.buyNewHat(currentHat.getId());
				currentHat.updateDisplay();
				currentHat = null;
				PlayerInfo.Instance.spendTicket(1);
				hudButtons.updateTicket();
				hatEquiped.text = PlayerInfo.Instance.getHatEquipedNumber().ToString();
			}
			else
			{
				Camera.main.GetComponent<CameraAdapter>().createNewInformationMessage(LanguageManager.Instance.getString("need_more_ticket"));
			}
		}
	}

	private void gotoToPrev()
	{
		// This takes the first 25 Hat objects the scene returns, so the scene is expected to hold
		// exactly one page of hats.
		Hat[] currentHats = FindObjectsOfType(typeof(Hat)) as Hat[];
		
		for(int i = 0; i < numberOfHatsToDisplay; i++)
		{
			Hat currentHat = currentHats[i];
			// Slides each visible hat right to x = 1000 over 0.3 s; displayHats then brings them
			// back in from the left (direction -1).
			iTween.MoveTo(currentHat.gameObject, iTween.Hash("position", new Vector3(1000, currentHat.transform.position.y, currentHat.transform.position.z), "time", 0.3f));
		}
		
		currentIndex -= numberOfHatsToDisplay;
		StartCoroutine(displayHats(currentIndex, currentIndex + numberOfHatsToDisplay, -1));
	}

	private void gotoToNext()
	{
		Hat[] currentHats = FindObjectsOfType(typeof(Hat)) as Hat[];

		for(int i = 0; i < numberOfHatsToDisplay; i++)
		{
			Hat currentHat = currentHats[i];
			iTween.MoveTo(currentHat.gameObject, iTween.Hash("position", new Vector3(-1000, currentHat.transform.position.y, currentHat.transform.position.z), "time", 0.3f));
		}

		currentIndex += numberOfHatsToDisplay;
		StartCoroutine(displayHats(currentIndex, currentIndex + numberOfHatsToDisplay, 1));
	}
	
	/// <summary>
	/// Reuses the existing hats for the new page. pDirection is +1 for Next and -1 for Prev, and it
	/// sets both the id shift and the side the hats slide in from.
	/// </summary>
	private IEnumerator displayHats(int pFirst, int pLast, int pDirection)
	{
		Hat[] hats = FindObjectsOfType(typeof(Hat)) as Hat[];
		// Waits 0.5 s so the 0.3 s slide-out started by gotoToNext or gotoToPrev has finished
		// before the hats are re-initialised.
		yield return new WaitForSeconds(0.5f);

		int index = 0;
		for(int hatNumber = pFirst; hatNumber < pLast && index < numberOfHatsToDisplay; hatNumber++)
		{
			Hat hatTmp = hats[index++];
			
			// Each hat's id moves by one page; for example, id 3 becomes 28 on Next, and 28
			// becomes 3 on Prev.
			hatTmp.init((short)(hatTmp.getId() + (numberOfHatsToDisplay * pDirection)));
			// Only x is recomputed, from the new id's column (id % 5 gives -2..2 cell widths from
			// centre); id 28 lands in column 3, one cell right of centre. The row's y is kept.
			hatTmp.transform.position = new Vector3((-2 + (hatTmp.getId()%5)) * (hatPrefabWidth + margeX), hatTmp.transform.position.y, hatTmp.transform.position.z);
			iTween.MoveFrom(hatTmp.gameObject, iTween.Hash("position", new Vector3(1000 * pDirection, hatTmp.transform.position.y, hatTmp.transform.position.z), "time", 0.3f));		
		}

		// Integer division gives the page label; for example, pFirst 25 shows "2/4", since 100 /
		// 25 = 4 pages.
		pageNumber.text = Mathf.FloorToInt(pFirst / numberOfHatsToDisplay + 1).ToString() + "/" + Mathf.FloorToInt(numberOfHatsTotal / numberOfHatsToDisplay).ToString();
	}

	public void createHats(int pFirst, int pLast)
	{
		// Same label formula as displayHats; pFirst 0 shows "1/4".
		pageNumber.text = Mathf.FloorToInt(pFirst / numberOfHatsToDisplay + 1).ToString() + "/" + Mathf.FloorToInt(numberOfHatsTotal / numberOfHatsToDisplay).ToString();

		for(int hatNumber = pFirst; hatNumber < pLast; hatNumber++)
		{
			// Column is hatNumber % 5, centred so that columns 0..4 sit at -2..+2 cell pitches.
			// Row is hatNumber / 5, stepping down from the camera's top border minus five prefab
			// heights. For example, hat 7 is in column 2 (x = 0), row 1.
			Hat newHat = (Hat) Instantiate(hatPrefab, 
						                   new Vector3((-2 + (hatNumber%5)) * (hatPrefabWidth + margeX), 
						   							   CameraAdapter.getYTopBorder() - (hatPrefabHeight * 5) - ((hatPrefabHeight + margeY) * (hatNumber/5)),
						   							   0),
						                   				Quaternion.identity);
			newHat.transform.parent = this.gameObject.transform;
			newHat.init((short)hatNumber);
			// Each hat slides in from x = 1000 with a staggered start: hat 0 after 0.3 s, hat 24
			// after 0.3 + 0.05 × 24 = 1.5 s.
			iTween.MoveFrom(newHat.gameObject, iTween.Hash("position", new Vector3(1000, newHat.transform.position.y, newHat.transform.position.z), "time", 0.3f, "delay", 0.3f + (0.05 * hatNumber)));		
		}
		hatEquiped.text = PlayerInfo.Instance.getHatEquipedNumber().ToString();
	}
}
