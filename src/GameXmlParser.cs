/*
 * Localizes UI text at startup: Awake picks a language code, loads the matching strings XML and
 * keeps each row's id and text elements. Any Text or TextMesh under the root whose current text
 * equals a row id gets that row's text. UpdateText repeats the swap for components added later,
 * and GetRowText looks up one string; both read the stored rows, so Awake must have run first.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// Falls back to the object named "UI" when no root is assigned.
/// </summary>
public class GameXmlParser : MonoBehaviour {

	public GameObject rootObject;

	GameObject gameRootObject;
	Text[] texts;
	TextMesh[] texts_mesh;

	/// <summary>
	/// Holds one row's id and text elements; the getters warn but still return null if unset.
	/// </summary>
	struct Strings
	{
		System.Xml.XmlElement id;
		System.Xml.XmlElement text;

		public void SetId(XmlElement value){
			this.id = value;
		}

		public void SetText(XmlElement value){
			this.text = value;
		}

		public System.Xml.XmlElement GetId(){
			if (id == null) {
				Debug.LogWarning ("Not init id xml strings");
			}
			return id;
		}

		public System.Xml.XmlElement GetText(){
			if (text == null) {
				Debug.LogWarning ("Not init text xml strings");
			}
			return text;
		}
	}

	Strings[] structStr;

	void Awake(){
		InitXmlParser ();
	}
	// Update is called once per frame
	void Update () {
	
	}

	string GetPathStrings(){

		string pathStrings;

		// On Android the file is copied from streaming assets to persistent storage, blocking
		// until the download finishes, and that copy's path is returned.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			pathStrings = Application.dataPath + "/Raw/strings_ru.xml"; 
		} else if (Application.platform == RuntimePlatform.Android) {
		
			string tmp_path_str = Path.Combine (Application.streamingAssetsPath, "strings_ru.xml");
		
			WWW loadStrings = new WWW (tmp_path_str);
			while (!loadStrings.isDone);

			string persPath = Application.persistentDataPath + "/strings_ru.xml";
			File.WriteAllBytes (persPath, loadStrings.bytes);

			pathStrings = persPath;
		} else {
			pathStrings = Application.dataPath + "/StreamingAssets/strings_ru.xml"; 
		}
		return pathStrings;
	}

	void InitXmlParser(){

		if (rootObject) {
			gameRootObject = rootObject;
		} else {
			gameRootObject = GameObject.Find("UI");
		}

		string path_string = Common.Methods.GetPathStrings (GetLang());
		// Passing true includes inactive children, so hidden panels are localized too.
		texts = gameRootObject.GetComponentsInChildren<Text>(true);
		texts_mesh = gameRootObject.GetComponentsInChildren<TextMesh>(true);

		XmlDocument reader = new XmlDocument ();
		reader.Load (path_string);
		XmlNodeList nodes = reader.GetElementsByTagName("row");
		structStr = new Strings[nodes.Count];

		for (int i = 0; i < nodes.Count; i++) {
			// Pairs the i-th id with the i-th text in document order, so every row must hold
			// exactly one of each.
			XmlElement element_id = (XmlElement)reader.GetElementsByTagName ("id")[i];
			XmlElement element_text = (XmlElement)reader.GetElementsByTagName ("text")[i];

			structStr [i].SetId (element_id);
			structStr [i].SetText (element_text);

			for (int j = 0; j < texts.Length; j++) {
				// A component's text acts as its key; once swapped it no longer matches, so later
				// passes leave it alone.
				if (element_id.InnerText == texts [j].text) {
					texts [j].text = element_text.InnerText;
				}
			}

			for (int j = 0; j < texts_mesh.Length; j++) {
				if (element_id.InnerText == texts_mesh [j].text) {
					// Turns the two-character sequence backslash-n into a real line break, for
					// TextMesh only.
					texts_mesh[j].text = element_text.InnerText.Replace("\\n","\n");
				}
			}
		}
	}

	public void UpdateText(){

		// Collects components again so ones created after Awake are included.
		texts = gameRootObject.GetComponentsInChildren<Text>(true);
		texts_mesh = gameRootObject.GetComponentsInChildren<TextMesh>(true);
		for (int i = 0; i < structStr.Length; i++) {
			XmlElement element_id = structStr [i].GetId ();
			XmlElement element_text = structStr [i].GetText ();
			for (int j = 0; j < texts.Length; j++) {
				if (element_id.InnerText == texts [j].text) {
					texts [j].text = element_text.InnerText;
				}
			}
			for (int j = 0; j < texts_mesh.Length; j++) {
				if (element_id.InnerText == texts_mesh [j].text) {
					texts_mesh [j].text = element_text.InnerText.Replace("\\n","\n");
				}
			}
		}
	}

	public string GetRowText(string id_text){
		for (int i = 0; i < structStr.Length; i++) {
			XmlElement element_id = structStr [i].GetId ();
			XmlElement element_text = structStr [i].GetText ();
			if (element_id.InnerText == id_text) {
				return  element_text.InnerText;
			}
		}
		// Returns an empty string for an unknown id; a match returns the raw text without
		// line-break conversion.
		return string.Empty;
	}

	string GetLang(){
		string langStr = "en";

		// Each later check overrides earlier ones. The final else binds only to the Japanese
		// check, so for Russian the Android locale is still queried and "hi_IN" turns "ru" into
		// "hi".
		if(Application.systemLanguage == SystemLanguage.Russian){
			langStr = "ru";
		}else if(Application.systemLanguage == SystemLanguage.German){
			langStr = "de";
		}		

		if(Application.systemLanguage == SystemLanguage.French){
			langStr = "fr";
		}
		
		if(Application.systemLanguage == SystemLanguage.Spanish){
			langStr = "es";
		}
		
		if(Application.systemLanguage == SystemLanguage.Korean){
			langStr = "ko";
		}
		
		if(Application.systemLanguage == SystemLanguage.Chinese){
			langStr = "ch";
		}
		
		if(Application.systemLanguage == SystemLanguage.Japanese){
			langStr = "jp";
		}
		
		else if(GetLangAndroid() == "hi_IN")
		{
			langStr = "hi";
		}

		return langStr;
	}

	string GetLangAndroid () {
		try {
			AndroidJavaClass cls = new AndroidJavaClass ("java.util.Locale");
			AndroidJavaObject local = cls.CallStatic<AndroidJavaObject> ("getDefault");
			string lln = local.Call<string> ("toString");
			return lln;
		} catch (System.Exception) {
			return "Error";
		}
	}

}
