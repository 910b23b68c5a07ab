/*
 * Manages a full-screen interstitial. Update requests one once the isCheck preference is 1 and an
 * admob_popup unit id is stored. ShowFull displays it when ready, then clears the flag so another
 * is requested.
 */
using UnityEngine;


public class ShowFullAds : MonoBehaviour
{
    private bool _requestChecked = false;

    public void ShowFull()
    {
        print("Show full");
        if (AdMobAndroid.isInterstitalReady())
        {
            AdMobAndroid.displayInterstital();
        }
        _requestChecked = false;
    }

    void Update()
    {
        int isCheck = PlayerPrefs.GetInt("isCheck", 0);
        if (isCheck == 1 && !_requestChecked)
        {
            if (PlayerPrefs.GetString("admob_popup") == null ||
                PlayerPrefs.GetString("admob_popup") == string.Empty)
            {
                print("Không hiên thị quảng cáo popup");
                _requestChecked = true;
            }
            else
            {
                if (!AdMobAndroid.isInterstitalReady())
                {
                    AdMobAndroid.requestInterstital(PlayerPrefs.GetString("admob_popup"));
                }
                // The flag limits this check to one pass until ShowFull runs again.
                _requestChecked = true;
            }
        }
    }
}
