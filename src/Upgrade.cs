/*
 * Describes one purchasable upgrade, identified by its key, with display text, pricing data and
 * the keys of the upgrades it requires.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class Upgrade
{
    public string key;
    public  bool purchased;
    public int count;
    public  bool unique;
    public  string name;
    public  string description;
    public string imageType;
    public  int price;
    public  int basePrice;
    public  int priceIncrement;

    public List<string> requires = new List<string>();

    public Upgrade(string key, bool unique, string name, string description, string imageType, int price)
    {
        this.key = key;
        this.unique = unique;
        this.name = name;
        this.description = description;
        this.imageType = imageType;
        this.price = price;
        // basePrice records the price given here, count starts at zero and purchased keeps its
        // default of false.
        basePrice = price;
        count = 0;
    }

    public void AddRequirement(string key)
    {
        requires.Add(key);
    }
}
