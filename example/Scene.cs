/*
 * Builds the whole game world in code, in one pass: the manager, camera, background, seven
 * planets, asteroids, the player's ship, the radar, an enemy spawner and three UI panels. Bullets,
 * drops, the explosion and both enemy kinds are made through Host.Prefab and handed to the scripts
 * that use them. Body, Child and AddButton make the objects and buttons. Set writes the scripts'
 * private serialized fields by reflection. Button listeners are bound to the panel scripts'
 * methods, so each UI action reaches script code.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the Unity editor would hold it: the objects that the scripts
/// find by name, path or tag, with their components and inspector values. Art is a blank
/// placeholder. The start and the tests load it.
/// </summary>
public static class Scene
{
    public static void Load()
    {
        Host.Reset();
        // GameManager is made first, but its ship and planets are filled in further down; its
        // Start reads both through NewGame or LoadGame.
        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("Main Camera").AddComponent<CameraFollow>().transform.position = new Vector3(0, 0, -10);

        GameObject background = new GameObject("Background");
        background.AddComponent<SpriteRenderer>().sprite = new Sprite { texture = new Texture2D(1024, 1024) };
        Stars stars = background.AddComponent<Stars>();
        stars.scale = 2;
        stars.parallexEffect = 0.5f;
        background.transform.position = new Vector3(0, 0, 5);

        // Each call gives a name, a position, three cargoes with the stock of each, then upgrade
        // keys. Cargo names must match GameManager.cargoNames and upgrade keys the keys NewGame
        // adds, since prices and upgrade removal compare them as strings. Ice Planet stocks 20
        // Water, so it pays max(10, 90 - 20) = 70 for it, before the market's 15 up or down.
        Planet[] planets =
        {
            AddPlanet("Ice Planet", 0, 14, "Water", 20, "Matter", 15, "Minerals", 10, "iceMining", "extraFuel", "fuelConsumption"),
            AddPlanet("Fungal Planet", -16, 8, "Fungi", 20, "Flora", 15, "Water", 10, "fungiCargo", "mineralMining", "extraHealth"),
            AddPlanet("Jungle Planet", 18, 10, "Fauna", 20, "Flora", 20, "Energy", 10, "faunaCargo", "energyCargo", "extraSpeed"),
            AddPlanet("Desert Planet", 14, -14, "Minerals", 20, "Matter", 20, "Weaponry", 10, "mineralsCargo", "weaponryCargo", "ammoExpansion"),
            AddPlanet("Dark Planet", -20, -12, "Energy", 15, "Technology", 10, "Wisdom", 5, "technologyCargo", "wisdomCargo", "cargoExpansion"),
            AddPlanet("Mud Planet", 0, -20, "Matter", 25, "Water", 15, "Fungi", 10, "cargoExpansion", "extraFuel", "iceMining"),
            AddPlanet("Plains Planet", -8, 24, "Flora", 20, "Fauna", 10, "Technology", 10, "ammoExpansion", "extraHealth", "extraSpeed"),
        };
        // The three rock sprites are one array shared by every asteroid.
        Sprite[] rocks = { Blank(), Blank(), Blank() };
        foreach (Vector3 position in new[] { new Vector3(0, 5), new Vector3(6, 3), new Vector3(-5, -4), new Vector3(8, -6) })
        {
            GameObject rock = Body("Asteroid", position, 0.5f, false);
            rock.AddComponent<Asteroid>().sprites = rocks;
        }

        // It moves, so Body gives it the Rigidbody2D that Bullet.Start sets. Ship counts the
        // EnemyBullet tag as a hit, and it retags its own copies PlayerBullet.
        GameObject bullet = Host.Prefab(Body("Bullet", new Vector3(0, 0), 0.1f, true));
        bullet.tag = "EnemyBullet";
        bullet.AddComponent<Bullet>();

        // Body adds the Rigidbody2D before Ship is added, since Ship.Awake looks it up; enemy
        // bullets test the Player tag on contact.
        GameObject player = Body("Player", new Vector3(0, 0), 0.5f, true);
        player.tag = "Player";
        Ship ship = player.AddComponent<Ship>();
        ship.bullet = bullet;
        gameManager.ship = ship;
        gameManager.planets = planets;

        // Radius 0 means no collider, so the radar touches nothing; it starts pointed at
        // planets[0], the Ice Planet.
        GameObject radar = Body("Radar", new Vector3(0, 0, -1), 0, false);
        radar.AddComponent<Radar>().destination = planets[0].gameObject;

        GameObject drop = Host.Prefab(Body("Drop", new Vector3(0, 0), 0.5f, false));
        Drop dropScript = drop.AddComponent<Drop>();
        dropScript.moneySprite = Blank();
        dropScript.bulletSprite = Blank();
        dropScript.fuelSprite = Blank();
        ParticleSystem explosion = Host.Prefab(new GameObject("Explosion")).AddComponent<ParticleSystem>();

        EnemySpawner spawner = new GameObject("EnemySpawner").AddComponent<EnemySpawner>();
        spawner.transform.position = new Vector3(20, 0);
        Set(spawner, "spawnTime", 10);
        Set(spawner, "maxCount", 3);
        Set(spawner, "player", player);
        Set(spawner, "enemy", Enemy<EnemyShip>("Enemy Ship", bullet, drop, explosion));
        Set(spawner, "bigEnemy", Enemy<bigEnemyShip>("Big Enemy Ship", bullet, drop, explosion));

        GameObject navigationPanel = new GameObject("Navigation");
        Navigation navigation = navigationPanel.AddComponent<Navigation>();
        navigation.radar = radar;
        navigation.destinations = planets.Select(planet => planet.gameObject).ToArray();
        // There is one slot per planet, named Planet1 to Planet7 for indexes 0 to 6, in the same
        // order as destinations.
        for (int i = 0; i < planets.Length; i++)
        {
            GameObject slot = Child(navigationPanel, "Planet" + (i + 1));
            Child(slot, "Name").AddComponent<Text>();
            Child(slot, "Text").AddComponent<Text>();
            Child(slot, "Distance").AddComponent<Text>();
            Child(slot, "Image").AddComponent<Image>();
            // Each pass makes its own copy of the index; a lambda capturing i itself would see its
            // final value, 7, in every button.
            int index = i;
            AddButton(slot, "Button", () => navigation.setWaitPoint(index));
        }

        GameObject panel = new GameObject("PlanetInterface");
        PlanetInterface planetInterface = panel.AddComponent<PlanetInterface>();
        Child(panel, "PlanetName").AddComponent<Text>();
        GameObject group1 = Child(panel, "Group1"), group2 = Child(panel, "Group2");
        Action[] buyCargo = { planetInterface.BuyFirst, planetInterface.BuySecond, planetInterface.BuyThird };
        Action[] buyUpgrade = { planetInterface.BuyFirstUpgrade, planetInterface.BuySecondUpgrade, planetInterface.BuyThirdUpgrade };
        // Cargo buttons BuyButton1 to BuyButton3 go in Group1 and upgrade buttons BuyButton4 to
        // BuyButton6 in Group2. So i = 2 makes BuyButton2, with its Text, Image and
        // Count/BuyButton2Count children, and BuyButton5.
        for (int i = 1; i <= 3; i++)
        {
            GameObject cargoButton = AddButton(group1, "BuyButton" + i, buyCargo[i - 1]);
            Child(cargoButton, "BuyButton" + i + "Text").AddComponent<Text>();
            Child(cargoButton, "BuyButton" + i + "Image").AddComponent<Image>();
            Child(Child(cargoButton, "Count"), "BuyButton" + i + "Count").AddComponent<Text>();

            GameObject upgradeButton = AddButton(group2, "BuyButton" + (i + 3), buyUpgrade[i - 1]);
            Child(upgradeButton, "BuyButton" + (i + 3) + "Text").AddComponent<Text>();
            Child(upgradeButton, "BuyButton" + (i + 3) + "Description").AddComponent<Text>();
            Child(upgradeButton, "BuyButton" + (i + 3) + "Image").AddComponent<Image>();
        }
        Child(AddButton(panel, "FuelButton", planetInterface.Refuel), "FuelButtonText").AddComponent<Text>();
        AddButton(panel, "BuyBullets", planetInterface.BuyBullets);
        AddButton(panel, "Repair", planetInterface.Repair);
        GameObject sell = Child(panel, "Sell");
        // Each of the ten cargo names gets two buttons, sellX and sellAllX, for example sellMatter
        // and sellAllMatter.
        foreach (string cargo in GameManager.cargoNames)
        {
            // CreateDelegate finds the parameterless void method by that name on PlanetInterface
            // and throws ArgumentException if there is none.
            AddButton(sell, "sell" + cargo, (Action)Delegate.CreateDelegate(typeof(Action), planetInterface, "sell" + cargo));
            AddButton(sell, "sellAll" + cargo, (Action)Delegate.CreateDelegate(typeof(Action), planetInterface, "sellAll" + cargo));
        }

        GameObject hud = new GameObject("FlightInterface");
        FlightInterface flight = hud.AddComponent<FlightInterface>();
        flight.logText = Child(hud, "Log").AddComponent<Text>();
        flight.moneyText = Child(hud, "Money").AddComponent<Text>();
        flight.holdText = Child(hud, "Hold").AddComponent<Text>();
        flight.cargoText = Child(hud, "Cargo").AddComponent<Text>();
        flight.healthText = Child(hud, "Health").AddComponent<Text>();
        flight.bulletsText = Child(hud, "Bullets").AddComponent<Text>();
        flight.fuelText = Child(hud, "Fuel").AddComponent<Text>();
        // The prices text lives under the planet panel's Sell group, not the HUD, though
        // FlightInterface writes it.
        flight.pricesText = Child(sell, "Prices").AddComponent<Text>();
    }

    static Planet AddPlanet(string name, float x, float y, string first, int firstCount, string second, int secondCount, string third, int thirdCount, params string[] upgrades)
    {
        // Planets get a radius-2 collider, which Ship's trigger uses for landing, and no
        // Rigidbody2D.
        Planet planet = Body(name, new Vector3(x, y), 2, false).AddComponent<Planet>();
        planet.planetName = name;
        planet.firstSelling = first;
        planet.firstSellingCount = firstCount;
        planet.secondSelling = second;
        planet.secondSellingCount = secondCount;
        planet.thirdSelling = third;
        planet.thirdSellingCount = thirdCount;
        planet.upgrades = upgrades;
        return planet;
    }

    /// <summary>
    /// An enemy prefab: its trail is a child ParticleSystem with DestroyMe.
    /// </summary>
    static GameObject Enemy<T>(string name, GameObject bullet, GameObject drop, ParticleSystem explosion) where T : MonoBehaviour, new()
    {
        // The enemy prefab moves and carries the Enemy tag, which player bullets test on contact.
        GameObject enemy = Host.Prefab(Body(name, new Vector3(0, 0), 0.8f, true));
        enemy.tag = "Enemy";
        GameObject trail = Child(enemy, "Trail");
        ParticleSystem particles = trail.AddComponent<ParticleSystem>();
        trail.AddComponent<DestroyMe>();
        T script = enemy.AddComponent<T>();
        // Set finds these fields on T by name, so both enemy scripts must declare all five.
        Set(script, "bullet", bullet);
        Set(script, "drop", drop);
        Set(script, "particles", particles);
        Set(script, "explosion", explosion);
        Set(script, "baseColor", new Color(1, 0.3f, 0.3f, 1));
        return enemy;
    }

    // An object with a placeholder sprite and, for a radius above 0, a circle collider.
    static GameObject Body(string name, Vector3 position, float radius, bool moves)
    {
        GameObject body = new GameObject(name);
        body.transform.position = position;
        body.AddComponent<SpriteRenderer>().sprite = Blank();
        if (radius > 0)
        {
            body.AddComponent<CircleCollider2D>().radius = radius;
        }
        if (moves)
        {
            body.AddComponent<Rigidbody2D>();
        }
        return body;
    }

    static Sprite Blank() => new Sprite { texture = new Texture2D(100, 100) };

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject AddButton(GameObject parent, string name, Action onClick)
    {
        GameObject button = Child(parent, name);
        button.AddComponent<Button>().onClick.AddListener(onClick);
        return button;
    }

    // The inspector's part: serialized fields that the scripts keep private.
    static void Set(object target, string field, object value)
    {
        // The field is looked up on the object's runtime type, public or private. A wrong name
        // makes GetField return null, so SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
