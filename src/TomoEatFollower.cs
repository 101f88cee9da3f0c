/*
 * Copies a target's position each frame, plus its rotation when alsoRotate is set.
 */
using UnityEngine;


public class TomoEatFollower : MonoBehaviour
{
    public Transform target;
    public bool alsoRotate;

    private void Update()
    {
        transform.position = target.position;

        if (!alsoRotate) { return; }

        transform.rotation = target.rotation;
    }
}
