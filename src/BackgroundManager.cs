/*
 * Applies a two-color background palette to a mesh material and saves the choice. Awake loads the
 * saved settings into the shared EventManager and applies that index. While enabled, the component
 * listens for scroll events, and each scroll moves the index by one with wraparound. Every change
 * writes both colors, stores the index back on the EventManager and serializes the settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    [SerializeField]
    private EventManager events;
    [SerializeField, NonReorderable]
    private List<BackgroundColors> colors;
    [SerializeField]
    private MeshRenderer renderer;
    private int currentColorIndex;
    private void Awake()
    {
        FileSerializer.ReadSettings(events);
        currentColorIndex = events.currentBackground;
       SetBackground();
    }

    private void OnEnable()
    {
        events.OnBackgroundColorScrolled += ScrollBackground;
        SetBackground();
    }

    private void OnDisable()
    {
        events.OnBackgroundColorScrolled -= ScrollBackground;
    }

    private void ScrollBackground(bool value)
    {
        // The index wraps in both directions. With 4 palettes, forward from 3 gives 4, which
        // resets to 0. Backward from 0 gives -1, which becomes 3.
        currentColorIndex += value ? 1 : -1;
        if (currentColorIndex >= colors.Count)
        {
            currentColorIndex = 0;
        }
        if (currentColorIndex < 0)
        {
            currentColorIndex = colors.Count - 1;
        }
        SetBackground();
    }

    private void SetBackground()
    {
        renderer.material.SetColor("_color1", colors[currentColorIndex].colorOne);
        renderer.material.SetColor("_color2", colors[currentColorIndex].colorTwo);
        // The index is written back before serializing, so the menu label and the saved file both
        // see the new palette.
        events.currentBackground = currentColorIndex;
        FileSerializer.SerializeSettings(events);
    }
}
