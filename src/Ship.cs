using System;
using UnityEngine;

/// <summary>
/// The player's ship: left and right turn it, up thrusts and burns fuel, space fires, N opens the
/// navigation screen. Touching a planet lands it; thrust takes off again.
/// </summary>
public class Ship : MonoBehaviour
{
    private Rigidbody2D myBody;

    public double fuel;
    public double maxFuel;
    public int health;
    public int maxHealth;
    public int bullets;
    public int maxBullets;
    // Fuel burnt per second of thrust.
    public int fuelConsumption;
    public bool landed;

    public float maxSpeed = 8f;
    [SerializeField] float moveForce = 4f;
    [SerializeField] float rotationSpeed = 180f;

    public GameObject bullet;

    void Awake()
    {
        myBody = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        FlightInterface.instance.updateFuel(Math.Round(fuel));
        // Navigation closes itself on N.
        if (Input.GetKeyDown(KeyCode.N) && !Navigation.instance.opened)
        {
            Navigation.instance.Open();
        }
        if (Navigation.instance.opened)
        {
            return;
        }
        // A new press of thrust takes off, so a thrust held while landing doesn't.
        if (landed && Input.GetKeyDown(KeyCode.UpArrow))
        {
            TakeOff();
        }
        if (!landed)
        {
            Fly();
        }
    }

    void Fly()
    {
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime));
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            transform.Rotate(new Vector3(0, 0, -rotationSpeed * Time.deltaTime));
        }
        // No fuel, no thrust; the push is the same as an enemy's Accelerate.
        if (Input.GetKey(KeyCode.UpArrow) && fuel > 0)
        {
            myBody.AddRelativeForce(new Vector3(0, 1, 0) * Time.deltaTime * moveForce, ForceMode2D.Impulse);
            myBody.velocity = Vector3.ClampMagnitude(myBody.velocity, maxSpeed);
            fuel = Math.Max(0, fuel - fuelConsumption * Time.deltaTime);
        }
        if (Input.GetKeyDown(KeyCode.Space) && bullets > 0)
        {
            GameObject shot = Instantiate(bullet);
            shot.tag = "PlayerBullet";
            shot.transform.position = transform.position;
            shot.transform.rotation = transform.rotation;
            bullets--;
            FlightInterface.instance.updateBullets(bullets, maxBullets);
        }
    }

    void Land(Planet planet)
    {
        landed = true;
        myBody.velocity = Vector2.zero;
        GameManager.instance.PauseGame();
        planet.discovered = true;
        PlanetInterface.instance.Show(planet);
        // The refuel price, worked out as BuyUpgrade does.
        PlanetInterface.instance.updateFuelButton(Math.Round(maxFuel - fuel) * 3);
        FlightInterface.instance.updatePrices();
        GameManager.instance.SaveGame();
    }

    void TakeOff()
    {
        PlanetInterface.instance.Hide();
        landed = false;
        GameManager.instance.ContinueGame();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        Planet planet = collision.GetComponent<Planet>();
        if (planet != null && !landed)
        {
            Land(planet);
        }
        else if (collision.CompareTag("EnemyBullet"))
        {
            health--;
            FlightInterface.instance.updateHealth();
            if (health <= 0)
            {
                // The flight ends: play stays paused and the ship takes no more input.
                FlightInterface.instance.log("Your ship was destroyed");
                GameManager.instance.PauseGame();
                enabled = false;
            }
        }
    }
}
