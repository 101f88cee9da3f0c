/*
 * Tracks hunger and thirst meters that drain over time. A meter that falls to half raises a hungry
 * or thirsty event with a sound, and death is reported when either meter empties. Feeding or
 * watering refills a meter only while that need is flagged; otherwise a refuse sound plays.
 * Handlers attach in Start and detach on death or destruction.
 */
using UnityEngine;
using Sonity;

public class TomoStatus : MonoBehaviour
{
    /// <summary>
    /// At the default rate of 1 per second, hunger flags at 150 s and empties at 300 s, while
    /// thirst flags at 120 s and empties at 240 s.
    /// </summary>
    [SerializeField] private float _hungerMax = 300f;
    [SerializeField] private float _thirstMax = 240f;
    private float _hungerRate = 1f;
    private float _thirstRate = 1f;

    [SerializeField] private GameObject drankAnim, eatAnim, eatScrunglies;
    [SerializeField] private Transform animPos;

    public SoundEvent thirstNotification;
    public SoundEvent hungerNotification;
    public SoundEvent feedAudio;
    public SoundEvent quenchAudio;
    public SoundEvent refuseAudio;

    private float _hunger, _thirst;
    private bool _hungry, _thirsty;

    [Header("Events")]
    [SerializeField] private EventManager _events = null;

    private void Start()
    {
        _hunger = _hungerMax;
        _thirst = _thirstMax;

        _events.OnTomoFed += Feed;
        _events.OnTomoWatered += Quench;

        // After death the Tomo stops reacting to feed and water events.
        _events.OnTomoDeath += DeSubscribe;
    }
    private void DeSubscribe()
    {
        _events.OnTomoFed -= Feed;
        _events.OnTomoWatered -= Quench;

        _events.OnTomoDeath -= DeSubscribe;
    }
    private void OnDestroy()
    {
        DeSubscribe();
    }
    public void Feed()
    {
        // Only a hungry Tomo eats: the meter jumps back to full, and follower components keep both
        // eat effects on animPos.
        if (_hungry)
        {
            _hunger = _hungerMax;

            _events.PublishOnNoLongerHungry();

            // Cool animations now
            Instantiate(eatAnim, animPos.transform.position, Quaternion.identity).GetComponent<TomoEatFollower>().target = animPos;
            GameObject scrun = Instantiate(eatScrunglies, animPos.transform.position, animPos.transform.rotation);
            scrun.GetComponent<TomoEatFollower>().target = animPos;
            scrun.GetComponent<TomoEatFollower>().alsoRotate = true;
            _hungry = false;
            feedAudio.Play2D();
        }
        else
        {
            Refuse(); 
        }
    }
    public void Quench()
    {
        if (_thirsty)
        {
            _thirst = _thirstMax;

            GameObject drankEffect = Instantiate(drankAnim, animPos.transform.position, Quaternion.identity);
            // The drink effect is parented to animPos instead of using a follower.
            drankEffect.transform.SetParent(animPos.transform);

            _events.PublishOnNoLongerThirsty();

            _thirsty = false;
            quenchAudio.Play2D();
        }
        else
        {
            Refuse();
        }
    }
    public void Refuse()
    {
        refuseAudio.Play2D();
    }

    private void LateUpdate()
    {
        _hunger -= _hungerRate * Time.deltaTime;
        _thirst -= _thirstRate * Time.deltaTime;

        // The flag makes each warning fire once per drop below half, until feeding or watering
        // clears it.
        if (_hunger <= _hungerMax / 2f && !_hungry)
        {
            _events.PublishOnHungry();
            _hungry = true;
            hungerNotification.Play2D();
        }
        if (_thirst <= _thirstMax / 2f && !_thirsty)
        {
            _events.PublishOnThirsty();
            _thirsty = true;
            thirstNotification.Play2D();
        }

        if (_hunger <= 0 || _thirst <= 0)
        {
            _events.PublishOnTomoDeath();
        }
    }
}
