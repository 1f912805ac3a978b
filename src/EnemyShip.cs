/*
 * Drives an enemy ship that patrols between named planets and switches to chasing and shooting the
 * player ship when it comes close. Each frame it pushes forward, turns toward its destination,
 * picks another planet on arrival and refreshes the player's position. Player bullets lower its
 * health. The last hit leaves its trail and an explosion behind, spawns a random drop, tells its
 * EnemySpawner and destroys the ship.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyShip : MonoBehaviour
{
    private Rigidbody2D myBody;
    SpriteRenderer sprite;

    [SerializeField] Color baseColor;

    [SerializeField] float maxSpeed = 8f;
    [SerializeField] float moveForce = 4f;
    private float rotationSpeed = 2f;

    [SerializeField] GameObject[] destinations;
    Vector2 destination;
    Vector2 playerPosition;

    public GameObject bullet;
    public GameObject drop;
    public ParticleSystem particles;
    public ParticleSystem explosion;


    private int health = 3;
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

        // GameObject.Find returns null when no active object has the name, and
        // SelectNewDestination reads the transform of whichever entry it picks, so each of these
        // seven planets has to exist in the scene.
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
        if (Vector2.Distance(destination, transform.position) < 3 && !engaged)
        {
            SelectNewDestination();
        }
        refreshPlayerPosition();
        Engage();
        if (engaged)
        {
            Shoot();
        }

    }

    void Engage()
    {
        // Engagement starts inside 6 units but ends only beyond 22, so a player hovering between
        // those distances stays chased instead of toggling the mode.
        if(Vector2.Distance(playerPosition, transform.position) < 6)
        {
            engaged = true;
            destination = playerPosition;
        }
        if (engaged && Vector2.Distance(playerPosition, transform.position) > 22)
        {
            engaged = false;
            SelectNewDestination();
        }
    }

    void refreshPlayerPosition()
    {
        playerPosition = GameManager.instance.ship.GetComponent<Transform>().position;
        if (engaged)
        {
            destination = playerPosition;
        }
    }

    void SelectNewDestination()
    {
        int i = Random.Range(0, destinations.Length);
        // The loop rerolls until the planet differs from the current destination, so the ship
        // moves on from the spot it just reached. With a single entry, the loop is skipped.
        while(((Vector2)destinations[i].transform.position == destination) && destinations.Length > 1)
        {
            i = Random.Range(0, destinations.Length);
        }
        destination = destinations[i].transform.position;
    }

    void Accelerate()
    {
        // Force pushes along the ship's local up axis, the same axis Rotate aims at the target.
        // The velocity is then clamped so repeated impulses stay within maxSpeed.
        myBody.AddRelativeForce(new Vector3(0, 1, 0) * Time.deltaTime * moveForce, ForceMode2D.Impulse);
        myBody.velocity = Vector3.ClampMagnitude(GetComponent<Rigidbody2D>().velocity, maxSpeed);
    }

    void Rotate(Vector2 destination)
    {
        float rotationMod = rotationSpeed;
        // Within 3 units of the target, turning stops and the ship keeps its heading.
        if (Vector2.Distance(destination, transform.position) < 3)
        {
            rotationMod = 0;
        }
        Vector2 targetPos = destination - new Vector2(transform.position.x, transform.position.y);
        targetPos.Normalize();

        // Atan2 measures from the +X axis, and the 90-degree offset makes local up face the
        // target: a target straight to the right gives 0 minus 90, so -90 degrees.
        float rotationZ = Mathf.Atan2(targetPos.y, targetPos.x) * Mathf.Rad2Deg - 90f;

        Quaternion q = Quaternion.AngleAxis(rotationZ, Vector3.forward);
        // Each frame Slerp covers a fraction rotationSpeed * deltaTime of the remaining angle,
        // about 0.033 at 60 fps, so turns ease in rather than snap.
        transform.rotation = Quaternion.Slerp(transform.rotation, q, rotationMod * Time.deltaTime);

    }

    void Shoot()
    {
        // The firing flag holds off a new salvo until the last one ends. A salvo fires three shots
        // 0.5 s apart and then pauses 1 s, so salvos start at most every 2 seconds.
        if(Vector2.Distance(playerPosition, transform.position) < 5 && !firing)
        {
            firing = true;
            StartCoroutine(Salvo());
        }
    }
    IEnumerator Salvo()
    {
        GameObject bang = Instantiate(bullet);
        bang.transform.position = this.transform.position;
        yield return new WaitForSeconds(.5f);

        GameObject bing = Instantiate(bullet);
        bing.transform.position = this.transform.position;
        yield return new WaitForSeconds(.5f);

        GameObject bong = Instantiate(bullet);
        bong.transform.position = this.transform.position;

        yield return new WaitForSeconds(1f);
        firing = false;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerBullet"))
        {
            StartCoroutine(HitAnimation());
            // Health starts at 3, so the third player bullet to hit destroys the ship.
            health--;
            if(health <= 0)
            {
                DetachParticles();
                Explode();
                GameObject drop1 = Instantiate(drop);
                string[] types = { "money", "fuel", "bullets" };
                // Each of the three drop types has a one-in-three chance.
                drop1.GetComponent<Drop>().type = types[Random.Range(0, 3)];
                drop1.transform.position = transform.position;
                spawner.enemyKilled();

                Destroy(this.gameObject);
            }
        }
    }

    IEnumerator HitAnimation()
    {
        sprite.color = Color.white;
        yield return new WaitForSeconds(0.1f);
        sprite.color = baseColor;
    }

    private void Explode()
    {
        Component expl = Instantiate(explosion);
        expl.transform.position = transform.position;
        expl.transform.rotation = transform.rotation;
    }
    private void DetachParticles()
    {
        // Unparenting lets the trail outlive the destroyed ship, and turning emission off stops
        // new particles while the existing ones fade.
        particles.transform.parent = null;
        ParticleSystem.EmissionModule emission = particles.emission;
        emission.enabled = false;


        particles.GetComponent<DestroyMe>().trigger();

    }
}
