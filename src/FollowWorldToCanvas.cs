using UnityEngine;

public class FollowWorldToCanvas : MonoBehaviour
{
    Transform tomo;
    Camera cam;

    /// <summary>
    /// Follows the root of its own hierarchy, not a tagged player.
    /// </summary>
    void Start()
    {
        tomo = transform.root;
        cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        // update position based on coming position
        Vector3 pos = cam.WorldToScreenPoint(tomo.position);
        // Screen pixels are written directly as the position.
        transform.position = pos;
    }
}
