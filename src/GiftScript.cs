using UnityEngine;

/// <summary>
/// A gift on the board; Speed and Life are what it gives.
/// </summary>
public class GiftScript : MonoBehaviour
{
    public int Speed;

    public int Life;

    public void CollectGift()
    {
        GameController.Instance.NumSpeed += Speed;
        GameController.Instance.Life += Life;
        GameController.Instance.UpdateLife();
        gameObject.SetActive(false);
    }
}
