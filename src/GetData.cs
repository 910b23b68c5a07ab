/*
 * Downloads an XML document in a coroutine started from Start, and on a download error prints the
 * message and stops. The root's status and message texts are saved to PlayerPrefs. Each child of
 * data then becomes a PopupItem loaded from Resources and parented under the object named Contain.
 * The item is filled from its child elements and initialised by starting its Init coroutine on
 * this behaviour.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System;
using UnityEngine.UI;

public class GetData : MonoBehaviour {

	public GameObject ItemPrefab;

	void Start () {
		StartCoroutine(getData());
	}

	IEnumerator getData () {
		string url = "http://api.example/api/data/game";
		WWW www = new WWW (url);
		yield return www;
		if(!string.IsNullOrEmpty(www.error)){
			print("Error downloading: "+www.error);
			yield break;
		}

		XmlDocument doc = new XmlDocument();
		// With no resolver, parsing does not fetch external resources such as DTDs that the
		// response refers to.
		doc.XmlResolver = null;
		doc.LoadXml (www.text);
		
		string status = doc.DocumentElement.SelectSingleNode("status").InnerText;
		PlayerPrefs.SetString ("status",status);
		string message = doc.DocumentElement.SelectSingleNode("message").InnerText;
		PlayerPrefs.SetString ("message", message);
		XmlNodeList dataNodes = doc.DocumentElement.SelectSingleNode("data").ChildNodes;
		foreach(XmlNode node in dataNodes){
			GameObject ob = (GameObject)Instantiate(Resources.Load<GameObject>("PopupItem"));
			ob.transform.SetParent(GameObject.Find("Contain").transform);
			PopupItem item = ob.GetComponent<PopupItem>();
			// Every item node needs all eight elements: a missing one makes SelectSingleNode
			// return null, and reading InnerText then throws.
			item.ID = node.SelectSingleNode("id").InnerText;
			item.Name = node.SelectSingleNode("name").InnerText;
			item.Icon = node.SelectSingleNode("icon").InnerText;
			item.Link = node.SelectSingleNode("link").InnerText;
			item.Description = node.SelectSingleNode("description").InnerText;
			item.Point = node.SelectSingleNode("point").InnerText;
			item.Time = node.SelectSingleNode("time").InnerText;
			item.Type = node.SelectSingleNode("type").InnerText;
			StartCoroutine(item.Init());
		}
	}
}
