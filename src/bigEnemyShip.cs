/*
 * Flies an enemy ship between planets found by name, and chases the player once they come within 7
 * units until they get more than 25 units away. Each frame it pushes forward along its local up
 * axis, caps its speed, and turns toward the current destination. While engaged and in range, a
 * coroutine fires five bullets 0.2 s apart and then waits 1.5 s before another salvo may start.
 * Each player bullet costs one health; at zero the ship leaves its trail particles behind, spawns
 * an explosion and a random drop, and destroys itself. Awake must fill destinations before Start
 * picks the first target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bigEnemyShip : MonoBehaviour
{

    private Rigidbody2D myBody;
    private SpriteRenderer sprite;
    [SerializeField] private Color baseColor;
    [SerializeField] GameObject[] destinations;
    private Vector2 destination;
    private Vector2 playerPosition;

    [SerializeField] private float maxSpeed = 6.0f;
    [SerializeField] private float moveForce = 5.0f;
    private float rotationSpeed = 2.5f;
    private int health = 6;

    public GameObject bullet;
    public GameObject drop;
    public ParticleSystem particles;
    public ParticleSystem explosion;

    private bool firing;
    private bool engaged;

    public EnemySpawner spawner;

    void Start()
    {
        SelectNewDestination();
    }

    void Awake()
    {
        myBody = GetComponent<Rigidbody2D>();
        sprite = GetComponent<SpriteRenderer>();

        // The array is rebuilt here, so any destinations set in the inspector are replaced by
        // these seven lookups.
        destinations = new GameObject[7];

        destinations[0] = GameObject.Find("Ice Planet");
        destinations[1] = GameObject.Find("Fungal Planet");
        destinations[2] = GameObject.Find("Jungle Planet");
        destinations[3] = GameObject.Find("Desert Planet");
        destinations[4] = GameObject.Find("Dark Planet");
        destinations[5] = GameObject.Find("Mud Planet");
        destinations[6] = GameObject.Find("Plains Planet");
    }

    void Update()
    {
        Accelerate();
        Rotate(destination);

        // The arrival check is skipped while engaged, so a chase is never swapped for a planet.
        if (Vector2.Distance(destination, transform.position) < 3.0f && !engaged)
        {
            SelectNewDestination();
        }

        refreshPlayerPosition();

        // Runs after the refresh, so the range tests use this frame's player position.
        Engage();

        if (engaged)
        {
            Shoot();
        }
    }

    private void Engage()
    { 
        // Chasing starts under 7 units but only stops past 25, so a ship between those distances
        // keeps whatever mode it already had.
        if (Vector2.Distance(playerPosition, transform.position) < 7.0f)
        {
            engaged = true;
            destination = playerPosition;
        }

        if (engaged && Vector2.Distance(playerPosition, transform.position) > 25.0f)
        {
            engaged = false;
            SelectNewDestination();
        }
    }

    private void refreshPlayerPosition()
    {
        playerPosition = GameManager.instance.ship.transform.position;
        if (engaged)
        {
            destination = playerPosition;
        }
    }

    private void SelectNewDestination()
    {
        int destinationIndex = Random.Range(0, destinations.Length);

        // Rerolls until it picks a planet at a different position from the current destination, so
        // the ship leaves the one it just reached; the length check stops an endless loop when
        // there is only one entry.
        while ((Vector2)destinations[destinationIndex].transform.position == destination && destinations.Length > 1)
        {
            destinationIndex = Random.Range(0, destinations.Length);
        }

        destination = destinations[destinationIndex].transform.position;
    }

    private void Accelerate()
    {
        // At 60 fps the impulse is 5 × 1/60 ≈ 0.083 per frame along the ship's up axis.
        myBody.AddRelativeForce(new Vector3(0.0f, 1.0f, 0.0f) * Time.deltaTime * moveForce, ForceMode2D.Impulse);
        // Clamping after the push keeps the speed at or below maxSpeed (6) whatever force was
        // added.
        myBody.velocity = Vector3.ClampMagnitude(GetComponent<Rigidbody2D>().velocity, maxSpeed);
    }

    private void Rotate(Vector2 destination)
    {
        float rotationModifier;

        // Within 3 units turning stops, so the ship passes over its target instead of circling it.
        if (Vector2.Distance(destination, transform.position) < 3.0f)
        {
            rotationModifier = 0.0f;
        }
        else
        {
            rotationModifier = rotationSpeed;
        }

        Vector2 dir = destination - (Vector2)transform.position;
        dir.Normalize();
        // Atan2 measures the angle from +x, and subtracting 90° points the sprite's up axis at the
        // target; for a target straight above, 90 − 90 gives 0.
        Quaternion toRotation = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90.0f, Vector3.forward);
        // With 2.5 × deltaTime as the factor, each frame closes only part of the remaining angle,
        // so the turn eases in.
        transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, rotationModifier * Time.deltaTime);
    }

    private void Shoot()
    {
        // The firing flag keeps a new salvo from starting while one is still running.
        if (Vector2.Distance(playerPosition, transform.position) < 7.0f && !firing)
        {
            firing = true;
            StartCoroutine(Salvo());
        }
    }

    private IEnumerator Salvo()
    {
        GameObject o = Instantiate(bullet);
        o.transform.position = transform.position;

        yield return new WaitForSeconds(0.2f);

        o = Instantiate(bullet);
        o.transform.position = transform.position;

        yield return new WaitForSeconds(0.2f);

        o = Instantiate(bullet);
        o.transform.position = transform.position;

        yield return new WaitForSeconds(0.2f);

        o = Instantiate(bullet);
        o.transform.position = transform.position;

        yield return new WaitForSeconds(0.2f);

        o = Instantiate(bullet);
        o.transform.position = transform.position;

        // From the first shot to the next possible salvo takes 0.8 s + 1.5 s = 2.3 s.
        yield return new WaitForSeconds(1.5f);

        firing = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.CompareTag("PlayerBullet"))
        {
            StartCoroutine(HitAnimation());
            // Starting from 6, the sixth hit destroys the ship.
            health--;

            if (health <= 0)
            {
                DetachParticles();               
                Explode();               

                GameObject o = Instantiate(drop);
                string[] types = { "money", "fuel", "bullets" };
                // The integer Random.Range excludes its upper bound, so it returns 0 to 2, one
                // index for each type.
                o.GetComponent<Drop>().type = types[Random.Range(0, 3)];
                o.transform.position = transform.position;
                Destroy(gameObject);
            }
        }
    }

    private IEnumerator HitAnimation()
    {
        sprite.color = Color.white;
        yield return new WaitForSeconds(0.1f);
        sprite.color = baseColor;

    }

    private void Explode()
    {
        var obj = Instantiate(explosion);
        obj.transform.position = transform.position;
        obj.transform.rotation = transform.rotation;
    }

    private void DetachParticles()
    {
        // Unparenting keeps the trail alive after the ship is destroyed, and turning off emission
        // lets the particles already emitted fade out.
        particles.transform.parent = null;
        var emission = particles.emission;
        emission.enabled = false;
        particles.GetComponent<DestroyMe>().trigger();
    }

}
