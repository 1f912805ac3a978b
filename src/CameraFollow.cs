/*
 * Keeps this object on the tagged player's x and y each frame, leaving its own z unchanged.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private Transform player;

    private Vector3 tempPos;

    private string PLAYER_TAG = "Player";

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag(PLAYER_TAG).transform;
    }

    /// <summary>
    /// Running after all Update calls, it uses the player's final position for the frame.
    /// </summary>
    void LateUpdate()
    {
        tempPos = transform.position;
        tempPos.x = player.position.x;
        tempPos.y = player.position.y;
        transform.position = tempPos;
    }
}
