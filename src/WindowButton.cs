/*
 * Shows, hides or toggles a dropdown menu after an optional delay, and mirrors the menu's state in
 * an icon whenever this button is enabled or disabled. The menu starts closed unless closesSelf is
 * set.
 */
using System.Collections;
using UnityEngine;
using Sonity;

public class WindowButton : MonoBehaviour
{
    [SerializeField] private float closeTime = 0.1f;
    [SerializeField] private bool toggleMenuOnActivation = true;
    [SerializeField] private bool closesSelf;

    public SoundEvent onClick;

    [SerializeField] private GameObject dropdownMenu = null;
    [SerializeField] private GameObject visibilityIcon;

    private void Awake()
    {
        if (closesSelf) { return; }

        SetMenuState(false);
    }
    private void OnEnable()
    {
        SetVisibility();
    }
    private void OnDisable()
    {
        SetVisibility();

        // When toggleMenuOnActivation is set, disabling the button also closes its menu.
        if (toggleMenuOnActivation) { SetMenuState(false); }
    }

    // Callable
    public void ShowMenu() { StartCoroutine(ToggleProcess(true)); }
    public void HideMenu() { StartCoroutine(ToggleProcess(false)); }
    /// <summary>
    /// The target state is read at click time, so a second click during the delay asks for the same
    /// state as the first.
    /// </summary>
    public void ToggleMenu() { StartCoroutine(ToggleProcess(!dropdownMenu.activeInHierarchy)); }

    // Dropdown
    private void SetMenuState(bool active)
    {
        if (dropdownMenu) { dropdownMenu.SetActive(active); }
    }
    private IEnumerator ToggleProcess(bool active)
    {
        // With closeTime 0.1, the change lands a tenth of a second after the call; zero or less
        // applies it at once.
        if (closeTime > 0f) { yield return new WaitForSeconds(closeTime); }

        SetMenuState(active);
    }
    private void SetVisibility()
    {
        if (!visibilityIcon) return;

        // With no menu assigned, the icon is hidden.
        if (dropdownMenu) { visibilityIcon.SetActive(dropdownMenu.activeInHierarchy); }
        else { visibilityIcon.SetActive(false); }
    }

    public void OnClickSound()
    {
        onClick?.Play2D();
    }
}
