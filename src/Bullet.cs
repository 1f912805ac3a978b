using UnityEngine;

/// <summary>
/// A shot that flies straight: the player's, tagged "PlayerBullet", along the ship's nose, an
/// enemy's toward where the player was when it was fired. It is gone after lifeTime seconds, or
/// when it hits what it was fired at.
/// </summary>
public class Bullet : MonoBehaviour
{
    [SerializeField] float speed = 12f;
    [SerializeField] float lifeTime = 3f;

    void Start()
    {
        Vector2 direction = transform.up;
        if (!CompareTag("PlayerBullet"))
        {
            direction = GameManager.instance.ship.transform.position - transform.position;
        }
        GetComponent<Rigidbody2D>().velocity = direction.normalized * speed;
        Destroy(gameObject, lifeTime);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (CompareTag("PlayerBullet") ? collision.CompareTag("Enemy") : collision.CompareTag("Player"))
        {
            Destroy(gameObject);
        }
    }
}
