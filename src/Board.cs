/*
 * Board keeps a tilt gauge that each accepted tilt raises by tiltPoint and that Update drains at
 * 30 units per second. When the gauge would reach TILT_MAX, or a dwarf is on screen, tilt refuses:
 * it shows a forbidden hit mark and summons a dwarf if none is present. Otherwise it shakes the
 * board and pushes every registered goblin sideways.
 */
using UnityEngine;


using System.Collections;
using System.Collections.Generic;

public class Board : MonoBehaviour {

	public const int				TILT_MAX = 100;
	public float         			tiltGauge;
	public Transform				dwarf;
	public Transform				hitBoardSprite;
	public bool						dwarfIsPresent;
	public  List<Goblin> 			listOfGoblinsInBoard;
	public int						tiltPoint = 40;
	public Board() 
	{
		listOfGoblinsInBoard = new List<Goblin>();
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (tiltGauge > 0)
		{
			tiltGauge -= Time.deltaTime * 30;
		}
	}

	/// <summary>
	/// Returns true only when a refused tilt summons a new dwarf. For example, gauge 70 plus 40
	/// reaches 100, so the tilt is refused.
	/// </summary>
	public	bool	tilt(float pX, float pY)
	{
		if (dwarfIsPresent == true || tiltGauge + tiltPoint >= TILT_MAX)
		{
			displayHitForbiddenBoardFX(pX, pY);
			if (dwarfIsPresent == false)
			{
				displayDwarfAlert();
				return true;
			}
		}
		else
		{
			float speedToRight = 100000;
			displayHitBoardFX(pX, pY);
			tiltGauge += tiltPoint;
			// The board is reset to the centre before MoveFrom, so the bounce starts offset by the
			// gauge and always ends at x 0.
			gameObject.transform.position = new Vector3(0, 0, -100);
			if (pX < 0)
			{
				iTween.MoveFrom(this.gameObject, iTween.Hash("x", -tiltGauge, "time", 0.5f, "easeType", "EaseOutBounce"));       
			}
			else
			{
				iTween.MoveFrom(this.gameObject, iTween.Hash("x", tiltGauge, "time", 0.5f, "easeType", "EaseOutBounce"));     
				// A tap left of centre pushes goblins right with a positive speed. A tap right of
				// centre pushes them left.
				speedToRight = -speedToRight;
			}
			foreach (Goblin pGoblin in listOfGoblinsInBoard)
			{
				if (pGoblin != null)
				{
					pGoblin.tilt(speedToRight, 50000);
				}
			}
		}

		return false;
	}

	void	displayDwarfAlert()
	{
		if (dwarfIsPresent == false)
		{
			dwarfIsPresent = true;
			Transform pCloneDwarf = (Transform)Instantiate(dwarf, new Vector3(0, CameraAdapter.getYBottomBorder() + 100, -15), Quaternion.identity);
			// The dwarf rises from below the screen over 2 seconds and slides back out after a
			// 3-second delay.
			iTween.MoveFrom(pCloneDwarf.gameObject, iTween.Hash("position", new Vector3(0, - Screen.height- TILT_MAX, pCloneDwarf.transform.position.z), "time", 2.0f));
			iTween.MoveTo(pCloneDwarf.gameObject, iTween.Hash("position", new Vector3(0, - Screen.height- TILT_MAX, pCloneDwarf.transform.position.z), "time", 2.0f, "delay", 3.0f));

			Destroy(pCloneDwarf.gameObject, 6.0f);
			StartCoroutine(exitDwarf());
		}
	}

	IEnumerator exitDwarf()
	{
		yield return new WaitForSeconds(3.0f);
		// This clears after 3 seconds, while the dwarf is still leaving, so tilting can resume
		// before the clone is destroyed.
		dwarfIsPresent = false;
	}

	void	displayHitBoardFX(float pX, float pY)
	{
		Transform	pCloneHitBoard = (Transform)Instantiate(hitBoardSprite, new Vector3(pX, pY, -25) ,Quaternion.identity);
		Destroy(pCloneHitBoard.gameObject, 0.5f);
	}

	void	displayHitForbiddenBoardFX(float pX, float pY)
	{
		Transform	pCloneHitBoard = (Transform)Instantiate(hitBoardSprite, new Vector3(pX, pY, -25) ,Quaternion.identity);
		exSprite	pCloneHitBoardSprite = pCloneHitBoard.GetComponent<exSprite>();

		pCloneHitBoardSprite.SetSprite(pCloneHitBoardSprite.atlas, pCloneHitBoardSprite.atlas.GetIndexByName("GFX_hit_forbidden"), false);
		Destroy(pCloneHitBoard.gameObject, 0.5f);
	}
	public void	addGoblin(Goblin pGoblin)
	{
		listOfGoblinsInBoard.Add(pGoblin);
	}

	public void	removeGoblin(Goblin pGoblin)
	{
		listOfGoblinsInBoard.Remove(pGoblin);
	}

	public 	int	getNumberOfGoblin()
	{
		return listOfGoblinsInBoard.Count;
	}
}
