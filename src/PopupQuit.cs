/*
 * Controls a quit confirmation panel hidden in Start: ShowPopUp opens it, NoClick closes it,
 * YesClick exits and RateClick opens a store page.
 */
using UnityEngine;

public class PopupQuit : MonoBehaviour {

	public GameObject Popup;
	// Use this for initialization
	void Start () {
		Popup.SetActive (false);
	}
	
	public void ShowPopUp()
	{
		Popup.SetActive (true);
	}


	public void YesClick()
	{
		Application.Quit ();
	}

	public void NoClick()
	{

		Popup.SetActive (false);
	}

	public void RateClick()
	{
		Application.OpenURL (@"market://details?id=com.example.bomber");
	}

}
