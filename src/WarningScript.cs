using UnityEngine;
using UnityEngine.UI;

public class WarningScript : MonoBehaviour {

    public static WarningScript Instance;

    public Text View;

    /// <summary>
    /// Keeps the static handle first, then hides itself until Show is called.
    /// </summary>
    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void Show(string content)
    {
        GetComponent<Animator>().SetTrigger(0);
        View.text = content;
        // The trigger is fired before the object is activated.
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

}
