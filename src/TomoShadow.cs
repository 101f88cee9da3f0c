/*
 * Detaches from its parent on wake and lies flat with a 90° X turn, then follows the parent's
 * position just above the ground, destroying itself once the parent is gone.
 */
using UnityEngine;

public class TomoShadow : MonoBehaviour
{
    private Transform target = null;

    private void Awake()
    {
        target = transform.parent;
        transform.parent = null;
        transform.rotation = Quaternion.identity;
        transform.Rotate(Vector3.right * 90f);
    }
    private void Update()
    {
        if (!target) { Destroy(gameObject); return; }

        Vector3 position = target.position;
        position.y = 0.01f;
        transform.position = position;
    }
}
