/*
 * Loads a level from a JSON map asset and hands it to GameController. The Background layer becomes
 * a height by width int grid passed to InitMap, and the first object of the Player layer gives the
 * start cell. Layers are handled in file order, so that order decides whether InitMap or
 * SetPlayerStartPos runs first. A static list of per-level configs is built once from a packed
 * string.
 */
using sObjectPool;
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class ReadTiledMap : MonoBehaviour
{
    private static string _config;

    public static List<LevelConfig> LevelConfigs = new List<LevelConfig>();
    
    public static void Read(int level = 0, int map = 0)
    {
        // The config list is filled only on the first call, so later calls do not append
        // duplicates.
        if (LevelConfigs.Count == 0)
        {
            SetConfig();
        }
        // Arguments are zero-based but asset names are one-based, so Read(0, 0) loads
        // Levels/Map1Level1. A missing asset makes the cast null, and reading text then throws.
        level++;
        map++;
        string tileContent = (Resources.Load("Levels/Map" + map + "Level" + level) as TextAsset).text;
        var tileJson = JSON.Parse(tileContent);

        int height = tileJson["height"].AsInt;
        int width = tileJson["width"].AsInt;
        var layers = tileJson["layers"].AsArray;
        for (int i = 0; i < layers.Count; i++)
        {
            if (layers[i]["name"].Value == "Background")
            {
                var data = layers[i]["data"].AsArray;
                int[,] datas = new int[height, width];
                for (int x = 0; x < height; x++)
                {
                    for (int y = 0; y < width; y++)
                    {
                        // Tile data is one flat row-major array: with width 10, cell [2, 3] reads
                        // element 23.
                        datas[x, y] = Convert.ToInt32((string)data[x * width + y]);
                    }
                }
                GameController.Instance.InitMap(height, width, datas);
            }
            else if (layers[i]["name"].Value == "Player")
            {
                // Object y gives the row and x the column, each divided by 64 with integer
                // truncation: y 192 and x 130 give row 3, column 2.
                GameController.Instance.SetPlayerStartPos(layers[i]["objects"][0]["y"].AsInt / 64, layers[i]["objects"][0]["x"].AsInt / 64);
            }
        }
    }

    private static void SetConfig()
    {
        _config = "0,0,2,3,2-0,1,2-240;";
        _config += "0,0,1,0,2,2,5-0,0,1,2-240;";
        _config += "0,0,1,1,2,2,3,5-0,1,1,2,2-240;";
        _config += "0,5,5,2,1,5-0,0,1,1,2,2,1-240;";
        _config += "0,1,2,2,0,3,4,5-0,0,1,1,2,2-240;";
        _config += "0,1,2,3,4,5-0,0,1,1,2,2-240;";
        _config += "0,1,2,3,4,5-0,0,1,1,2,2-240;";
        _config += "0,1,2,3,4,5,5,5,5-0,0,1,1,2,2,2,2-240;";
        _config += "0,1,2,3,4,5-0,0,1,1,2,2-240;";
        _config += "0,1,2,3,2,4,5-0,0,1,1,2,2,2-240;";
        _config += "0,1,2,3,2,4,5-0,0,1,1,2,2,2-240;";
        _config += "0,1,2,2,3,4,5-0,0,1,1,2,2,2-240;";
        _config += "0,1,2,3,4,3,5-0,0,2,1,1,2,2,2-240;";
        _config += "0,1,2,3,4,3,5-0,0,0,1,1,2,2,2-240;";
        _config += "0,1,2,3,3,4,5-0,0,1,1,1,2,2,2-240;";
        _config += "0,1,0,0,2,2,2,2,3,4,5-0,0,1,1,2,2-240;";
        _config += "0,0,1,1,1,2,3,4,5-0,0,1,1,1,1,2,2-240;";
        _config += "0,1,2,2,2,2,5,5,2,3,4,5-0,0,1,1,2,2,2,2-240;";
        _config += "0,0,0,1,2,3,4,5-0,0,1,1,2,2-240;";
        _config += "0,0,0,1,2,3,4,5-0,0,1,1,1,1,2,2-240;";
        _config += "0,1,2,2,2,3,4,5-0,0,0,0,1,1,2,2-240;";
        _config += "0,1,1,1,2,2,2,3,4,5-0,0,1,1,1,1,2,2-240;";
        _config += "0,1,2,2,2,0,0,3,2,0,2,0,4,5-0,0,1,1,1,1,1,2,2-240;";
        _config += "0,0,0,0,2,1,2,3,4,5-0,0,1,1,1,1,1,2,2-240;";
        _config += "0,0,0,1,2,2,2,3,4,5-0,0,1,1,2,2,2,0,1-240;";
        _config += "0,0,0,2,2,1,2,3,4,5-0,0,1,1,2,2,0,1,1-240;";
        _config += "0,2,2,1,2,3,4,5-0,0,1,1,1,1,2,2-240;";
        _config += "0,1,2,3,4,5,5,5,2,2-0,0,0,0,1,1,2,2-240;";
        _config += "0,0,1,2,1,2,3,4,5-0,0,1,1,1,2,2,2-240;";
        _config += "0,1,2,3,4,5-0,0,1,1,2,2,2,1,1-240;";
        _config += "0,0,1,2,3,4,5-0,0,1,1,2,2,2-240;";
        _config += "0,0,1,2,3,4,5-0,0,1,1,2,2,1-240;";
        _config += "0,0,1,2,3,4,5-0,0,1,1,2,2,1-240;";
        _config += "0,0,1,2,3,4,5-0,0,1,1,2,2,1-240;";
        _config += "0,0,1,2,3,4,5-0,0,1,1,2,2,1-240;";
        _config += "0,0,1,2,3,4,5-0,0,1,1,2,2,1-240;";
        _config += "0,0,1,2,3,4,5-0,0,1,1,2,2,1-240;";
        _config += "0,1,2,2,3,4,5-0,0,1,1,2,2,0-240;";
        _config += "0,1,2,2,3,4,5-0,0,1,1,2,2-240;";
        _config += "0,1,2,2,3,4,5-0,0,1,0,1,2,2-240;";
        _config += "0,1,2,2,3,4,5-0,0,1,1,0,2,2-240;";
        _config += "0,1,2,2,3,4,5-0,0,1,1,0,2,2-240;";
        _config += "0,1,2,2,3,4,5-0,0,1,1,2,0,2-240;";
        _config += "0,1,2,2,3,4,5-0,0,1,1,2,2,0-240;";
        // The last entry has no trailing ';', so Split yields no empty entry; an empty entry would
        // have no '-' parts and make parts[1] throw. The 45 entries give 45 configs.
        _config += "0,0,0,1,2,4,4,4,2,2,3,4,5-0,0,0,0,1,1,1,2,2,2-240";
        // Entries are split on ';' and each entry's three fields on '-': a comma list of gifts, a
        // comma list of monsters, and a time. The first entry yields Gifts 0,0,2,3,2, Monsters
        // 0,1,2 and Time 240.
        string[] levels = _config.Split(';');
        foreach (string level in levels)
        {
            string[] parts = level.Split('-');
            LevelConfig lv = new LevelConfig();
            lv.Gifts.AddRange(parts[0].Split(','));
            lv.Monsters.AddRange(parts[1].Split(','));
            lv.Time = Convert.ToInt32(parts[2]);
            LevelConfigs.Add(lv);
        }
    }
}
