using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's stand-in keeps one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's jobs, played on the scene that the start loads, with keys and clicks as a player gives
/// them. Each test begins a new game in a save folder of its own.
/// </summary>
public class GameTests
{
    static GameManager game => GameManager.instance;
    static Ship ship => GameManager.instance.ship;
    /// <summary>
    /// GameObject.Find sees only active objects, so asking for a planet that is inactive or absent
    /// throws a NullReferenceException at GetComponent.
    /// </summary>
    static Planet Planet(string name) => GameObject.Find(name).GetComponent<Planet>();

    public GameTests()
    {
        // Path.GetRandomFileName gives a new folder name for each test, so a save written by one
        // test is not read by the next.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // A fixed seed makes the random rolls repeat from run to run.
        UnityEngine.Random.InitState(1);
        Scene.Load();
        // One frame runs Start on every running script before a test acts, since Host.RunFrame
        // calls Start ahead of the first Update.
        Frames(1);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.RunFrame();
    }

    static void Hold(KeyCode key, int frames)
    {
        Input.Hold(key);
        Frames(frames);
        // The key goes up only after the last frame, so every one of the frames sees it held.
        Input.Release(key);
    }

    static void Click(string path)
    {
        // onClick.Invoke runs the listeners without checking interactable, so a test that cares
        // checks interactable on its own.
        GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
        Frames(1);
    }

    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    // Straight up from the start, over the asteroid at (0, 5), onto the Ice Planet.
    static void LandOnIcePlanet() => Hold(KeyCode.UpArrow, 125);

