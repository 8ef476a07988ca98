/*
 * Shop item record whose constructor starts count at one, not zero.
 */
using System;

[Serializable]
public class Item
{
    public string name;
    public int price;
    public int count;
    public int Level;

    public Item ()
    {
        count = 1;
    }
}
