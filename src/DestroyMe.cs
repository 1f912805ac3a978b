using UnityEngine;

/// <summary>
/// On an enemy's trail: once the trail is detached, trigger removes it when it has faded.
/// </summary>
public class DestroyMe : MonoBehaviour
{
    [SerializeField] float delay = 2f;

    public void trigger()
    {
        Destroy(gameObject, delay);
    }
}
