/*
 * Publishes spawn, death, save and load events on the EventManager, with save and load always
 * passing the name "saved", and quits the application after freezing time.
 */
using Sonity;
using System.Collections;
using UnityEngine;

public class SystemFunctions : MonoBehaviour
{
    [Header("Events")]
    [SerializeField] private EventManager events;
    private AudioManager audioManager;

    [Header("System")]
    [SerializeField] private float exitTime = 0.1f;

    private void Start()
    {
        audioManager = AudioManager.Instance;
    }

    public void SpawnTomo()
    {
        events.PublishOnTomoSpawned();
    }

    public void KillTomo()
    {
        events.PublishOnTomoDeath();
    }

    public void SaveTomo()
    {
        events.PublishOnTomoSaved("saved");
    }

    public void LoadTomo()
    {
        events.PublishOnTomoLoaded("saved");
    }

    public void Exit()
    {
        StartCoroutine(ExitProcess());
    }

    IEnumerator ExitProcess()
    {
        // With timeScale at 0 scaled waits would stall, so the realtime wait lets the quit happen
        // after exitTime real seconds.
        Time.timeScale = 0;

        yield return new WaitForSecondsRealtime(exitTime);

        Application.Quit();
    }
}
