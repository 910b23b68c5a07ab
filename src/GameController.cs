using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public static GameController Instance;

    public PlayerScript Player;

    public Text LifeText;

    public float Speed;

    public int NumSpeed;

    /// <summary>
    /// Size of a block in world units, the Tiled tile size.
    /// </summary>
    public float BlockSize = 64;

    /// <summary>
    /// Tile id of a walkable cell.
    /// </summary>
    public int FreeId;

    public int Life;

    public int CurNumMonster;

    public int NumMonster;

    public BlockScript[,] Blocks;

    private int _startRow;

    private int _startColl;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ReadTiledMap.Read();
        UpdateLife();
        GameBoard.Instance.SetState(BoardStates.Playing);
    }

    /// <summary>
    /// One block per cell, placed where PlayerScript.CalcRowColl reads the same row and column back.
    /// </summary>
    public void InitMap(int height, int width, int[,] datas)
    {
        Blocks = new BlockScript[height, width];
        for (int row = 0; row < height; row++)
        {
            for (int col = 0; col < width; col++)
            {
                BlockScript block = new GameObject("Block").AddComponent<BlockScript>();
                block.Id = datas[row, col];
                block.Row = row;
                block.Coll = col;
                block.transform.position = new Vector2(col * BlockSize, -row * BlockSize);
                Blocks[row, col] = block;
            }
        }
    }

    public void SetPlayerStartPos(int row, int col)
    {
        _startRow = row;
        _startColl = col;
        PlayerReset();
    }

    /// <summary>
    /// Puts the player on the start cell; Row, Coll and NextBlock follow, so the next step starts from there.
    /// </summary>
    public void PlayerReset()
    {
        BlockScript start = Blocks[_startRow, _startColl];
        Player.Trans.position = start.transform.position;
        Player.Row = _startRow;
        Player.Coll = _startColl;
        Player.NextBlock = start;
    }

    public int GetLife()
    {
        return Life;
    }

    public void UpdateLife()
    {
        LifeText.text = Life.ToString();
    }

    public void SetWin()
    {
        GameBoard.Instance.SetState(BoardStates.Win);
    }
}
