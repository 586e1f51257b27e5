/*
 * Holds localized strings from XML text assets in one shared instance. loadLanguages fills one
 * dictionary of single strings and one of string arrays, keyed by each element's name attribute.
 * English is loaded first, so the current language overwrites matching keys and any key it lacks
 * keeps its English text. The getters look values up, turn '#' into line breaks, and fall back to
 * the key, a fixed message or zero when nothing matches.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class LanguageManager
{
	//singleton des géniaux

	private static readonly LanguageManager instance = new LanguageManager ();
	
	/// <summary>
	/// An explicit static constructor means the instance is created only when the class is first
	/// used.
	/// </summary>
	static LanguageManager () { }
	private LanguageManager () {
		stringDictionary = new Dictionary <string, string> ();
		stringArrayDictionary = new Dictionary <string, string[]> ();
	}
	
	public static LanguageManager Instance
	{
		get { return instance; }
	}
	// choix de la langue
	private Dictionary < string , string > stringDictionary ;
	private Dictionary < string , string[] > stringArrayDictionary ;
	
	private string currentLanguage ;
	public void loadLanguages (TextAsset pEnglishXmlFile, TextAsset pCurrentLanguageXmlFile)
	{
		// Load the current language.
		if ( currentLanguage == null || currentLanguage != Application.systemLanguage.ToString ( ) ) 
		{
			// This runs only on the first call or after the system language has changed; later
			// calls with the same language leave both dictionaries untouched.
			currentLanguage = Application.systemLanguage.ToString();
			loadLanguages(pEnglishXmlFile);
			// The assets are compared by reference; when both arguments are the same asset it is
			// parsed once.
			if(pEnglishXmlFile != pCurrentLanguageXmlFile )
			{
				loadLanguages(pCurrentLanguageXmlFile);
			}
			
		}
	}
	
	
	public void loadLanguages (TextAsset pCurrentLanguageXmlFile )
	{

		
		// the XmlDocument
		XmlDocument currentXmlDocument = new XmlDocument ( ) ;
		// A null resolver stops the parser from fetching external resources that the XML refers
		// to.
		currentXmlDocument.XmlResolver = null ;
		// load the documents
		currentXmlDocument.LoadXml ( pCurrentLanguageXmlFile.text ) ;
		
		// get all string node
		XmlNodeList currentNodeList = currentXmlDocument.SelectNodes ( "//string" ) ;
		
		foreach ( XmlNode currentNode in currentNodeList ) 
		{
			stringDictionary [ currentNode.Attributes [ "name" ].Value ] = currentNode.InnerText ;
		}
		
		// get all string-array node
		XmlNodeList currentArrayNodeList = currentXmlDocument.SelectNodes ( "//string-array" ) ;
		
		foreach ( XmlNode currentArrayNode in currentArrayNodeList ) 
		{
			if ( currentArrayNode.HasChildNodes ) 
			{
				//create the string array of node's size
				string[] stringArray = new string[ currentArrayNode.ChildNodes.Count ] ;
				
				//fill it
				for ( int i = 0 ; i < currentArrayNode.ChildNodes.Count ; i ++ ) 
				{
					stringArray[i] = currentArrayNode.ChildNodes[i].InnerText ;
				}
				// Each child node becomes one entry, in order; an element with no children is
				// skipped and keeps any earlier array under that name.
				stringArrayDictionary [ currentArrayNode.Attributes [ "name" ].Value ] = stringArray ;
			}
		}	
	}
	
	public string getString ( string pStringKey ) 
	{
		//get the string from the dictionnary
		
		try 
		{
			string textValue = stringDictionary[ pStringKey ] ;
			
			// replace '#' char to '\n' char
			textValue = textValue.Replace ( '#' , '\n' ) ;
			return textValue ;
		}
		catch ( System.Collections.Generic.KeyNotFoundException )
		{
			Debug.Log ( "KeyNotFoundException : " + pStringKey ) ;
			return pStringKey ;
		}
		
	}
	
	public string getStringArray ( string pStringKey , int pIndex ) 
	{
		try 
		{
			//get the string array from the dictionnary
			if ( stringArrayDictionary [ pStringKey ].Length > pIndex ) 
			{
				string textValue = stringArrayDictionary [ pStringKey ] [ pIndex ] ;
				//replace '#' char to '\n' char
				textValue = textValue.Replace ( '#' , '\n' ) ;
				return textValue ;
			} else 
			{
				// An index past the end returns this fixed text rather than the key.
				return "Key Not Found" ;
			}
		}
		catch ( System.Collections.Generic.KeyNotFoundException )
		{
			Debug.Log ( "KeyNotFoundException : " + pStringKey );
			return pStringKey ;
		}
	}	
  
    public int getArrayLength(string pStringKey)
    {
        try
        {
            return stringArrayDictionary[pStringKey].Length;
        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
            Debug.Log("KeyNotFoundException : " + pStringKey);
            return 0;
        }
    }

}
