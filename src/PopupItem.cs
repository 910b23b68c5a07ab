using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// One game of the quest list; GetData fills the fields, then Init shows them.
/// </summary>
public class PopupItem : Game {

	public string Link { get; set; }

	public Text NameText;

	public Text DescriptionText;

	public Text PointText;

	public Text TimeText;

	public RawImage IconImage;

	public IEnumerator Init () {
		NameText.text = Name;
		DescriptionText.text = Description;
		PointText.text = Point;
		TimeText.text = Time;
		WWW www = new WWW (Icon);
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
			IconImage.texture = www.texture;
		}
	}
}
