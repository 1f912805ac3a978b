using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A planet the ship lands on. It sells three cargoes from its stock, offers upgrades, and buys
/// every cargo at the prices of calculatePrices.
/// </summary>
public class Planet : MonoBehaviour
{
    public string planetName;
    public string firstSelling;
    public string secondSelling;
    public string thirdSelling;
    public int firstSellingCount;
    public int secondSellingCount;
    public int thirdSellingCount;
    public string[] upgrades;
    public bool discovered;

    /// <summary>
    /// What this planet pays for one unit of each cargo: 120 for a cargo it doesn't trade, and for
    /// one it trades 90 less one for each unit in its stock, at least 10. As when buying, the
    /// market's High cargo pays 15 more and its Low one 15 less.
    /// </summary>
    public Dictionary<string, int> calculatePrices()
    {
        Dictionary<string, int> prices = new Dictionary<string, int>();
        foreach (string cargo in GameManager.cargoNames)
        {
            int price = 120;
            if (firstSelling == cargo || secondSelling == cargo || thirdSelling == cargo)
            {
                int stock = (firstSelling == cargo ? firstSellingCount : 0) + (secondSelling == cargo ? secondSellingCount : 0) + (thirdSelling == cargo ? thirdSellingCount : 0);
                price = Math.Max(10, 90 - stock);
            }
            if (cargo == GameManager.instance.market["High"])
            {
                price += 15;
            }
            else if (cargo == GameManager.instance.market["Low"])
            {
                price -= 15;
            }
            prices[cargo] = price;
        }
        return prices;
    }
}