    [Fact]
    public void FlyingTurnsThrustsAndBurnsFuel()
    {
        Hold(KeyCode.LeftArrow, 25);
        Hold(KeyCode.UpArrow, 20);
        // Turning for 25 frames is expected to leave the nose pointing left, so 20 frames of
        // thrust move the ship to negative x while y stays within 0.05 of zero.
        Assert.True(ship.transform.position.x < -0.3f && Math.Abs(ship.transform.position.y) < 0.05f);
        Assert.True(ship.fuel < 100);
        Assert.Equal("Fuel: " + Math.Round(ship.fuel), Text("/FlightInterface/Fuel"));

        ship.fuel = 0;
        Vector2 velocity = ship.GetComponent<Rigidbody2D>().velocity;
        Hold(KeyCode.UpArrow, 10);
        // With fuel at 0, ten frames of thrust must leave the velocity as it was; Vector2 ==
        // allows a tiny float difference.
        Assert.True(velocity == ship.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void MiningFillsTheHoldUntilItIsFull()
    {
        // Nine units of Water plus the one mined Matter make 10, the capacity the Hold text then
        // shows.
        game.cargo["Water"] = 9;
        Hold(KeyCode.UpArrow, 80);
        Assert.Equal(1, game.cargo["Matter"]);
        Assert.Equal("You mined an asteroid", Text("/FlightInterface/Log"));
        Assert.Equal("Hold: 10/10", Text("/FlightInterface/Hold"));

        // The second asteroid is met with a full hold, so Matter stays at 1 and its sprite stays
        // on: it was not mined.
        GameObject next = UnityEngine.Object.FindObjectsOfType<Asteroid>()[1].gameObject;
        ship.transform.position = next.transform.position;
        // Two frames let the host's physics step find the overlap and the scripts react to it.
        Frames(2);
        Assert.Equal(1, game.cargo["Matter"]);
        Assert.True(next.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void LandingPausesAndShowsThePlanetUntilTakeOff()
    {
        LandOnIcePlanet();
        Assert.True(ship.landed && Planet("Ice Planet").discovered);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Ice Planet", Text("/PlanetInterface/PlanetName"));
        // Refuel costs 3 per missing unit, rounded first; with 20.4 units missing the button shows
        // $60.
        Assert.Equal("Refuel ($" + Math.Round(ship.maxFuel - ship.fuel) * 3 + ")", Text("FuelButtonText"));
        Assert.StartsWith("Pays: Matter ", Text("/PlanetInterface/Sell/Prices"));

        // A single frame of thrust takes off; Find then returns null because the landing panel is
        // no longer active.
        Hold(KeyCode.UpArrow, 1);
        Assert.False(ship.landed);
        Assert.Null(GameObject.Find("/PlanetInterface"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TradingBuysOutASlotAndSellsItBack()
    {
        Planet ice = Planet("Ice Planet");
        // Two units in the first slot, so the two clicks below sell it out.
        ice.firstSellingCount = 2;
        LandOnIcePlanet();
        // The unit price of Water follows the market: 115 when it is the high good, 85 when the
        // low one, otherwise 100.
        int price = game.market["High"] == "Water" ? 115 : game.market["Low"] == "Water" ? 85 : 100;
        Click("/PlanetInterface/Group1/BuyButton1");
        Click("/PlanetInterface/Group1/BuyButton1");
        // From the starting 500; at 100 each, two buys leave 300.
        Assert.Equal(500 - 2 * price, game.money);
        Assert.Equal(2, game.cargo["Water"]);
        Assert.Null(GameObject.Find("/PlanetInterface/Group1/BuyButton1"));

        // The sold-out slot's button is hidden; another planet's panel still fills.
        PlanetInterface.instance.Show(Planet("Fungal Planet"));
        // Showing the Fungal Planet fills the same panel with its own first slot, a count of 20.
        Assert.Equal("20", Text("BuyButton1Count"));
        PlanetInterface.instance.Show(ice);

        int money = game.money, pays = ice.calculatePrices()["Water"];
        Click("/PlanetInterface/Sell/sellAllWater");
        Assert.Equal(0, game.cargo["Water"]);
        // Selling all Water pays the listed price for the first unit and one less for the second:
        // with pays at 90, money rises by 179.
        Assert.Equal(money + pays + (pays - 1), game.money);
        // The sold Water is back in the Ice Planet's first slot, as its count text shows.
        Assert.Equal("2", Text("BuyButton1Count"));
    }

    [Fact]
    public void PlanetsPayLessForWhatTheyHoldAndFollowTheMarket()
    {
        game.market["High"] = "Flora";
        game.market["Low"] = "Water";
        Planet ice = Planet("Ice Planet");
        // The expected Water price is 90 less the 21 set here less 15, which is 54; Flora, the
        // high good, is expected at 135.
        ice.firstSellingCount = 21;
        var prices = ice.calculatePrices();
        Assert.Equal(120, prices["Fauna"]);
        Assert.Equal(135, prices["Flora"]);
        Assert.Equal(90 - 15, prices["Matter"]);
        Assert.Equal(90 - 21 - 15, prices["Water"]);
    }

    [Fact]
    public void UpgradesApplyAndUnlockTheirFollowers()
    {
        LandOnIcePlanet();
        PlanetInterface.instance.Show(Planet("Fungal Planet"));
        // Before any purchase, the Fungal Planet's panel has no sixth buy button.
        Assert.Null(GameObject.Find("BuyButton6"));
        PlanetInterface.instance.Show(Planet("Ice Planet"));

        Click("/PlanetInterface/Group2/BuyButton4");
        Assert.True(game.upgrades["iceMining"].purchased);
        // iceMining cost 300: 500 - 300 = 200.
        Assert.Equal(200, game.money);
        Assert.DoesNotContain("iceMining", Planet("Mud Planet").upgrades);
        // The same slot now offers the follower upgrade at $200.
        Assert.Equal("Extra Fuel Tank ($200)", Text("BuyButton4Text"));

        Click("/PlanetInterface/Group2/BuyButton4");
        // The tank raises maxFuel to 125; its price is then expected at 300, and it appears on the
        // Mud Planet's list.
        Assert.Equal(125, ship.maxFuel);
        Assert.Equal(300, game.upgrades["extraFuel"].price);
        Assert.Contains("extraFuel", Planet("Mud Planet").upgrades);
        // The refuel price now counts from the new maximum of 125.
        Assert.Equal("Refuel ($" + Math.Round(125 - ship.fuel) * 3 + ")", Text("FuelButtonText"));

        PlanetInterface.instance.Show(Planet("Fungal Planet"));
        Assert.Equal("Mineral Mining ($600)", Text("BuyButton5Text"));
    }

    [Fact]
    public void RefuelBulletsAndRepairsAreBoughtAtThePlanet()
    {
        LandOnIcePlanet();
        // Taken before the click, from the fuel left after the flight.
        int refuel = (int)Math.Round(ship.maxFuel - ship.fuel) * 3;
        Click("/PlanetInterface/FuelButton");
        Assert.Equal(ship.maxFuel, ship.fuel);
        Assert.Equal(500 - refuel, game.money);
        Assert.Null(GameObject.Find("/PlanetInterface/FuelButton"));

        ship.bullets = 30;
        ship.health = 3;
        Click("/PlanetInterface/BuyBullets");
        Click("/PlanetInterface/Repair");
        Assert.Equal(50, ship.bullets);
        Assert.Equal(4, ship.health);
        // Bullets go from 30 to 50 for 50 money and health from 3 to 4 for 75.
        Assert.Equal(500 - refuel - 50 - 75, game.money);

        // Short of a pack's price, a ship a few bullets short is filled and charged for those alone.
        ship.bullets = ship.maxBullets - 2;
        game.money = 40;
        Click("/PlanetInterface/BuyBullets");
        Assert.Equal(ship.maxBullets, ship.bullets);
        // Here the 2 missing bullets cost 5, leaving 35 of the 40.
        Assert.Equal(35, game.money);
    }

    [Fact]
    public void NavigationShowsDiscoveredPlanetsAndAimsTheRadar()
    {
        LandOnIcePlanet();
        Planet jungle = Planet("Jungle Planet");
        jungle.discovered = true;
        // Pressing N for one frame opens the navigation panel.
        Hold(KeyCode.N, 1);
        Assert.True(Navigation.instance.opened);
        Assert.Equal("Ice Planet", Text("Navigation/Planet1/Name"));
        float distance = Vector2.Distance(GameObject.Find("Ice Planet").transform.position, ship.transform.position);
        Assert.Equal("Distance: " + Math.Round(distance), Text("Navigation/Planet1/Distance"));
        // An undiscovered planet hides its name, and its button is not interactable.
        Assert.Equal("???", Text("Navigation/Planet2/Name"));
        Assert.False(GameObject.Find("Navigation/Planet2/Button").GetComponent<Button>().interactable);

        // Clicking the third entry closes the panel; time stays stopped from the landing.
        Click("Navigation/Planet3/Button");
        Assert.False(Navigation.instance.opened);
        Assert.Equal(0f, Time.timeScale);
        // After take-off, the radar's up vector should point toward the Jungle Planet within 0.01.
        Hold(KeyCode.UpArrow, 1);
        Vector2 toJungle = (jungle.transform.position - ship.transform.position);
        Vector2 pointer = GameObject.Find("Radar").transform.up;
        Assert.True(Vector2.Distance(toJungle.normalized, pointer) < 0.01f);
    }

    [Fact]
    public void AnEnemyIsShotDownAndLeavesADropToPickUp()
    {
        // 260 frames give the spawner time to put out exactly one enemy, as Single requires.
        Frames(260);
        EnemyShip enemy = UnityEngine.Object.FindObjectsOfType<EnemyShip>().Single();
        // (0, 3) lies straight ahead of the ship, which still faces up as it does at the start.
        enemy.transform.position = new Vector3(0, 3);
        for (int shot = 0; shot < 3; shot++)
        {
            // Space is held for one frame and released for the next, so the key is up between
            // shots.
            Hold(KeyCode.Space, 1);
            Frames(1);
        }
        // Twenty frames let the shots reach the enemy; each of the three shots uses one bullet,
        // leaving 47.
        Frames(20);
        Assert.True(enemy == null);
        Assert.Equal(47, ship.bullets);
        Assert.Equal(0, UnityEngine.Object.FindObjectsOfType<EnemySpawner>()[0].count);

        Drop drop = UnityEngine.Object.FindObjectsOfType<Drop>().Single();
        // Putting the ship on the drop picks it up within the next two frames.
        ship.transform.position = drop.transform.position;
        Frames(2);
        Assert.True(drop == null);
        Assert.StartsWith("You picked up", Text("/FlightInterface/Log"));
    }

    [Fact]
    public void EnemyFireCostsHealthAndTheLastEndsTheFlight()
    {
        // With one health left and the enemy placed ahead, 60 frames of its fire are expected to
        // end the flight and stop time.
        Frames(260);
        ship.health = 1;
        UnityEngine.Object.FindObjectsOfType<EnemyShip>().Single().transform.position = new Vector3(0, 3);
        Frames(60);
        Assert.Equal(0, ship.health);
        Assert.Equal("Your ship was destroyed", Text("/FlightInterface/Log"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ProgressIsSavedAndResumedOnTheNextStart()
    {
        game.money = 1000;
        LandOnIcePlanet();
        Click("/PlanetInterface/Group1/BuyButton1");
        Click("/PlanetInterface/Group2/BuyButton4");
        Click("/PlanetInterface/Group2/BuyButton4");
        Click("/PlanetInterface/Sell/sellMatter");
        ship.health = 3;
        string market = game.market["High"] + game.market["Low"];
        int money = game.money;
        Vector3 position = ship.transform.position;
        // Quit sends OnApplicationQuit to the active scripts; after the reload below, money,
        // cargo, market, upgrades, ship state, position and planet stock must all come back.
        Host.Quit();

        Scene.Load();
        Frames(1);
        Assert.Equal(money, game.money);
        Assert.Equal(1, game.cargo["Water"]);
        Assert.Equal(0, game.cargo["Matter"]);
        Assert.Equal(market, game.market["High"] + game.market["Low"]);
        Assert.True(game.upgrades["iceMining"].purchased);
        Assert.Equal(125, ship.maxFuel);
        Assert.Equal(3, ship.health);
        // Only x and y are compared, through the cast to Vector2.
        Assert.True((Vector2)position == ship.transform.position);
        Planet ice = Planet("Ice Planet");
        Assert.True(ice.discovered && !Planet("Mud Planet").discovered);
        Assert.Equal(new[] { 19, 16 }, new[] { ice.firstSellingCount, ice.secondSellingCount });
        // The Ice Planet's upgrade list keeps only fuelConsumption once iceMining and extraFuel
        // were bought there.
        Assert.Equal(new[] { "fuelConsumption" }, ice.upgrades);
    }

    [Fact]
    public void AsteroidFlipsAreRolledAfreshAndStarsKeepTheirDepth()
    {
        Asteroid asteroid = UnityEngine.Object.FindObjectsOfType<Asteroid>()[0];
        SpriteRenderer sprite = asteroid.GetComponent<SpriteRenderer>();
        // newSprite is private, so the test reaches it by reflection.
        MethodInfo newSprite = typeof(Asteroid).GetMethod("newSprite", BindingFlags.Instance | BindingFlags.NonPublic);
        bool flippedY = false, unflippedAfter = false;
        for (int i = 0; i < 40; i++)
        {
            newSprite.Invoke(asteroid, null);
            // The test passes once a roll comes out unflipped on both axes after an earlier roll
            // had flipped Y, which shows a flip is not carried over.
            unflippedAfter |= flippedY && !sprite.flipX && !sprite.flipY;
            flippedY |= sprite.flipY;
        }
        Assert.True(unflippedAfter);

        ship.transform.position = new Vector3(50, 0);
        Frames(1);
        Vector3 stars = GameObject.Find("Background").transform.position;
        // With the ship at x = 50, the background is expected at 50 - 25 % 20.48 = 50 - 4.52 =
        // 45.48, to three decimals, and its depth stays 5.
        Assert.Equal(50 - 25 % 20.48f, stars.x, 3);
        Assert.Equal(5, stars.z);
    }
}
