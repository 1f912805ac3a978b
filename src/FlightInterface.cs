using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton panel shown in flight: the log, money, the hold, the cargo, health, bullets and fuel,
/// and what the planet the ship is docked at pays for each cargo.
/// </summary>
public class FlightInterface : MonoBehaviour
{
    public static FlightInterface instance;

    public Text logText;
    public Text moneyText;
    public Text holdText;
    public Text cargoText;
    public Text pricesText;
    public Text healthText;
    public Text bulletsText;
    public Text fuelText;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void log(string message)
    {
        logText.text = message;
    }

    /// <summary>
    /// Also checks the hold, so that cargo that mining adds can fill it.
    /// </summary>
    public void updateCargo()
    {
        GameManager.instance.checkCargo();
        moneyText.text = "Money: " + GameManager.instance.money;
        holdText.text = "Hold: " + GameManager.instance.cargo.Values.Sum() + "/" + GameManager.instance.cargoCapacity;
        cargoText.text = string.Join(", ", GameManager.instance.cargo.Select(item => item.Key + " " + item.Value));
    }

    public void updatePrices()
    {
        pricesText.text = "Pays: " + string.Join(", ", PlanetInterface.instance.currentPlanet.calculatePrices().Select(price => price.Key + " " + price.Value));
    }

    public void updateHealth()
    {
        healthText.text = "Health: " + GameManager.instance.ship.health + "/" + GameManager.instance.ship.maxHealth;
    }

    public void updateBullets(int bullets, int maxBullets)
    {
        bulletsText.text = "Bullets: " + bullets + "/" + maxBullets;
    }

    public void updateFuel(double fuel)
    {
        fuelText.text = "Fuel: " + fuel;
    }
}
