/*
 * Makes a spinning pickup that gives money, bullets or fuel when the player ship touches it. Its
 * type string is set by the code that creates it. Start picks a spin direction and the matching
 * sprite. The trigger handler adds a random amount to GameManager, clamps ship stock to its limit,
 * logs the pickup, refreshes the cargo display and destroys the pickup.
 */
using UnityEngine;

public class Drop : MonoBehaviour
{
    public Sprite moneySprite;
    public Sprite bulletSprite;
    public Sprite fuelSprite;

    SpriteRenderer sprite;

    public string type;
    bool clockSpin;

    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
    }


    void Start()
    {
        // Start runs after the creating code has assigned type, because EnemyShip sets it right
        // after Instantiate. A type that matches none of the three strings keeps the prefab's own
        // sprite.
        if (Random.Range(0, 2) == 0)
        {
            clockSpin = true;
        }
        else
        {
            clockSpin = false;
        }

        if (type == "money")
        {
            sprite.sprite = moneySprite;
        }
        if (type == "bullets")
        {
            sprite.sprite = bulletSprite;
        }
        if (type == "fuel")
        {
            sprite.sprite = fuelSprite;
        }

    }

    void Update()
    {
        Rotate();
    }

    void Rotate()
    {
        if (clockSpin)
        {
            transform.Rotate(new Vector3(0, 0, 15 * Time.deltaTime));
        }
        else
        {
            transform.Rotate(new Vector3(0, 0, -15 * Time.deltaTime));
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if(type == "money")
            {
                // Amounts are multiples of five: Random.Range(4, 8) gives 4 to 7, so money is 20
                // to 35, bullets below are 5 to 15 and fuel is 15 to 25.
                int amt = Random.Range(4, 8) * 5;
                GameManager.instance.money += amt;
                FlightInterface.instance.log("You picked up " + amt.ToString() + " money.");
            }
            if (type == "bullets")
            {
                int amt = Random.Range(1, 4) * 5;
                GameManager.instance.ship.bullets += amt;
                // Clamping after the addition means a pickup near the limit only tops up: with 28
                // of 30 bullets and 15 picked up, the ship ends at 30, and the log line still
                // shows the rolled 15.
                if(GameManager.instance.ship.bullets > GameManager.instance.ship.maxBullets)
                {
                    GameManager.instance.ship.bullets = GameManager.instance.ship.maxBullets;
                }
                FlightInterface.instance.updateBullets(GameManager.instance.ship.bullets, GameManager.instance.ship.maxBullets);
                FlightInterface.instance.log("You picked up " + amt.ToString() + " bullets.");
            }
            if (type == "fuel")
            {
                int amt = Random.Range(3, 6) * 5;
                GameManager.instance.ship.fuel += amt;

                if (GameManager.instance.ship.fuel > GameManager.instance.ship.maxFuel)
                {
                    GameManager.instance.ship.fuel = GameManager.instance.ship.maxFuel;
                }
                FlightInterface.instance.log("You picked up " + amt.ToString() + " fuel.");
            }
            FlightInterface.instance.updateCargo();
            // Any Player contact removes the drop, including one whose type matched no branch.
            Destroy(this.gameObject);
        }
    }
}
