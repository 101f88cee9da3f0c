/*
 * Destroys its game object once the frame time summed in Update passes the set duration.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    private float currentTime;

    [SerializeField]
    private float timeUntilDestroy = 1f;

    void Update()
    {
        currentTime += Time.deltaTime;
        if (currentTime > timeUntilDestroy)
        {
            Destroy(gameObject);
        }
    }
}
