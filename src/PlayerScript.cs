/*
 * Moves the player across GameController's block grid. Arrow keys in the Windows editor go through
 * Move2 and a joystick goes through Move; both pick a target block with a direction method, step
 * toward it with MoveTowards, then recompute Row and Coll. Turning onto the other axis waits until
 * the player sits exactly on its current block's centre. Trigger contacts kill the player, collect
 * gifts or finish the level, and KillPlayer either ends the game or spends a life with five
 * seconds of protection.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerScript : CellInfor
{
    public Transform Trans;

    public Animator PlayerAni;

    /// <summary>
    /// Last direction taken: 1 left, 3 right, 2 up, 4 down, reset to 0 once the target is reached.
    /// This is not the same numbering as Move2's ids.
    /// </summary>
    private int _direct;

    /// <summary>
    /// Facing scales copied from the animator in Start; Left keeps Right's y but has x set to -1.
    /// </summary>
    public Vector2 Left;

    public Vector2 Right;

    /// <summary>
    /// Block being walked toward; a blocked direction leaves it unchanged, so the player keeps
    /// heading to the old target.
    /// </summary>
    public BlockScript NextBlock;

    public BlockScript CurBlock;

    /// <summary>
    /// True on a horizontal lane: left and right advance to a neighbour only when true, up and down
    /// only when false.
    /// </summary>
    public bool isHor;

    public int IndexPath;

    public bool isImmortal;

    private Vector3 pos;

    private Vector2 _oldPos;

    void Start()
    {	
        transform.Find ("Die").gameObject.SetActive (false);
        transform.Find ("Animation").gameObject.SetActive (true);
        Left = Right = PlayerAni.transform.localScale;
        Left.x = -1;
    }

    void Update()
    {
        pos = transform.position;
        // Setting z equal to y makes depth follow vertical position, so a sprite lower on screen
        // gets a smaller z.
        pos.z = pos.y;
        transform.position = pos;
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (GameBoard.Instance.GetState() != BoardStates.Playing)
            {
                return;
            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                Move2(1);
            }
            else if (Input.GetKey(KeyCode.UpArrow))
            {
                Move2(3);
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                Move2(4);
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                Move2(2);
            }
            else
            {
                EndMove();
            }
        }
    }

    /// <summary>
    /// Takes one frame's step for id 1 left, 2 right, 3 up or 4 down. With Speed 3 and NumSpeed 3
    /// the rate is 3 + 3/3 = 4 units per second, so a 0.02 s frame moves at most 0.08 units.
    /// MoveTowards stops exactly on NextBlock rather than overshooting.
    /// </summary>
    public void Move2(int id)
    {
        if (GameBoard.Instance.GetState() != BoardStates.Playing)
        {
            return;
        }
        SoundController.Ins.PlayTiengBuocChan();
        if (id == 1)
        {
            MoveLeft();
        }
        if (id == 2)
        {
            MoveRight();
        }
        if (id == 3)
        {
            MoveUp();
        }
        if (id == 4)
        {
            MoveDown();
        }
        Trans.position = Vector2.MoveTowards(Trans.position, NextBlock.transform.position, (GameController.Instance.Speed + GameController.Instance.NumSpeed / 3f) * Time.deltaTime);
        CalcRowColl();
        pos = transform.position;
        pos.z = pos.y;
        transform.position = pos;
        // A rise or fall in y picks the up or down clip; purely horizontal motion uses the left
        // clip, mirrored by the facing scale.
        if (Trans.position.y > _oldPos.y)
        {
            PlayerAni.Play("PlayerMoveUp");
        }
        else if (Trans.position.y < _oldPos.y)
        {
            PlayerAni.Play("PlayerMoveDown");
        }
        else
        {
            PlayerAni.Play("PlayerMoveLeft");
        }
        _oldPos = Trans.position;
    }

    /// <summary>
    /// Joystick version of Move2, where the larger axis magnitude chooses horizontal or vertical.
    /// Equal magnitudes fall to the vertical branch, so with both axes at 0 it calls MoveDown.
    /// </summary>
    public void Move(ETCJoystick move)
    {
        if (GameBoard.Instance.GetState() != BoardStates.Playing)
        {
            return;
        }
        SoundController.Ins.PlayTiengBuocChan();
        if (Mathf.Abs(move.axisX.axisValue) > Mathf.Abs(move.axisY.axisValue))
        {
            if (move.axisX.axisValue > 0)
            {
                MoveRight();
            }
            else
            {
                MoveLeft();
            }
        }
        else
        {
            if (move.axisY.axisValue > 0)
            {
                MoveUp();
            }
            else
            {
                MoveDown();
            }
        }
        Trans.position = Vector2.MoveTowards(Trans.position, NextBlock.transform.position, (GameController.Instance.Speed + GameController.Instance.NumSpeed / 3f) * Time.deltaTime);
        CalcRowColl();
        pos = transform.position;
        pos.z = pos.y;
        transform.position = pos;
        if (Trans.position.y > _oldPos.y)
        {
            PlayerAni.Play("PlayerMoveUp");
            print("Up");
        }
        else if (Trans.position.y < _oldPos.y)
        {
            PlayerAni.Play("PlayerMoveDown");
            print("Down");
        }
        else
        {
            PlayerAni.Play("PlayerMoveLeft");
            print("Left");
        }
        _oldPos = Trans.position;
    }

    /// <summary>
    /// From a vertical lane, if the left neighbour is free, it first aims at the current block's
    /// centre, and isHor flips only once the distance is exactly 0. MoveTowards reaches that by
    /// landing on the target. On a horizontal lane it targets the left neighbour directly: at Row
    /// 2, Coll 3 with Blocks[2, 2] walkable, NextBlock becomes Blocks[2, 2]. MoveRight mirrors this
    /// with Coll + 1.
    /// </summary>
    private void MoveLeft()
    {
        PlayerAni.transform.localScale = Left;
        if (!isHor)
        {
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row, Coll - 1]))
            {
                NextBlock = GameController.Instance.Blocks[Row, Coll];
                if (Vector2.Distance(Trans.position, NextBlock.transform.position) == 0)
                {
                    isHor = true;
                }
            }
        }
        else
        {
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row, Coll - 1]))
            {
                isHor = true;
                _direct = 1;
                NextBlock = GameController.Instance.Blocks[Row, Coll - 1];
            }
        }
    }

    private void MoveRight()
    {
        PlayerAni.transform.localScale = Right;
        if (!isHor)
        {
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row, Coll + 1]))
            {
                NextBlock = GameController.Instance.Blocks[Row, Coll];
                if (Vector2.Distance(Trans.position, NextBlock.transform.position) == 0)
                {
                    isHor = true;
                }
            }
        }
        else
        {
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row, Coll + 1]))
            {
                isHor = true;
                _direct = 3;
                NextBlock = GameController.Instance.Blocks[Row, Coll + 1];
            }
        }
    }

    /// <summary>
    /// Same pattern on the vertical axis: from a horizontal lane it recentres before isHor becomes
    /// false, and on a vertical lane it targets Row - 1. Rows grow downward, so up means a smaller
    /// row index.
    /// </summary>
    private void MoveUp()
    {
        if (isHor)
        {
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row - 1, Coll]))
            {
                NextBlock = GameController.Instance.Blocks[Row, Coll];
                if (Vector2.Distance(Trans.position, NextBlock.transform.position) == 0)
                {
                    isHor = false;
                }
            }
        }
        else
        {
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row - 1, Coll]))
            {
                _direct = 2;
                NextBlock = GameController.Instance.Blocks[Row - 1, Coll];
            }
        }
    }

    private void MoveDown()
    {
        if (isHor)
        {
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row + 1, Coll]))
            {
                NextBlock = GameController.Instance.Blocks[Row, Coll];
                if (Vector2.Distance(Trans.position, NextBlock.transform.position) == 0)
                {
                    isHor = false;
                }
            }
        }
        else
        {
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row + 1, Coll]))
            {
                _direct = 4;
                NextBlock = GameController.Instance.Blocks[Row + 1, Coll];
            }
        }
    }

    /// <summary>
    /// A block is walkable only when its Id equals the free id and it holds no bomb.
    /// </summary>
    private bool CheckCanMoveToCell(BlockScript block)
    {
        if (block.Id == GameController.Instance.FreeId && !block.IsBom)
        {
            return true;
        }
        return false;
    }

    private void MoveToCenter()
    {
        NextBlock = GameController.Instance.Blocks[Row, Coll];
    }

    /// <summary>
    /// Maps world position to grid indices by truncating division, with y negated because rows
    /// increase downward. With BlockSize 1 and position (2.6, -3.4), Row is 3 and Coll is 2.
    /// </summary>
    private void CalcRowColl()
    {
        Row = (int)(-Trans.position.y / GameController.Instance.BlockSize);
        Coll = (int)(Trans.position.x / GameController.Instance.BlockSize);
        if (NextBlock != null)
        {
            if (Vector2.Distance(Trans.position, NextBlock.transform.position) == 0)
            {
                _direct = 0;
            }
        }
    }

    public void EndMove()
    {
        PlayerAni.Play("PlayerNormal");
        SoundController.Ins.TatTiengBuocChan();
    }

    public void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Monster")
        {
            KillPlayer();
        }
        else if (coll.tag == "Gift")
        {
            coll.GetComponent<GiftScript>().CollectGift();
        }
        else if (coll.tag == "Effect")
        {
            KillPlayer();
        }
        else if (coll.tag == "Finish")
        {
            // The exit counts only after CurNumMonster reaches NumMonster. The collider is
            // disabled first so the win cannot fire twice; the player then slides to the exit over
            // 0.8 s and shrinks to nothing over 2 s.
            if (GameController.Instance.CurNumMonster >= GameController.Instance.NumMonster)
            {
                coll.enabled = false;
                this.transform.DOMove(coll.transform.position, 0.8f);
                this.transform.DOScale(Vector3.zero, 2);
                GameController.Instance.SetWin();
            }
        }
    }

    // giết player 
    public void KillPlayer()
    {
        // Protection skips damage entirely. With more than one life, a hit costs a life and
        // restarts the player protected. On the last life the game ends only while the state is
        // Playing, and the state then becomes None, so later hits do nothing.
        if (isImmortal)
        {
            return;
        }
        if (GameController.Instance.GetLife() <= 1)
        {
            if (GameBoard.Instance.GetState() == BoardStates.Playing)
            {
                GameController.Instance.Life = 0;
                GameController.Instance.UpdateLife();
                transform.Find("Die").gameObject.SetActive(true);
                transform.Find("Animation").gameObject.SetActive(false);
                Debug.Log("Gameover");
                SoundController.Ins.PlaySoundEffect(3);
                GameBoard.Instance.SetState(BoardStates.None);
            }
        }
        else
        {
            SoundController.Ins.PlaySoundEffect(3);
            GameController.Instance.Life--;
            GameController.Instance.UpdateLife();
            SetNew();
            GameController.Instance.PlayerReset();
        }
    }

    /// <summary>
    /// CancelInvoke comes first so an EndImmortal still pending from an earlier hit cannot cut the
    /// new five second window short. Both calls name EndImmortal as a string, so renaming that
    /// method breaks them without a compile error.
    /// </summary>
    public void SetNew()
    {
        CancelInvoke("EndImmortal");
        isImmortal = true;
        transform.FindChild("Protect").gameObject.SetActive(true);
        Invoke("EndImmortal", 5);
    }

    private void EndImmortal()
    {
        transform.FindChild("Protect").gameObject.SetActive(false);
        isImmortal = false;
    }
}
