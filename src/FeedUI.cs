/*
 * Turns Feed and Quench calls into the fed and watered events on the shared EventManager.
 */
using UnityEngine;

public class FeedUI : MonoBehaviour
{
    [SerializeField] private EventManager _events;

    public void Feed()
    {
        _events.PublishOnTomoFed();
    }

    public void Quench()
    {
        _events.PublishOnTomoWatered();
    }
}
