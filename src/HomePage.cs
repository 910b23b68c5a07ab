/*
 * Runs the home screen. Start reads the Sound preference, where any nonzero value means muted, to
 * pause audio and pick the icon, and ButtonSoundClicked flips that same preference. Button
 * handlers play effect 0 before acting. Escape and the quit button open the PopupQuit component,
 * which must sit on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomePage : MonoBehaviour
{

    public Sprite SoundOn;
    public Sprite SoundOff;
    public Image Sound;
    // Use this for initialization
    void Start()
    {
        if(PlayerPrefs.GetInt ("Sound") != 0)
        {
            AudioListener.pause = true;
            Sound.sprite = SoundOff;
        }
        else
        {
            AudioListener.pause = false;
            Sound.sprite = SoundOn;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GetComponent<PopupQuit>().ShowPopUp();
        }
    }

    void OnApplicationQuit()
    {
        print("Quit");
        // Resetting Sound to 0 on quit means the next launch starts unmuted, whatever was chosen
        // before.
        PlayerPrefs.SetInt("Sound", 0);
    }

    public void ButtonPlayClicked()
    {
        SoundController.Ins.PlaySoundEffect(0);
        Application.LoadLevel("Level");
    }

    public void ButtonMoreGameClicked()
    {
        SoundController.Ins.PlaySoundEffect(0);
        
    }

    public void ButtonShareClicked()
    {
        SoundController.Ins.PlaySoundEffect(0);
    }

    /// <summary>
    /// Updates the Image passed in by the button rather than the Sound field, so the caller decides
    /// which icon changes.
    /// </summary>
    public void ButtonSoundClicked(Image img)
    {
        SoundController.Ins.PlaySoundEffect(0);
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            PlayerPrefs.SetInt("Sound", 1);
            img.sprite = SoundOff;
            AudioListener.pause = true;
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
            img.sprite = SoundOn;
            AudioListener.pause = false;
        }
        
    }

    public void ButtonQuitClicked()
    {
        SoundController.Ins.PlaySoundEffect(0);
        GetComponent<PopupQuit>().ShowPopUp();
    }

    public void ButtonQuestClicked()
    {
        AdMobAndroid.hideBanner (true);
        Application.LoadLevel("Popup1");
    }
}
