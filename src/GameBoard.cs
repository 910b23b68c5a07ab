/*
 * A singleton holding the round's state: None until GameController.Start sets Playing, and Win
 * after SetWin; Instance is the last one awakened.
 */
using UnityEngine;

public enum BoardStates
{
    None,
    Playing,
    Win
}

public class GameBoard : MonoBehaviour
{
    public static GameBoard Instance;

    private BoardStates _state = BoardStates.None;

    void Awake()
    {
        Instance = this;
    }

    public BoardStates GetState()
    {
        return _state;
    }

    public void SetState(BoardStates state)
    {
        _state = state;
    }
}
