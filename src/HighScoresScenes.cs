/*
 * Shows an online leaderboard fetched from the Scoreoid web API: the player's rank, league and the
 * total player count, plus a 10-line page of scores that the player can move through. On first use
 * with the name "default", it opens a name popup and the touch keyboard; once a free name is
 * accepted, the player is created and the scores are loaded. Scores are fetched in blocks of about
 * 100 into xmlDocScores, and displayScores cuts the visible 10 lines out of that cached block.
 * firstLine and lastLine track the visible window, while firstScoreCalled and lastScoreCalled
 * track the fetched block; the paging buttons refetch only when the window leaves the block.
 */
using System.Xml;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HighscoresScenes : MonoBehaviour 
{
	/// <summary>
	/// Number of visible leaderboard rows; highScoreLines needs at least this many entries, since
	/// displayScores fills or clears indices 0..9.
	/// </summary>
	private const int numberOflines = 10;
	
	public exSpriteFont rankValue;
	public exSpriteFont totalRankValue;
	public HighScoreLine[] highScoreLines;
	public exSprite rankImage;
	public exSpriteFont leagueName;

	private TouchScreenKeyboard keyboard;
	private bool mustListenKeyboard = false;
	private bool mustCreateUser = false;
	private PopupConfirmation currentPopup;
	public PopupConfirmation namePopup;
	
	/// <summary>
	/// Name used for the user calls and for bolding the player's own row; the value "default" means
	/// no name has been chosen yet.
	/// </summary>
	private string playerName = PlayerInfo.Instance.getPlayerName();
	
	private Background background;
	private XmlDocument xmlDocScores;
	
	private int lastLine = numberOflines;
	private int firstLine = 0;
	/// <summary>
	/// 1-based limit range of the block last fetched into xmlDocScores; getTopScores updates it
	/// only after a successful response.
	/// </summary>
	private int firstScoreCalled = 1;
	private int lastScoreCalled = 100;
	
	/// <summary>
	/// Total player count from countPlayers; btNext clamps paging to it.
	/// </summary>
	private int numberOfScores = 0;

	// Use this for initialization
	private void Start () 
	{
		// Hidden until displayRank has a rank to pick the league sprite from.
		rankImage.renderer.enabled = false;
		
		if(playerName == "default")
		{
			NamePlayer();
			mustCreateUser = true;
		}
		else
		{
			StartCoroutine(displayHighScores());
		}
		
		Background b = FindObjectOfType(typeof(Background)) as Background;
		b.setToLightBlack();
	}
	
	private IEnumerator displayHighScores()
	{
		// Not an iterator: the upload, count and rank requests start as soon as this is called,
		// and only the returned top-scores request is what the caller's StartCoroutine runs. The
		// score is uploaded only when PlayerInfo reports it should be and a real name is set.
		if(PlayerInfo.Instance.mustUploadScore(PlayerInfo.Instance.getTotalScore()) && playerName != "default")
		{
			StartCoroutine(createScore());
		}
		
		StartCoroutine(countBestScore());
		StartCoroutine(getRank());
		return getTopScores(firstScoreCalled, lastScoreCalled, firstLine, lastLine);
	}
	
	// Update is called once per frame
	void Update () 
	{		
		// Polled every frame while the name keyboard is open.
		if(mustListenKeyboard)
		{
			listenKeyboard();
		}
		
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
						buttonAction(name);
					}
				}
			}
		}
	}

	private void findMe()
	{
		int rank = int.Parse(rankValue.text);
		// Rounds the rank down to the start of its 10-line page; for example, rank 37 gives
		// firstLine 30 and lastLine 40. Rank 1 gives 0 and 10.
		firstLine = (rank - 1) - ((rank - 1) % numberOflines);
		lastLine = firstLine + numberOflines;
		if(firstLine < 0)
		{
			firstLine = 0;
			lastLine = numberOflines;
		}
		
		// Refetches when the page lies outside the cached block; otherwise the page is taken from
		// the block already loaded.
		if(firstLine >= lastScoreCalled || lastLine <= firstScoreCalled)
		{
			// Integer division picks the 100-block that holds the page; for example, firstLine 130
			// requests limits 101..201.
			int minLimit = ((int) Mathf.Floor(firstLine/100)) * 100 + 1;
			StartCoroutine(getTopScores(minLimit, minLimit + 100, firstLine, lastLine));
		}
		else
		{
			displayScores(firstLine, lastLine);
		}
	}

	private void buttonAction(string pButtonName)
	{
		if(pButtonName == "btMe" && currentPopup == null)
		{
			findMe();
		}
		else if(pButtonName == "btNext"  && currentPopup == null)
		{
			// Moves one page forward. If this passes the total, the window snaps to the last 10
			// lines; with 45 players, 40..50 becomes 35..45.
			firstLine += numberOflines;
			lastLine += numberOflines;
			if(lastLine > numberOfScores)
			{
				lastLine = numberOfScores;
				firstLine = System.Math.Max(0, lastLine - numberOflines);
			}
			
			// Past the cached block, the next block (firstScoreCalled + 100 to + 200) is requested
			// and then displayed.
			if(firstLine >= lastScoreCalled)
			{
				StartCoroutine(getTopScores(firstScoreCalled + 100, firstScoreCalled + 200, firstLine, lastLine));
			}
			else
			{
				displayScores(firstLine, lastLine);
			}
		}
		else if(pButtonName == "btPrev"  && currentPopup == null)
		{
			// Moves one page back, stopping at the first page.
			firstLine -= numberOflines;
			lastLine -= numberOflines;
			if(firstLine < 0)
			{
				firstLine = 0;
				lastLine = numberOflines;
			}
			
			// If the window ends before the cached block starts, the previous 100-block is loaded.
			if(lastLine <= firstScoreCalled)
			{
				StartCoroutine(getTopScores(firstScoreCalled - 100, firstScoreCalled, firstLine, lastLine));
			}
			else
			{
				displayScores(firstLine, lastLine);
			}
		}
		else if(pButtonName == "btTop10"  && currentPopup == null)
		{
			firstLine = 0;
			lastLine = numberOflines;
			
			if(firstLine < firstScoreCalled)
			{
				StartCoroutine(getTopScores(1, 100, firstLine, lastLine));
			}
			else
			{
				displayScores(firstLine, lastLine);
			}
		}
	}

	private void listenKeyboard()
	{
		// When the keyboard closes, the typed name is kept, listening stops and the popup is
		// dismissed; a new user is created only on the first-run path.
		if(keyboard.done)
		{
			playerName = keyboard.text;
			mustListenKeyboard = false;
			
			if(mustCreateUser)
			{
				StartCoroutine(createUser());
			}
			currentPopup.desappear();
			
		}
		else
		{
			// While typing, the popup mirrors the current text every frame.
			playerName = keyboard.text;
			currentPopup.description.text = playerName;
		}	
	}
	
	void NamePlayer()
	{
		displayPopup(LanguageManager.Instance.getString("enter_name"), "name");
		// Opens the keyboard prefilled with the current name and shows a popup that listenKeyboard
		// keeps updated.
		keyboard = TouchScreenKeyboard.Open(playerName, TouchScreenKeyboardType.Default, false, false, false, false, "Enter Name");
		mustListenKeyboard = true;
	}
	
	IEnumerator createUser()
	{
		string urlCreatePlayer = "https://www.scoreoid.com/api/createPlayer";
		WWWForm form = new WWWForm();
		form.AddField("api_key", "YOUR_SCOREOID_API_KEY");
		form.AddField("game_id", "YOUR_SCOREOID_GAME_ID");
		form.AddField("response", "xml");
		form.AddField("username", playerName);
		form.AddField("score", PlayerInfo.Instance.getTotalScore());

        WWW www = new WWW(urlCreatePlayer, form);

        yield return www;
		
        if(www.error == null)
        {
           	Debug.Log("request completed!: " + www.text);
			// A response containing an error element means the name was refused; the player is
			// asked again, and mustCreateUser stays set so the next entry retries.
			if(! userAlreadyUsed(www.text))
			{
				PlayerInfo.Instance.setPlayerName(playerName);	
				StartCoroutine(displayHighScores());
			}
			else
			{
				NamePlayer();
				mustCreateUser = true;
			}
    	}
    	else
		{
		    // Network failures only show a popup; the name is not saved and no scores are loaded.
		    displayPopup("Error", www.error);
		    Debug.Log("WWW Error: " + www.error);
		}
        
	}
	
	private IEnumerator getRank()
	{
		string urlplayerRank = "https://www.scoreoid.com/api/getPlayerRank";
		WWWForm form = new WWWForm();
		form.AddField("api_key", "YOUR_SCOREOID_API_KEY");
		form.AddField("game_id", "YOUR_SCOREOID_GAME_ID");
		form.AddField("response", "xml");
		form.AddField("username", PlayerInfo.Instance.getPlayerName());

		WWW www = new WWW(urlplayerRank, form);
		
		yield return www;
		
		if(www.error == null)
		{
			Debug.Log ("request completed!: " + www.text);
			displayRank(www.text);
		}
		else
		{
		    Debug.Log("WWW Error: " + www.error);
		}
	}
	
	
	
	
	private IEnumerator createScore()
	{
		string urlCreateScore = "https://www.scoreoid.com/api/createScore";
		WWWForm form = new WWWForm();
		int score = PlayerInfo.Instance.getTotalScore();
		
		form.AddField("api_key", "YOUR_SCOREOID_API_KEY");
		form.AddField("game_id", "YOUR_SCOREOID_GAME_ID");
		form.AddField("response", "xml");
		form.AddField("username", PlayerInfo.Instance.getPlayerName());
		form.AddField("score", score); 
		
		WWW www = new WWW (urlCreateScore, form);
		
		yield return www;

		if(www.error == null)
		{
			// Recorded only after a successful upload, for PlayerInfo's later mustUploadScore
			// checks.
			PlayerInfo.Instance.setLastScoreUploaded(score);
			Debug.Log ("request completed!: " + www.text);
		}
		else
		{
			displayPopup("Error", www.error);
		    Debug.Log("WWW Error: " + www.error);
		}		
	}
	
	private IEnumerator countBestScore()
	{
		string urlCountPlayers = "https://www.scoreoid.com/api/countPlayers";
		WWWForm form = new WWWForm();

		form.AddField("api_key", "YOUR_SCOREOID_API_KEY");
		form.AddField("game_id", "YOUR_SCOREOID_GAME_ID");
		form.AddField("response", "xml");
		
		
		WWW www = new WWW (urlCountPlayers, form);
		
		yield return www;

		if(www.error == null)
		{
			Debug.Log ("request completed!: " + www.text);
						
 			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, the XML loader does not fetch external resources that the response
			// refers to; every parse in this class does the same.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(www.text);
			
			XmlNode node = xmlDoc.SelectSingleNode("//players");
			
			// The count is parsed as a float and then truncated, so a value such as "120.0" still
			// gives 120.
			numberOfScores = (int) float.Parse(node.InnerText);
			totalRankValue.text = numberOfScores.ToString();
		}
		else
		{
		    Debug.Log("WWW Error: " + www.error);
		}	}
	
	private IEnumerator getTopScores(int pFirstScoreCalled, int pLastScoreCalled, int pFirstLine, int pLastLine)
	{
		Debug.Log ("getTopScores limit : " + pFirstScoreCalled.ToString() + "," + pLastScoreCalled.ToString());
		
		string urlGetScore = "https://www.scoreoid.com/api/getBestScores";
		WWWForm form = new WWWForm();
		
		form.AddField("api_key", "YOUR_SCOREOID_API_KEY");
		form.AddField("game_id", "YOUR_SCOREOID_GAME_ID");
		form.AddField("response", "xml");
		form.AddField("order_by", "score");
		form.AddField("order", "desc");
		// The service receives the range as "first,last", for example "101,201".
		form.AddField("limit", pFirstScoreCalled.ToString() + "," + pLastScoreCalled.ToString());
		
        WWW www = new WWW (urlGetScore, form);
		
		yield return www;
		
		if(www.error == null)
		{
			if(xmlDocScores != null)
			{
				xmlDocScores.RemoveAll();
			}
			
			xmlDocScores = new XmlDocument();
			xmlDocScores.XmlResolver = null;
			xmlDocScores.LoadXml(www.text);

			// The cached block bounds change only together with a successful replacement of
			// xmlDocScores, so displayScores offsets against the block that is actually loaded.
			firstScoreCalled = pFirstScoreCalled;
			lastScoreCalled = pLastScoreCalled;

			displayScores(pFirstLine, pLastLine);
		}
		else
		{
		    Debug.Log("WWW Error: " + www.error);
		}
	}
	
	public void displayRank(string pXmlFile)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(pXmlFile);

		// Reads the rank element, then picks the league sprite "rank_" + league and the league
		// name at index league − 1.
		XmlNode node = xmlDoc.SelectSingleNode("//rank");
		rankValue.text = node.InnerText;
		
		int rank = int.Parse(node.InnerText);
		rankImage.SetSprite(rankImage.atlas, rankImage.atlas.GetIndexByName("rank_" + Constants.getLeague(rank)), false);
		rankImage.renderer.enabled = true;
		leagueName.text = LanguageManager.Instance.getStringArray("leagues", Constants.getLeague(rank) - 1);
	}
	
	public bool userAlreadyUsed(string pXmlFile)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(pXmlFile);
		
		XmlNode node = xmlDoc.SelectSingleNode("//error");
		// Any error element counts as a refusal, and its text is shown as an on-screen message.
		if(node != null)
		{
			Camera.main.GetComponent<CameraAdapter>().createNewInformationMessage(node.InnerText);
			return true;
		}

		return false;
	}
	
	public void displayScores(int pFirst, int pLast)
	{
		// Nothing is drawn until a block of scores has loaded.
		if(xmlDocScores == null)
		{
			return;
		}
		XmlNode root = xmlDocScores.SelectSingleNode("//scores");
		XmlNodeList nodeList = root.SelectNodes("player");
		
		int scoreNumber = 0;
		
		int playerNumber = 0;
		int firstBoundaries = pFirst - (firstScoreCalled - 1);
		int lastBoundaries = pLast - (firstScoreCalled - 1);
		// rank is incremented before display, so line offset 30 is shown as rank 31.
		int rank = pFirst;
		
		foreach (XmlNode node in nodeList)
		{		
			if(playerNumber >= firstBoundaries && playerNumber < lastBoundaries)
			{
				if(scoreNumber < numberOflines)
				{
					string username = node.Attributes["username"].Value;
					// Names are cut to 20 characters to fit the row.
					if(username.Length > 20)
					{
						username = username.Substring(0, 20);
					}
					
					if(highScoreLines[scoreNumber].nameValue != null)
					{
						highScoreLines[scoreNumber].nameValue.text = username;
					}
					
					XmlNode scoreNode = node.SelectSingleNode("score");
					highScoreLines[scoreNumber].scoreValue.text = scoreNode.Attributes["score"].Value;
					
					rank++;
					highScoreLines[scoreNumber].rankValue.text = rank.ToString();
					
					// The player's own row, matched by exact name, is drawn bold; every other row
					// is reset to normal, since the rows are reused between pages.
					if(username == playerName)
					{
						highScoreLines[scoreNumber].makeMeBold();
					}
					else
					{
						highScoreLines[scoreNumber].makeMeNormal();
					}
					
					scoreNumber++;
				}
				else
				{
					break;
				}
			}
			else if(playerNumber > lastBoundaries)
			{
				break;
			}
			playerNumber++;
		}

		// Rows left over when the block has fewer players than the window are blanked.
		for(;scoreNumber < numberOflines; scoreNumber++)
		{
			highScoreLines[scoreNumber].nameValue.text = string.Empty;
			highScoreLines[scoreNumber].rankValue.text = string.Empty;
			highScoreLines[scoreNumber].scoreValue.text = string.Empty;
		}
	}

	private void displayPopup(string pTitle, string pDescription)
	{
	    // Only one popup is kept: any existing one is dismissed before the new one replaces it.
	    if(currentPopup != null)
		{
			currentPopup.desappear();
		}
		currentPopup = Instantiate(namePopup, new Vector3(0, 0, -25), Quaternion.identity) as PopupConfirmation;
		currentPopup.title.text = pTitle;
		currentPopup.description.text = pDescription;
		currentPopup.hideGold();
		currentPopup.transform.parent = this.gameObject.transform;
	}
}
