/*
 * Serializable shop record for one character: name, description, price, unlock flag and object.
 */
using UnityEngine;
using System;

[Serializable]
public class Character
{
    public string name;
    public string Desc;
    public int price;
    public bool Unlocked;
    public GameObject Obj;

    public Character ()
    {
        name = "Character00";
        Desc = "He is Player";
    }
}
