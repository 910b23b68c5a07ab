/*
 * A single warning panel reachable through Instance, which is set in Awake before the object hides
 * itself. Show reactivates it, fires the Show trigger and sets the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningScript : MonoBehaviour {

    public static WarningScript Instance;

    public Text View;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void Show(string content)
    {
        gameObject.SetActive(true);
        GetComponent<Animator>().SetTrigger("Show");
        View.text = content;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

}
