/*
 * Destroys its game object a set number of seconds after Start, using a delayed Invoke.
 */
using UnityEngine;

public class DeleteMe : MonoBehaviour
{
    [SerializeField] float timeToWait = 5f;
    private void Start()
    {
        Invoke("Remove", timeToWait);
    }

    private void Remove()
    {
        Destroy(gameObject);
    }
}
