/*
 * Makes a slowly spinning asteroid that the player ship mines by flying into it. Awake caches the
 * sprite renderer, Start gives it a random look, and Update turns it every frame. A Player trigger
 * adds matter, plus water or minerals when those upgrades are owned, to the shared GameManager
 * counts, then hides the asteroid and starts a coroutine that brings it back later with a fresh
 * look.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Asteroid : MonoBehaviour
{
    SpriteRenderer sprite;
    bool clockSpin;
    bool mined;

    public Sprite[] sprites;


    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        if (mined)
        {
            StartCoroutine(respawn());
        }
        else
        {
            newSprite();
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
            // The turn is about 7 degrees per second at any frame rate because the step is scaled
            // by Time.deltaTime; clockSpin only picks the sign.
            transform.Rotate(new Vector3(0, 0, 7 * Time.deltaTime));
        }
        else
        {
            transform.Rotate(new Vector3(0, 0, -7 * Time.deltaTime));
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // The mined check stops a hidden asteroid from being mined again before it respawns, and a
        // full cargo hold leaves it untouched and visible.
        if (!mined && collision.CompareTag("Player"))
        {
            if (!GameManager.instance.cargoFull)
            {
                GameManager.instance.minedMatter += 1;

                if (GameManager.instance.upgrades["iceMining"].purchased)
                {
                    // The int overload of Random.Range excludes its upper bound, so water comes on
                    // one hit in two and the mineral roll below succeeds on one in three.
                    if(Random.Range(0, 2) == 1)
                    {
                        GameManager.instance.minedWater += 1;
                    }
                }
                if (GameManager.instance.upgrades["mineralMining"].purchased)
                {
                    if (Random.Range(0, 3) == 1)
                    {
                        GameManager.instance.minedMinerals += 1;

                    }
                }
                FlightInterface.instance.updateCargo();
                FlightInterface.instance.log("You mined an asteroid");
                sprite.enabled = false;
                mined = true;

                StartCoroutine(respawn());
            }
        }
    }


    IEnumerator respawn()
    {
        // Random.Range(2, 10) yields 2 to 9, so the asteroid stays hidden for 60 to 270 seconds in
        // 30-second steps.
        yield return new WaitForSeconds(Random.Range(2, 10) * 30);
        newSprite();
        sprite.enabled = true;
        mined = false;
    }

    void newSprite()
    {
        int whichTrue = Random.Range(0, 2);
        if (whichTrue == 0)
        {
            clockSpin = true;
        }
        else
        {
            clockSpin = false;
        }

        // Each case sets both flips, so they don't pile up across respawns.
        whichTrue = Random.Range(0, 4);

        if (whichTrue == 0)
        {
            sprite.flipX = true;
            sprite.flipY = false;
        }
        else if (whichTrue == 1)
        {
            sprite.flipX = false;
            sprite.flipY = false;
        }
        else if (whichTrue == 2)
        {
            sprite.flipY = true;
            sprite.flipX = false;
        }
        else
        {
            sprite.flipY = true;
            sprite.flipX = true;
        }

        int whichSprite = Random.Range(0, sprites.Length);
        sprite.sprite = sprites[whichSprite];
    }
}
