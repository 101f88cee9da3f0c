/*
 * Runs a click-to-spin toy on the Frog-tagged object. Each accepted Spin call pushes the speed
 * negative, while friction pushes it back up every frame. The resulting speed ratio drives a
 * slider, a fill image, a preview shake, the camera's field of view and distance, and the click
 * sound's intensity. Start finds the frog by tag and takes the camera and Animator from its root,
 * so a frog must exist by then.
 */
using UnityEngine;
using TMPro;
using Sonity;

public class FrogSpinner : MonoBehaviour
{
    /// <summary>
    /// Rest position of the preview, captured in Awake. Each shake offsets from this point, not
    /// from the last shaken spot.
    /// </summary>
    Vector2 frogOriginalPosition = Vector2.zero;
    [SerializeField]
    private TextMeshProUGUI textManySpins;

    GameObject frogInScene;
    float timeSinceLastSpun;
    float currentSpeed;
    float frogSpeedRatio;
    /// <summary>
    /// Minimum seconds between accepted spins; calls that come faster are ignored.
    /// </summary>
    float timeUntilCanSpinAgain = 0.125f;

    /// <summary>
    /// Shared sound parameter. Update sets its intensity to the speed ratio, and Spin passes it to
    /// the click sound.
    /// </summary>
    SoundParameterIntensity PitchParam = new SoundParameterIntensity(0f);

    [SerializeField]
    float spinForce = 100f;
    [SerializeField]
    float friction = .1f;
    [SerializeField]
    float maxSpeed = 10f;
    [SerializeField]
    float minSpeed = 1f;

    [SerializeField]
    UnityEngine.UI.Slider slider;
    [SerializeField]
    UnityEngine.UI.Image sliderImage;
    [SerializeField]
    GameObject frogPreview;
    [SerializeField]
    float timeUntilNextShake;
    float timeShake;
    Camera camera;

    [SerializeField]
    AnimationCurve frogShakeCurve;
    [SerializeField]
    AnimationCurve frictionCurve;
    [SerializeField]
    AnimationCurve cameraFovCurve;
    [SerializeField]
    AnimationCurve cameraPosCurve;



    Animator anim;

    public SoundEvent spinClickAudio;

    private void Awake()
    {
        frogOriginalPosition = frogPreview.transform.localPosition;
    }

    void Start()
    {
        frogInScene = GameObject.FindWithTag("Frog");
        camera = frogInScene.transform.root.GetComponentInChildren<Camera>();
        anim = frogInScene.transform.root.GetComponent<Animator>();
    }

    void Update()
    {
        timeSinceLastSpun += Time.deltaTime;

        Vector3 rotation = frogInScene.transform.rotation.eulerAngles;
        // Speed is in degrees per second around Y. Negative values, which spins produce, turn the
        // frog the opposite way to positive ones.
        float moveY = rotation.y + (currentSpeed * Time.deltaTime);
        frogInScene.transform.rotation = Quaternion.Euler(0f, moveY, 0f);

        // The friction curve is evaluated at last frame's ratio, because the ratio is only
        // recomputed further down.
        AddSpeed(1, friction * frictionCurve.Evaluate(frogSpeedRatio));

        if (currentSpeed < -maxSpeed)
        {
           currentSpeed = -maxSpeed;
        }

        // Speed stays within [-maxSpeed, minSpeed]. With the defaults of 10 and 1, friction can
        // carry it up to +1 but no further.
        if (currentSpeed > minSpeed)
        {
            currentSpeed = minSpeed;
        }

        // For example, speed -5 with maxSpeed 10 gives 0.5, and +1 gives -0.1. With the defaults,
        // the ratio therefore runs from -0.1 to 1.
        frogSpeedRatio = -currentSpeed / maxSpeed;
        slider.value = frogSpeedRatio;
        sliderImage.fillAmount = frogSpeedRatio;
        timeShake += Time.deltaTime;


        if (timeShake > timeUntilNextShake)
        {
            // Jitter of up to ±10 on each axis is scaled by the shake curve at the current ratio.
            // Assigning a Vector2 sets the z position to zero.
            frogPreview.transform.localPosition = frogOriginalPosition +
                                (new Vector2(Random.Range(-10f, 10f), Random.Range(-10f, 10f)) * frogShakeCurve.Evaluate(frogSpeedRatio));
            timeShake = 0f;
        }

        camera.fieldOfView = cameraFovCurve.Evaluate(frogSpeedRatio);
        camera.transform.localPosition = new Vector3(0f, 0f, cameraPosCurve.Evaluate(frogSpeedRatio));

        PitchParam.Intensity = frogSpeedRatio;
    }

    void AddSpeed(int dir, float amount)
    {
        // The amount is scaled by the current frame's deltaTime. With the default force of 100, a
        // spin in a 0.02 s frame lowers speed by 2.
        currentSpeed += amount * dir * Time.deltaTime;
    }

    public void Spin()
    {
        if (timeSinceLastSpun < timeUntilCanSpinAgain)
        {
            return;
        }
        timeSinceLastSpun = 0f;

        AddSpeed(-1, spinForce);
        anim.SetTrigger("spin");
        spinClickAudio.Play2D(PitchParam);
    }
}
