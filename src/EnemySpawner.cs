/*
 * Keeps a population of enemy ships at this spawner's position. A repeating cycle spawns one every
 * spawnTime seconds while count is below maxCount and the player is at least 10 units away. A
 * catch-up loop fills the free slots every 5 seconds regardless of the player. Killed ships lower
 * count through enemyKilled, which also launches a big ship after every bigEnemyTrigger kills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField] int spawnTime;
    [SerializeField] public int count;
    [SerializeField] int maxCount;
    [SerializeField] GameObject enemy;
    [SerializeField] GameObject bigEnemy;
    int nextBigEnemy;
    public int bigEnemyTrigger = 4;
    [SerializeField] GameObject player;

    void Start()
    {
        if (count < maxCount)
        {
            StartCoroutine(catchUp());
        }
        StartCoroutine(spawnCycle());
    }

    void Update()
    {
        
    }

    IEnumerator spawnCycle()
    {
        while (true)
        {
            yield return new WaitForSeconds(spawnTime);
            if (count < maxCount && !isPlayerNear())
            {
                spawnEnemy();
            }
            changeDifficulty();
        }
    }

    IEnumerator catchUp()
    {
        while(count < maxCount)
        {
            yield return new WaitForSeconds(5);
            // The main cycle may have spawned during the wait.
            if (count < maxCount)
            {
                spawnEnemy();
            }
        }
    }

    void spawnEnemy()
    {
        count += 1;
        GameObject enemy1 = Instantiate(enemy);
        enemy1.GetComponent<EnemyShip>().spawner = this;
        enemy1.transform.position = transform.position;
    }

    void spawnBigEnemy()
    {
        // Big ships are not added to count, so they use none of the maxCount slots.
        GameObject enemy1 = Instantiate(bigEnemy);
        enemy1.GetComponent<bigEnemyShip>().spawner = this;
        enemy1.transform.position = transform.position;
    }

    bool isPlayerNear()
    {
        if(Vector2.Distance(player.transform.position, transform.position) < 10)
        {
            return true;
        }
        return false;
    }

    void changeDifficulty()
    {
        int money = GameManager.instance.money;

        // The else-if chain raises maxCount by at most one step per cycle and never lowers it:
        // with money 6000 and maxCount 3, three cycles take it to 4, then 5, then 6.
        if(maxCount < 4 && money > 2000)
        {
            maxCount = 4;
        }
        else if(maxCount < 5 && money > 3500)
        {
            maxCount = 5;
        }
        else if(maxCount < 6 && money > 5000)
        {
            maxCount = 6;
        }
    }

    public void enemyKilled()
    {
        count -= 1;
        nextBigEnemy += 1;
        if(nextBigEnemy >= bigEnemyTrigger)
        {
            nextBigEnemy = 0;
            spawnBigEnemy();
        }
    }

}
