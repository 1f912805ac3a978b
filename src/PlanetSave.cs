/*
 * Serializable saved state of one planet: name, selling counts, upgrade keys, discovery.
 */
using System;


[Serializable]
public class PlanetSave
{
    public string planetName;
    public int firstSellingCount;
    public int secondSellingCount;
    public int thirdSellingCount;
    public string[] upgrades;
    public bool discovered;

}
