using UnityEngine;


/// <summary>
/// A pointer that sits on the player's x and y and turns to face the destination every frame.
/// </summary>
public class Radar : MonoBehaviour
{
    Transform player; // Player reference
    Vector3 tempPos; // The position of planet object which has to be in the center of the radar
    public GameObject destination; // Object the radar is pointing to
    string PLAYER_TAG = "Player";

    void Start()
    {
        // An object tagged "Player" must exist when Start runs.
        player = GameObject.FindWithTag(PLAYER_TAG).transform;
    }

    void Update()
    {   
        // Player position follows radar pivot
        tempPos = transform.position;
        // Only x and y follow the player. The radar keeps its own z, so its depth in the scene
        // does not change.
        tempPos.x = player.position.x;
        tempPos.y = player.position.y;
        transform.position = tempPos;
        
        Rotate();
    }

    void Rotate()
    {
        // Calculating the angle for the radar pivot to point in destination object
        Vector2 difference = destination.transform.position - transform.position;
        
        difference.Normalize();
        
        // Atan2 gives the angle from the +x axis. A destination straight to the right gives 0 and
        // one straight above gives 90.
        float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        
        // Subtracting 90 aims the object's local up axis at the destination. For a destination to
        // the right, the object turns to -90.
        transform.rotation = Quaternion.Euler(Vector3.forward * (rotationZ - 90));
    }
}
