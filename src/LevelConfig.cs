using UnityEngine;
using System.Collections.Generic;

// một cái config mỗi level
public class LevelConfig
{
    public int Time;
    public List<string> Gifts = new List<string>();

    public List<string> Monsters = new List<string>();
}
