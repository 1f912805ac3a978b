/*
 * Moves a background sprite at a fraction of the player's position to give a parallax effect. Once
 * the player is a full texture width or height away from it, the sprite snaps by whole texture
 * lengths, so the background appears to repeat.
 */
using UnityEngine;

public class Stars : MonoBehaviour
{
    private Transform player;

    private Vector3 tempPos;

    public float scale;
    public float parallexEffect;
    private float textureUnitSizeX;
    private float textureUnitSizeY;

    private string PLAYER_TAG = "Player";

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag(PLAYER_TAG).transform;

        Sprite backgroundSprite = GetComponent<SpriteRenderer>().sprite;
        Texture2D texture = backgroundSprite.texture;
        
        // This gives the size in world units; for example, a 512-pixel width at 100 pixels per
        // unit and scale 2 gives 10.24.
        textureUnitSizeX = (texture.width / backgroundSprite.pixelsPerUnit) * scale;
        textureUnitSizeY = (texture.height / backgroundSprite.pixelsPerUnit) * scale;
    }

    void LateUpdate()
    {
        tempPos = transform.position;
        tempPos.x = player.position.x * parallexEffect;
        tempPos.y = player.position.y * parallexEffect;
        transform.position = tempPos;

        if (Mathf.Abs(player.position.x - transform.position.x) >= textureUnitSizeX)
        {
            // For example, player x 25, background 12.5 and size 10 give a difference of 12.5, an
            // offset of 2.5 and a new x of 22.5. Because % keeps the sign of the difference,
            // negative gaps snap the same way.
            float offsetX = (player.position.x - transform.position.x) % textureUnitSizeX;

            // z stays, so the background keeps its sorting depth.
            transform.position = new Vector3(player.position.x - offsetX, transform.position.y, transform.position.z);
        }

        if (Mathf.Abs(player.position.y - transform.position.y) >= textureUnitSizeY)
        {
            float offsetY = (player.position.y - transform.position.y) % textureUnitSizeY;

            transform.position = new Vector3(transform.position.x, player.position.y - offsetY, transform.position.z);
        }
    }
}
