/*
 * Fades a pooled TextMesh: after SetCheckTrue, Update lowers alpha by 0.1 each frame, reaching 0
 * after ten frames. OnEnable restores full opacity for reuse, and Remove recycles the parent.
 */
using UnityEngine;
using sObjectPool;

public class TextScore : MonoBehaviour {

	private TextMesh _text;

	private bool _check = false;

	private Color _color = Color.white;

	void Start () {
		_text = GetComponent<TextMesh> ();
	}

	void OnEnable()
	{
		_color.a = 1;
		_check = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (_check) {
			_color.a -= 0.1f;
			_text.color = _color;
		}
	}

	public void SetCheckTrue()
	{
		_check = true;
	}

	public void Remove()
	{
		gameObject.transform.parent.Recycle ();
	}
}
