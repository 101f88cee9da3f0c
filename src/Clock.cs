/*
 * Drives a clock face from the DayManager found at Start. The main hand turns once clockwise per
 * day, the small hand turns thirty times, and the label shows the day count.
 */
using UnityEngine;
using TMPro;

public class Clock : MonoBehaviour
{
    DayManager dayManager;
    [SerializeField]
    Transform indicator;
    [SerializeField]
    Transform indicatorSmall;
    [SerializeField]
    TextMeshProUGUI dayText;

    void Start()
    {
        dayManager = FindObjectOfType<DayManager>();
    }

    void Update()
    {
        float dayProgress = dayManager.TimePassed / dayManager.DayLength;
        indicator.rotation = Quaternion.Euler(0, 0, dayProgress * -360);
        // At half a day, the big hand sits at -180° and the small hand at -5400°, which is fifteen
        // full turns.
        indicatorSmall.rotation = Quaternion.Euler(0, 0, dayProgress * -360f * 30f);
        dayText.text = string.Format("DAY {0}", dayManager.DaysPassed);
    }
}
