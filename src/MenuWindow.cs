/*
 * Lets the user drag a window by its bar. Each frame it reads the mouse, starts following on a
 * left press over the bar and stops on release, then moves the window by the mouse delta and
 * clamps it on screen. A window reached in the first second of play hides unless it is set to
 * start open.
 */
using UnityEngine;

public class MenuWindow : MonoBehaviour
{
    [SerializeField] private RectTransform bar = null;
    [SerializeField] private bool startOpen = false; 

    private bool selected = true;

    private Vector3 lastMousePosition = Vector2.zero;
    private Vector3 mousePosition = Vector2.zero;

    private Vector2 border = Vector2.one * 700f;
    private Vector2 bounds = Vector2.one * 10f;

    private bool following;

    private void Start()
    {
        border = new Vector2(Screen.width, Screen.height);
        // Half the bar size serves as the clamp margin, keeping the window's pivot that far from
        // each screen edge.
        bounds = new Vector2(bar.rect.width, bar.rect.height) / 2f;

        // Start runs once, so a window first enabled after the first second stays open.
        if (Time.time <= 1f && !startOpen)
        {
            gameObject.SetActive(false);
        }
    }
    private void OnDisable()
    {
        following = false;
    }
    private void Update()
    {
        mousePosition = Input.mousePosition;

        DetectMouse();

        MoveWindow();
    }
    private void DetectMouse()
    {
        Vector3 distance = mousePosition - bar.position;
        // The bar is hit-tested as a rect centred on its position, so a 200 px wide bar counts x
        // offsets within ±100 px.
        bool hovering = Mathf.Abs(distance.x) < bar.rect.width / 2f && Mathf.Abs(distance.y) < bar.rect.height / 2f;

        if (Input.GetKeyDown(KeyCode.Mouse0) && hovering) { following = true; }

        if (Input.GetKeyUp(KeyCode.Mouse0)) { following = false; }
    }
    private void MoveWindow()
    {
        if (!bar) { return; }

        // When not dragging, the delta below is zero and the window holds still.
        if (!following) { lastMousePosition = mousePosition; }

        transform.position += mousePosition - lastMousePosition;

        transform.position = new Vector2(Mathf.Clamp(transform.position.x, bounds.x, border.x - bounds.x), Mathf.Clamp(transform.position.y, bounds.y, border.y - bounds.y));

        lastMousePosition = mousePosition;
    }
}
