/*
 * Keeps the game's economy and the ship's upgrade-driven limits, in the one instance that Awake
 * keeps. Start either restores a save with LoadGame or builds a fresh state with NewGame, then
 * refreshes the flight HUD. NewUpgrade turns upgrade counts into the ship's maximums, the hold
 * capacity and upgrade prices, and it strips bought unique upgrades from the planets. NewGame and
 * LoadGame both call it once their dictionaries are in place. SaveGame writes the state to
 * save.json under Application.persistentDataPath on quit and, from Ship, on each landing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Singleton that holds the player's money, cargo, the market and the upgrades. It applies bought
/// upgrades to the ship, pauses play, and saves progress that the next start resumes.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    /// <summary>
    /// Every cargo in the game: NewGame zeroes each one, the market picks from them, Planet prices
    /// each one, and Scene makes sell buttons for each one.
    /// </summary>
    public static readonly string[] cargoNames = { "Matter", "Water", "Flora", "Fauna", "Energy", "Fungi", "Minerals", "Weaponry", "Technology", "Wisdom" };

    public Ship ship;
    public Planet[] planets;

    public int money = 500;
    /// <summary>
    /// NewUpgrade sets this to 10 plus 5 per cargo expansion.
    /// </summary>
    public int cargoCapacity;
    public bool cargoFull;

    public Dictionary<string, int> cargo = new Dictionary<string, int>();
    /// <summary>
    /// Holds the keys High and Low, two different cargoes that Planet.calculatePrices raises and
    /// lowers by 15.
    /// </summary>
    public Dictionary<string, string> market = new Dictionary<string, string>();
    /// <summary>
    /// Keyed by upgrade key, the same strings that planets list in their upgrades arrays.
    /// </summary>
    public Dictionary<string, Upgrade> upgrades = new Dictionary<string, Upgrade>();

    // JsonUtility won't take the dictionaries of Save, so System.Text.Json writes it.
    static readonly JsonSerializerOptions saveOptions = new JsonSerializerOptions { IncludeFields = true };

    // Mined units go straight into the hold, so they can be sold like bought cargo.
    public int minedMatter { get { return cargo["Matter"]; } set { cargo["Matter"] = value; } }
    /// <summary>
    /// Like minedMatter, these read and write the hold entry directly, so they throw
    /// KeyNotFoundException while cargo lacks the key, as before NewGame or LoadGame has filled it.
    /// </summary>
    public int minedWater { get { return cargo["Water"]; } set { cargo["Water"] = value; } }
    public int minedMinerals { get { return cargo["Minerals"]; } set { cargo["Minerals"] = value; } }

    string savePath => Path.Combine(Application.persistentDataPath, "save.json");

    /// <summary>
    /// Only the first instance is kept and survives scene loads; any later one destroys its own
    /// object.
    /// </summary>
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

    /// <summary>
    /// Resumes the last save when there is one, else begins a new game.
    /// </summary>
    void Start()
    {
        if (File.Exists(savePath))
        {
            LoadGame();
        }
        else
        {
            NewGame();
        }
        // The HUD is refreshed after either branch, since both change money, cargo and the ship's
        // values.
        FlightInterface.instance.updateCargo();
        FlightInterface.instance.updateHealth();
        FlightInterface.instance.updateBullets(ship.bullets, ship.maxBullets);
    }

    void OnApplicationQuit()
    {
        SaveGame();
    }

    void NewGame()
    {
        foreach (string name in cargoNames)
        {
            cargo[name] = 0;
        }
        // High is drawn first. Low is redrawn until it differs, and each draw repeats High with a
        // chance of 1 in 10.
        market["High"] = cargoNames[Random.Range(0, cargoNames.Length)];
        do
        {
            market["Low"] = cargoNames[Random.Range(0, cargoNames.Length)];
        } while (market["Low"] == market["High"]);

        // The arguments are key, unique, name, description, image type and base price; the key is
        // also the dictionary key.
        addUpgrade("iceMining", true, "Ice Mining", "Mined asteroids can give water.", "iceMining", 300);
        addUpgrade("mineralMining", true, "Mineral Mining", "Mined asteroids can give minerals.", "mineralMining", 600).AddRequirement("iceMining");
        addUpgrade("faunaCargo", true, "Fauna Storage", "Lets you carry fauna.", "faunaStorage", 250);
        addUpgrade("fungiCargo", true, "Fungi Storage", "Lets you carry fungi.", "fungiStorage", 250);
        addUpgrade("energyCargo", true, "Energy Storage", "Lets you carry energy.", "energyStorage", 350);
        addUpgrade("mineralsCargo", true, "Mineral Storage", "Lets you carry minerals.", "mineralStorage", 350);
        addUpgrade("technologyCargo", true, "Technology Storage", "Lets you carry technology.", "technologyStorage", 500).AddRequirement("energyCargo");
        addUpgrade("weaponryCargo", true, "Weaponry Storage", "Lets you carry weaponry.", "weaponryStorage", 500).AddRequirement("mineralsCargo");
        addUpgrade("wisdomCargo", true, "Wisdom Storage", "Lets you carry wisdom.", "wisdomStorage", 800).AddRequirement("technologyCargo");
        addUpgrade("fuelConsumption", true, "Efficient Engine", "Burns half the fuel.", "fuelConsumption", 400);
        // Repeatable upgrades rise by priceIncrement for each one bought: Extra Fuel Tank costs
        // 200, then 300 after one, 400 after two.
        addUpgrade("extraFuel", false, "Extra Fuel Tank", "25 more fuel.", "extraFuel", 200).priceIncrement = 100;
        addUpgrade("cargoExpansion", false, "Cargo Expansion", "5 more cargo space.", "cargoExpansion", 300).priceIncrement = 150;
        addUpgrade("ammoExpansion", false, "Ammo Expansion", "25 more bullets.", "ammoExpansion", 150).priceIncrement = 75;
        addUpgrade("extraHealth", false, "Hull Plating", "2 more health.", "extraHealth", 300).priceIncrement = 150;
        addUpgrade("extraSpeed", false, "Engine Boost", "A higher top speed.", "extraSpeed", 250).priceIncrement = 125;

        // NewUpgrade runs first because it sets the maximums that fuel, health and bullets are
        // then filled to.
        NewUpgrade();
        ship.fuel = ship.maxFuel;
        ship.health = ship.maxHealth;
        ship.bullets = ship.maxBullets;
    }

    Upgrade addUpgrade(string key, bool unique, string name, string description, string imageType, int price)
    {
        Upgrade upgrade = new Upgrade(key, unique, name, description, imageType, price);
        upgrades[key] = upgrade;
        return upgrade;
    }

    /// <summary>
    /// Applies the upgrades bought so far to the ship and the hold. A bought unique upgrade is
    /// taken off every planet; a repeatable one costs priceIncrement more for each one bought.
    /// </summary>
    public void NewUpgrade()
    {
        // For example, two extra fuel tanks give 100 + 25 × 2 = 150 maxFuel, and the efficient
        // engine halves fuelConsumption from 4 to 2.
        ship.maxFuel = 100 + 25 * upgrades["extraFuel"].count;
        ship.fuelConsumption = upgrades["fuelConsumption"].purchased ? 2 : 4;
        cargoCapacity = 10 + 5 * upgrades["cargoExpansion"].count;
        ship.maxBullets = 50 + 25 * upgrades["ammoExpansion"].count;
        ship.maxHealth = 5 + 2 * upgrades["extraHealth"].count;
        ship.maxSpeed = 8 + 2 * upgrades["extraSpeed"].count;

        foreach (Upgrade upgrade in upgrades.Values)
        {
            if (upgrade.unique && upgrade.purchased)
            {
                foreach (Planet planet in planets)
                {
                    // Once iceMining is bought it disappears from both Ice Planet and Mud Planet,
                    // and the change lasts through the planets' saved upgrades.
                    planet.upgrades = planet.upgrades.Where(key => key != upgrade.key).ToArray();
                }
            }
            else
            {
                // Cargo Expansion bought twice costs 300 + 150 × 2 = 600.
                upgrade.price = upgrade.basePrice + upgrade.priceIncrement * upgrade.count;
            }
        }
        // Capacity may just have changed, so whether the hold is full is worked out again.
        checkCargo();
    }

    /// <summary>
    /// The hold is full when the cargo adds up to its capacity.
    /// </summary>
    public void checkCargo()
    {
        // With 10 units aboard and a capacity of 10 the hold is full; an empty cargo sums to 0.
        cargoFull = cargo.Values.Sum() >= cargoCapacity;
    }

    public void PauseGame()
    {
        // Time.deltaTime is fixedDeltaTime times timeScale, so at 0 every per-frame turn, thrust
        // and fuel burn comes to nothing.
        Time.timeScale = 0f;
    }

    public void ContinueGame()
    {
        Time.timeScale = 1f;
    }

    public void SaveGame()
    {
        Save save = new Save
        {
            money = money,
            fuel = ship.fuel,
            maxFuel = ship.maxFuel,
            health = ship.health,
            maxHealth = ship.maxHealth,
            bullets = ship.bullets,
            maxBullets = ship.maxBullets,
            fuelConsumption = ship.fuelConsumption,
            xPosition = ship.transform.position.x,
            yPosition = ship.transform.position.y,
            upgrades = upgrades,
            cargo = cargo,
            market = market,
            planets = planets.Select(planet => new PlanetSave
            {
                planetName = planet.planetName,
                firstSellingCount = planet.firstSellingCount,
                secondSellingCount = planet.secondSellingCount,
                thirdSellingCount = planet.thirdSellingCount,
                upgrades = planet.upgrades,
                discovered = planet.discovered
            }).ToList()
        };
        // The folder is created first, since File.WriteAllText does not create one.
        Directory.CreateDirectory(Application.persistentDataPath);
        // IncludeFields makes the serializer write public fields, not only properties.
        File.WriteAllText(savePath, JsonSerializer.Serialize(save, saveOptions));
    }

    void LoadGame()
    {
        Save save = JsonSerializer.Deserialize<Save>(File.ReadAllText(savePath), saveOptions);
        money = save.money;
        ship.fuel = save.fuel;
        ship.health = save.health;
        ship.bullets = save.bullets;
        // Only x and y are saved; the ship keeps its current z.
        ship.transform.position = new Vector3(save.xPosition, save.yPosition, ship.transform.position.z);
        // The saved dictionaries replace the current ones whole.
        upgrades = save.upgrades;
        cargo = save.cargo;
        market = save.market;

        foreach (PlanetSave planetSave in save.planets)
        {
            // First throws InvalidOperationException when a saved planet name matches no planet in
            // the scene; scene planets missing from the save keep their built values.
            Planet planet = planets.First(p => p.planetName == planetSave.planetName);
            planet.firstSellingCount = planetSave.firstSellingCount;
            planet.secondSellingCount = planetSave.secondSellingCount;
            planet.thirdSellingCount = planetSave.thirdSellingCount;
            planet.upgrades = planetSave.upgrades;
            planet.discovered = planetSave.discovered;
        }
        // The upgrades that the save brings back take effect again: NewUpgrade sets maxFuel,
        // fuelConsumption, maxHealth and maxBullets from them, as they were saved.
        NewUpgrade();
    }
}
