/*
 * Serializable record of one saved game: money, the ship's fuel, health and ammo with their
 * limits, fuel use, map position, upgrades by key, cargo and market maps, and planet states.
 */
using System;
using System.Collections.Generic;



[Serializable]
public class Save
{
    public int money;
    public double fuel;
    public double maxFuel;
    public int health;
    public int maxHealth;
    public int bullets;
    public int maxBullets;
    public int fuelConsumption;

    public float xPosition;
    public float yPosition;

    public Dictionary<string, Upgrade> upgrades = new Dictionary<string, Upgrade>();
    public Dictionary<string, int> cargo = new Dictionary<string, int>();
    public Dictionary<string, string> market = new Dictionary<string, string>();

    public List<PlanetSave> planets;
}
