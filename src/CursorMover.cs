/*
 * Replaces the system cursor with a UI image that follows the mouse, and hides the OS cursor while
 * enabled. Each LateUpdate clamps the mouse position to the screen size captured in Awake. It then
 * picks a state: the press frame triggers the click animation and sprite, later frames count as
 * held, and the release frame restores the hover sprite. Any other frame counts as hover.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorMover : MonoBehaviour
{
    [SerializeField]
    private Image cursor;
    [SerializeField]
    private Sprite hoverSprite;
    [SerializeField]
    private Sprite clickSprite;
    [SerializeField]
    private Transform offset;

    private Animator animator;

    /// <summary>
    /// Screen size in pixels, captured once in Awake and used as the upper clamp bound.
    /// </summary>
    Vector3 border = Vector3.zero;

    /// <summary>
    /// Editor callback that shows the hover sprite on the image whenever values change in the
    /// Inspector.
    /// </summary>
    private void OnValidate()
    {
        if (cursor && hoverSprite)
        {
            cursor.sprite = hoverSprite;
        }
    }

    private void Awake()
    {
        border = new Vector2(Screen.width, Screen.height);
        animator = GetComponentInChildren<Animator>();
    }

    private void OnEnable()
    {
        Cursor.visible = false;
    }

    private void OnDisable()
    {
        Cursor.visible = true;
    }

    private void LateUpdate()
    {
        // When an offset is assigned, the image moves by minus its local position. Without one,
        // the image sits at the clamped mouse point.
        cursor.transform.position = new Vector3(
            Mathf.Clamp(Input.mousePosition.x, 0f, border.x),
            Mathf.Clamp(Input.mousePosition.y, 0f, border.y),
            Input.mousePosition.z) + (offset ? -offset.localPosition : Vector3.zero);

        // GetKey is also true on the press frame, so GetKeyDown is checked inside it to separate
        // the first frame from later held frames.
        if (Input.GetKey(KeyCode.Mouse0))
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                Click();
                SetCursorSprite(clickSprite);
                return;
            }
            Hold();
            return;
        }
        else if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            // GetKeyUp is true only on the release frame, when GetKey has already turned false.
            Release();
            SetCursorSprite(hoverSprite);
            return;
        }
        Hover();
    }

    private void Click()
    {
        // The Animator is optional; without one, a click only swaps the sprite.
        if (animator)
        {
            animator.SetTrigger("Click");
        }
    }

    private void Hold()
    {

    }

    private void Release()
    {

    }

    private void Hover()
    {

    }

    private void SetCursorSprite(Sprite sprite)
    {
        cursor.sprite = sprite;
    }
}
