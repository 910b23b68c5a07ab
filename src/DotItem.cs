/*
 * Component exposing one Image reference that other scripts can assign or read.
 */
using UnityEngine;
using UnityEngine.UI;

public class DotItem : MonoBehaviour {

	public Image Img;
}
