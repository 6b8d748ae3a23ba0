/*
 * Static helpers used across the game: point conversion between screen and world through
 * Camera.main, a tolerant float compare, a UI hit test through the current EventSystem, and
 * loading from Resources and StreamingAssets. Others search or destroy children, round-trip
 * objects through JSON or XML, parse delimited strings, build date keys and integer date ids,
 * encrypt strings to Base64, pick random items, and measure a RectTransform's world bounds. Every
 * method is static, and none keeps state between calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine.EventSystems;

public class Utility:MonoBehaviour
{
	public static Vector2 screen2world(Vector3 screenPos)
	{
		// For Unity, screenPos.z is the distance in front of the camera; the z of the result is
		// dropped.
		Vector3 p = Camera.main.ScreenToWorldPoint (screenPos);
		return new Vector2(p.x, p.y);
	}

	public static Vector2 screen2UIWorld(Vector3 screenPos)
	{
		Vector3 p = Camera.main.ScreenToWorldPoint (screenPos);
		return new Vector2(p.x, p.y);
	}

	public static Vector2 world2screen(Vector3 worldPos)
	{
		Vector3 p = Camera.main.WorldToScreenPoint (worldPos);
		return new Vector2(p.x, p.y);
	}

	public static Vector2 world2UIScreen(Vector3 worldPos)
	{
		Vector3 p = Camera.main.WorldToScreenPoint (worldPos);
		return new Vector2(p.x, p.y);
	}
	
	public static bool floatEquals(float p_fA, float p_fB)
	{
		// Absolute tolerance: 0.5f and 0.5000004f count as equal, while 0.5f and 0.50001f do not.
		if(Mathf.Abs(p_fA - p_fB) < 0.000001f)
		{
			return true;
		}
		
		return false;
	}

	public static bool IsPointerOverUIObject(Vector2 pos)
	{
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = pos;
		List<RaycastResult> results = new List<RaycastResult>();
		if (EventSystem.current != null) {
			// With no current EventSystem, no raycast runs and the result is false.
			EventSystem.current.RaycastAll (eventDataCurrentPosition, results);
		}
		// A hit reported by any raycaster the EventSystem knows counts.
		return results.Count > 0;
	}
	
	public static string loadText(string p_textFile)
	{
		// The name is a path below a Resources folder, without extension. A missing asset logs an
		// error and returns null.
		TextAsset textAsset = Resources.Load("Data/" + p_textFile, typeof(TextAsset)) as TextAsset;
		if(textAsset == null)
		{
			Debug.LogError("error in loadText file: " + p_textFile);
			return null;
		}
		
		return textAsset.text;
	}
	
	public static Font loadFont(string p_fontFile){
		Font font = Resources.Load("Fonts/" + p_fontFile, typeof(Font)) as Font;
		if(font == null)
		{
			Debug.LogError("error in loadFont file: " + p_fontFile);
			return null;
		}
		
		return font;
	}
	
	public static void RemoveAllChildren(Transform parentNode)
	{
		int iChildCount = parentNode.childCount;
		// Unity's Destroy takes effect at the end of the frame, so these children still count in
		// childCount right after the call.
		for(int i = iChildCount - 1; i >= 0; --i)
		{
			GameObject.Destroy(parentNode.GetChild(i).gameObject);
		}
	}
	

	public static T JsonToClass<T>(string p_strJson) where T : class
	{
		T tRet = JsonUtility.FromJson<T> (p_strJson);
		return tRet;
	}

	public static T[] JsonToClasses<T>(string p_strJson) where T : class
	{
		T[] tRet = new T[0] ;
		return tRet;
	}

	public static string classToJson<T>(T p_object) where T : class
	{
		string strRet = JsonUtility.ToJson(p_object);
		return strRet;
	}

	public static List<int> splitStringToIntList(string p_strContent, string p_strSplit = ",")
	{
		string[] arrContents ;
		List<int> listContents = new List<int>();
		// Empty pieces are dropped, so "1,,2," gives [1, 2]. A piece that is not a number makes
		// int.Parse throw.
		arrContents = p_strContent.Split(new string[]{p_strSplit}, System.StringSplitOptions.RemoveEmptyEntries);
		foreach(string str in arrContents)
		{
			listContents.Add (int.Parse(str));
		}
		return listContents;
	}

	public static List<float> splitStringToFloatList(string p_strContent, string p_strSplit = ",")
	{
		string[] arrContents ;
		List<float> listContents = new List<float>();
		arrContents = p_strContent.Split(new string[]{p_strSplit}, System.StringSplitOptions.RemoveEmptyEntries);
		foreach(string str in arrContents)
		{
			// float.Parse uses the current culture's decimal separator.
			listContents.Add (float.Parse(str));
		}
		return listContents;
	}
	
	public static List<string> splitStringToStringList(string p_strContent, string p_strSplit = ",")
	{
		string[] arrContents ;
		List<string> listContents = new List<string>();
		arrContents = p_strContent.Split(new string[]{p_strSplit}, System.StringSplitOptions.RemoveEmptyEntries);
		foreach(string str in arrContents)
		{
			listContents.Add (str);
		}
		return listContents;
	}

	public static string GetDateStringNowYear_Month_Day()
	{
		// This uses local time, so the string changes at local midnight.
		string szTime = System.DateTime.Now.ToString("yyyy-MM-dd");
		return szTime;
	}

	public static string GetDailyRewardMarkString()
	{
		string strDate = GetDateStringNowYear_Month_Day ();
		// The date followed by "/got" gives a mark that is different on each local day.
		string strDaliyMark = strDate + "/got";
		return strDaliyMark;
	}

	public static string Encrypt(string toEncrypt){
 
		byte[] keyArray = System.Text.UTF8Encoding.UTF8.GetBytes ("12345678901234567890123456789012");
		
		byte[] toEncryptArray = System.Text.UTF8Encoding.UTF8.GetBytes (toEncrypt);
		
		// Rijndael with the default 128-bit block, ECB mode and PKCS7 padding; the cipher bytes
		// are Base64-encoded so they can be stored as text.
		System.Security.Cryptography.RijndaelManaged rDel = new System.Security.Cryptography.RijndaelManaged ();
		
		rDel.Key = keyArray;
		
		rDel.Mode = System.Security.Cryptography.CipherMode.ECB;
		
		rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
		
		System.Security.Cryptography.ICryptoTransform cTransform = rDel.CreateEncryptor ();
		
		byte[] resultArray = cTransform.TransformFinalBlock (toEncryptArray, 0, toEncryptArray.Length);
		
		return System.Convert.ToBase64String (resultArray, 0, resultArray.Length);
	}

	public static string Decrypt(string toDecrypt){
		byte[] keyArray = System.Text.UTF8Encoding.UTF8.GetBytes ("12345678901234567890123456789012");
		
		// Decrypt must use the same key, mode and padding as Encrypt. Input that is not Base64, or
		// not produced by Encrypt, throws.
		byte[] toEncryptArray = System.Convert.FromBase64String (toDecrypt);
		
		System.Security.Cryptography.RijndaelManaged rDel = new System.Security.Cryptography.RijndaelManaged ();
		
		rDel.Key = keyArray;
		
		rDel.Mode = System.Security.Cryptography.CipherMode.ECB;
		
		rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
		
		System.Security.Cryptography.ICryptoTransform cTransform = rDel.CreateDecryptor ();
		
		byte[] resultArray = cTransform.TransformFinalBlock (toEncryptArray, 0, toEncryptArray.Length);
		
		return System.Text.UTF8Encoding.UTF8.GetString (resultArray);
	}

	public static string SerializeObject(object pObject, System.Type ty)
	{
		string xmlizedString = null;
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(ty);
		System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (System.IO.MemoryStream)xmlTextWriter.BaseStream;
		xmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return xmlizedString;
	}
	
	public static object DeserializeObject(string pXmlizedString, System.Type ty)
	{
		System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(ty);
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
		// DTDs are refused and no resolver is set, so no external entity or schema is fetched
		// while reading.
		readerSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
		readerSettings.XmlResolver = null;
		System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(memoryStream, readerSettings);
		return xs.Deserialize(xmlReader);
	}

	public static string UTF8ByteArrayToString(byte[] characters) {
		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return (constructedString);
	}
	
	public static byte[] StringToUTF8ByteArray(string pXmlString) {
		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}

	public static T[] GetTypeArray<T>(GameObject[] gameObjects)
	{
		T[] componentArray= new T[gameObjects.Length];
		for(int i=0; i < gameObjects.Length; ++i)
		{
			// The result keeps the input's order and length, one entry per GameObject.
			componentArray [i] = gameObjects [i].GetComponent<T> ();
		}
		return componentArray;
	}

	public static void FindInChild<T>(Transform root, List<T> list)
	{
		// Depth-first: each child is added before its own descendants. The root itself is not
		// checked.
		for(int i=0; i<root.childCount; ++i)
		{
			T component = root.GetChild (i).GetComponent<T> ();
			if (component != null) 
			{
				list.Add (component);
			}
			FindInChild<T> (root.GetChild(i).transform, list);
		}
	}

	public static T FindInParent<T>(Transform root) where T: Component
	{
		T component = null;
		while(root != null)
		{
			// The search starts at root itself and walks up the parents. It returns null when no
			// ancestor has a T.
			component = root.GetComponent<T> ();
			if (component != null) {
				break;
			}
			root = root.parent;
		}
		return component;
	}

	public static int GetMonthID(System.DateTime dateTime)
	{
		return 100*dateTime.Year + dateTime.Month;
	}

	public static int GetDayID(System.DateTime dateTime)
	{
		// Two decimal digits each for month and day: month 7, day 9 give an id ending in 0709.
		// GetMonthByMonthID and GetDayByDayID read the last two digits back.
		return 10000*dateTime.Year + 100*dateTime.Month + dateTime.Day;
	}

	public static int GetMonthByMonthID(int savedMonthID)
	{
		return savedMonthID % 100;
	}

	public static int GetDayByDayID(int savedDayID)
	{
		return savedDayID % 100;
	}

	public static string GetBuildInfo()
	{
		string fileNameStr = "build_info.txt";
		string dirPath = Application.streamingAssetsPath;
		if(dirPath == string.Empty)
		{
			// This fallback path is used when Unity reports no StreamingAssets path.
			dirPath = Application.dataPath + "/StreamingAssets/";
		}
		string filePathStr = System.IO.Path.Combine(dirPath, fileNameStr);
		WWW www = new WWW(filePathStr);
		// The caller is blocked until the request finishes; the text is read only after that.
		while (!www.isDone) {}
		return www.text;
	}

	public static List<T> getRandomList<T>(List<T> originList, int selectCount)
	{
		List<T> list = new List<T> ();
		List<int> indexList = new List<int> ();
		
		if (selectCount <= 0) {
			return list;
		}

		if (selectCount >= originList.Count) {
			// The original list itself is returned, not a copy.
			return originList;
		}

		int originCount = originList.Count;
		// Rejection sampling: indices are drawn until selectCount distinct ones are found, and
		// items come back in draw order.
		while (true) {
			int randomIndex = Random.Range(0, originCount);
			T objItem = originList [randomIndex];
			if (!indexList.Contains (randomIndex)) {
				indexList.Add (randomIndex);
				list.Add (objItem);
				if (list.Count >= selectCount) {
					break;
				}
			}
		}

		return list;
	}

	public static int GetRandomIndexByWeights(int[] weights)
	{
		for (int i = 0; i < weights.Length; ++i) {
			// Every weight must be 1..100 and the total exactly 100, otherwise -1. Empty input
			// sums to 0 and also gives -1.
			if (weights[i] < 1 || weights[i] > 100) {
				return -1;
			}
		}

		if (weights.Sum() != 100) {
			return -1;
		}

		int sum = 0;
		int[] sumWeights = new int[weights.Length];
		for (int i = 0; i < weights.Length; ++i) {
			sum += weights [i];
			sumWeights[i] = sum;
		}

		// Weights {20, 30, 50} give cumulative bounds 20, 50, 100. A roll of 35 from 0..99 is
		// below 50, so it picks index 1.
		int randNum = Random.Range(0, 100);
		for (int i = 0; i < sumWeights.Length; ++i) {
			if (randNum < sumWeights [i]) {
				return i;
			}
		}

		return -1;
	}

	public static int GetRandomIndexByWeights(List<int> weightsList)
	{
		return GetRandomIndexByWeights (weightsList.ToArray());
	}
	public static Vector3 GetCornerDown(RectTransform target)
	{
		Vector3[] corners = new Vector3[4];
		target.GetWorldCorners (corners);

		Vector3 minCorner = new Vector3 (float.MaxValue, float.MaxValue, float.MaxValue);
		for (int i = 0; i<4; i++) {
			// Component-wise minimum over the four corners, so under rotation the result need not
			// be one of the corners. GetCornerUp mirrors this with the maximum.
			minCorner = Vector3.Min (corners [i], minCorner);
		}

		return minCorner;
	}

	public static Vector3 GetCornerUp(RectTransform target)
	{
		Vector3[] corners = new Vector3[4];
		target.GetWorldCorners (corners);
		
		Vector3 maxCorner = new Vector3 (float.MinValue, float.MinValue, float.MinValue);

		for (int i = 0; i<4; i++) {
			maxCorner = Vector3.Max (corners [i], maxCorner);
		}

		return maxCorner;
	}
}
