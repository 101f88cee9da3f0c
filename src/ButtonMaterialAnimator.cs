/*
 * Eases an Image's _OutlineThickness shader value toward a target that AddOutline and
 * RemoveOutline set, working on a material copy owned by this button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMaterialAnimator : MonoBehaviour
{
    [SerializeField] private float outlineThickness = 0.045f;

    private float desiredThickness;
    private float currentThickness;

    private Image buttonImage;

    private void Awake()
    {
        buttonImage = GetComponent<Image>();

        if (!buttonImage) { return; }
        // Copying here keeps outline changes off any other image that shares the material.
        buttonImage.material = new Material(buttonImage.material);
    }
    private void OnDestroy()
    {
        // The copy made in Awake belongs to this button alone.
        if (buttonImage) { Destroy(buttonImage.material); }
    }
    private void Update()
    {
        if (!buttonImage) { return; }

        // At 60 fps the factor is about 0.25, so each frame closes roughly a quarter of the
        // remaining gap.
        currentThickness = Mathf.Lerp(currentThickness, desiredThickness, Time.deltaTime * 15f);

        // Lerp only approaches zero, so the value snaps to it once the outline is being removed
        // and is nearly gone.
        if (currentThickness + desiredThickness <= 0.0025f) { currentThickness = 0f; }

        buttonImage.material.SetFloat("_OutlineThickness", currentThickness);
    }

    public void AddOutline()
    {
        desiredThickness = outlineThickness;
    }
    public void RemoveOutline()
    {
        desiredThickness = 0f;
    }
}
