/*
 * Drives the night-circle animator from day and life events, and keeps the circle on screen above
 * the Player-tagged object. Night and morning triggers fire only while the Tomo is alive. A death
 * sets the dead flag, and a respawn clears it and replays the night trigger when the DayManager's
 * NightPassed is true.
 */
using UnityEngine;

public class NightCircle : MonoBehaviour
{
    Transform tomoOrigin;
    [SerializeField]
    Transform circleImage;
    [SerializeField]
    Camera cam;
    [SerializeField]
    Vector3 scale;
    [SerializeField]
    EventManager eventMan;

    [SerializeField]
    Animator animator;

    [SerializeField] DayManager dMan;
    [SerializeField] float yOffset;

    private void Start()
    {
        eventMan.OnNight += OnNight;
        eventMan.OnDayStart += OnMorning;
        eventMan.OnTomoDeath += OnDeath;
        eventMan.OnTomoSpawned += OnTomoSpawn;
    }

    private void OnDestroy()
    {
        eventMan.OnNight -= OnNight;
        eventMan.OnDayStart -= OnMorning;
        eventMan.OnTomoDeath -= OnDeath;
        eventMan.OnTomoSpawned -= OnTomoSpawn;
    }

    void OnTomoSpawn()
    {
        animator.SetBool("dead", false);
        if(dMan.NightPassed)
        {
            animator.SetTrigger("night");
        }
    }

    void OnDeath()
    {
        animator.SetBool("dead", true);
    }

    void OnNight()
    {
        if (!eventMan.TomoAlive)
        {
            return;
        }

        animator.SetTrigger("night");
    }

    void OnMorning()
    {
        if(!eventMan.TomoAlive)
        {
            return;
        }

        animator.SetTrigger("morning");
    }

    void Update()
    {
        // The lookup repeats every frame, so a respawned player is picked up. With none present,
        // the circle keeps its last position.
        tomoOrigin = GameObject.FindWithTag("Player")?.transform;

        if (tomoOrigin == null)
        {
            return;
        }

        Vector3 pos = cam.WorldToScreenPoint(tomoOrigin.transform.position);
        // yOffset is added in the same screen-space units that WorldToScreenPoint returns.
        circleImage.position = pos + (Vector3.up * yOffset);
    }
}
