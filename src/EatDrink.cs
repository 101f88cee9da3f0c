/*
 * Shows hunger and thirst bubbles in response to EventManager events, and keeps their holder over
 * the Player-tagged object on screen. Start subscribes to the events and hides both bubbles, and
 * OnDestroy unsubscribes. A Tomo death clears both bubbles. Each Update looks up the Player tag
 * and, when an object is found, moves the holder to that object's screen position.
 */
using UnityEngine;
using TMPro;

public class EatDrink : MonoBehaviour
{
    Transform tomo;
    Camera cam;
    [SerializeField]
    GameObject holdy;
    [SerializeField]
    EventManager events;

    [SerializeField] GameObject hungerBubble;
    [SerializeField] GameObject thirstBubble;

    void Start()
    {
        // This is only the starting value; Update replaces it with the Player-tagged object
        // whenever one exists.
        tomo = transform.root;
        cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

        events.OnHungry += Hungry;
        events.OnThirsty += Thirsty;

        events.OnNoLongerHungry += NoLongerHungry;
        events.OnNoLongerThirsty += NoLongerThirsty;

        events.OnTomoDeath += OnTomoDeath;

        hungerBubble.SetActive(false);
        thirstBubble.SetActive(false);
    }

    void Hungry() {
        hungerBubble.SetActive(true);
    }

    void NoLongerHungry() {
         hungerBubble.SetActive(false);
    }

    void Thirsty() {
        thirstBubble.SetActive(true);
    }

    void NoLongerThirsty() {
         thirstBubble.SetActive(false);
    }

    void OnDestroy() {
        events.OnHungry -= Hungry;
        events.OnThirsty -= Thirsty;

        events.OnNoLongerHungry -= NoLongerHungry;
        events.OnNoLongerThirsty -= NoLongerThirsty;

        events.OnTomoDeath -= OnTomoDeath;
    }

    private void OnTomoDeath() {
        NoLongerHungry();
        NoLongerThirsty();
    }

    void Update()
    {
        GameObject TomoRef = GameObject.FindGameObjectWithTag("Player");

        // With no player present, the holder stays at its last position.
        if (TomoRef == null)
        {
            return;
        }
        tomo = TomoRef.transform;

        // update position based on coming position
        Vector3 pos = cam.WorldToScreenPoint(tomo.position);
        holdy.transform.position = pos;
    }
}
