/*
 * Runs the in-game day clock: each frame adds scaled time to a timer, fires morning, midday and
 * night events once each at fixed thresholds, and starts a new day when the timer reaches the day
 * length. The day count is restored from days.td at Start and written back through FileSerializer
 * whenever it changes. The three passed flags stop each event from repeating within a day and are
 * cleared when a new day starts. The pet's death event resets the count to zero.
 */
using System.IO;
using Sonity;
using UnityEngine;

public class DayManager : MonoBehaviour
{
    [SerializeField] private EventManager _event;
    [SerializeField] private GameObject _nightCircle;
    private uint _daysPassed;
    private float _dayLength;
    private float _daySpeedMultiplier = 1;
    private float _timer;
    private bool _morningPassed;
    private bool _midDayPassed;
    private bool _nightPassed;
    [Header("Audio")]
    public SoundEvent morningAudio;
    public SoundEvent middayAudio;
    public SoundEvent nightAudio;
    public SoundEvent newDayAudio;
    public bool MorningPassed => _morningPassed;
    public bool MiddayPassed => _midDayPassed;
    public bool NightPassed => _nightPassed;
    public uint DaysPassed => _daysPassed;
    public float TimePassed => _timer;
    public float DayLength => _dayLength;

    private void Start()
    {
        // 600 seconds at multiplier 1; the 60, 240 and 420 second thresholds in Update all fall
        // inside it.
        _dayLength = 600;
        _timer = 0;

        // The existence check keeps ReadDays from being reached on a first run, when no days file
        // has been written yet.
        if (File.Exists(FileSerializer.GetDatPath + "/days.td"))
            _daysPassed = FileSerializer.ReadDays();
        else
            _daysPassed = 0;

        _morningPassed = false;
        _midDayPassed = false;
        _nightPassed = false;
        _event.OnTomoDeath += DayReset;
    }

    private void OnDestroy()
    {
        _event.OnTomoDeath -= DayReset;
    }

    void DayReset()
    {
        _daysPassed = 0;
        FileSerializer.SerializeDays(_daysPassed);
    }

    void DayIncrement()
    {
        // The count only advances while the pet is alive, but the flags are cleared and OnDayStart
        // is published either way.
        if (_event.TomoAlive)
        {
            _daysPassed++;
            FileSerializer.SerializeDays(_daysPassed);
        }

        _morningPassed = false;
        _midDayPassed = false;
        _nightPassed = false;
        _event.PublishOnDayStart();
    }

    private void Update()
    {
        _timer += Time.deltaTime * _daySpeedMultiplier;

        // The checks are separate ifs, so a frame with a large deltaTime can fire several of them
        // in order.
        if (_timer >= 60f && !_morningPassed)
        {
            _morningPassed = true;
            _event.PublishOnMorning();
            morningAudio?.Play2D();
        }

        if (_timer >= 240f && !_midDayPassed)
        {
            _midDayPassed = true;
            _event.PublishOnMidDay();
            middayAudio?.Play2D();
        }

        if (_timer >= 420f && !_nightPassed)
        {
            _nightPassed = true;
            _event.PublishOnNight();
            nightAudio?.Play2D();
        }

        if (_timer >= _dayLength)
        {
            // The timer goes back to 0 rather than being reduced by the day length, so any time
            // past 600 is dropped.
            _timer = 0;
            DayIncrement();
            newDayAudio?.Play2D();
        }
    }
}
