/*
 * Forwards the event manager's day, midday and night events to the day animator as triggers of the
 * same names, subscribing in Start and unsubscribing in OnDestroy.
 */
using UnityEngine;

public class VolumeControl : MonoBehaviour
{
    [SerializeField] private EventManager eventManager;
    [SerializeField] private Animator dayAnimator;

    private void Start()
    {
        eventManager.OnDayStart += OnDay;
        eventManager.OnMidDay += OnMidday;
        eventManager.OnNight += OnNight;
    }
    private void OnDestroy()
    {
        // Unsubscribing stops the manager from calling into a destroyed component.
        eventManager.OnDayStart -= OnDay;
        eventManager.OnMidDay -= OnMidday;
        eventManager.OnNight -= OnNight;
    }

    private void OnDay()
    {
        dayAnimator.SetTrigger("day");
    }

    private void OnMidday()
    {
        dayAnimator.SetTrigger("midday");
    }

    private void OnNight()
    {
        dayAnimator.SetTrigger("night");
    }
}
