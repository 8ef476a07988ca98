/*
 * Serializable record of a daily collectible: model, texture, picked and total counts, label.
 */
using UnityEngine;
using System;

[Serializable]
public class DailyItem
{
    public string Name;
    public GameObject MDL;
    public Texture2D tex;
    public int PickedCount;
    public int TotalCount;
    public TextMesh Text;
}
