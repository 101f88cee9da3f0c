/*
 * Walks the pet between random points on the floor. After a six-second spawn delay, each time the
 * wait timer runs out and no walk is under way, a coroutine moves the transform to a new random
 * point and draws a new wait. Stats from TomoStructure, applied when the stats-generated event
 * fires, set the wait range and the walk and animation speed. The death event stops the running
 * walk and any new ones.
 */
using System.Collections;
using UnityEngine;

public class MoveScript : MonoBehaviour
{
    [SerializeField] private EventManager _event;
    private TomoStats _stats;
	public float WalkSpeed = 1f;
	/// <summary>
	/// Targets are drawn from the square from -3.5 to 3.5 on both x and z.
	/// </summary>
	private Vector2 _min = new(-3.5f, -3.5f);
	private Vector2 _max = new(3.5f, 3.5f);
    private Animator _animator;
    private Vector3 _currentPoint, _lastPoint;
    private bool _isWalking;
	private float _spawnTimer = 6f;
    private bool _isActive;

    private float _waitTime;
    private float _speedModifier;
    private float _waitModifier;

    void Awake()
    {
        _animator = GetComponent<Animator>();
        _spawnTimer = 6f;
        OnSpawnEvent();
    }

    private void Start()
    {
        _currentPoint = Vector3.zero;
        _isActive = true;
    }

    private void AssignStats()
    {
        _stats = GetComponent<TomoStructure>().stats;

        // Attention 0 gives a wait modifier of 0.1 and 99 gives 3.6; speed 0 gives a speed
        // modifier of 0.5 and 99 gives 2.0, and the wait is drawn between the modifier and three
        // times it, e.g. 3.6 to 10.8 seconds.
        _waitModifier = 0.1f + _stats.attention / 99f * 3.5f;
        _speedModifier = 0.5f + _stats.speed / 99f * 1.5f;
        _waitTime = Random.Range(_waitModifier, _waitModifier * 3);

        _animator.SetFloat("SpeedMultiplier", _speedModifier);
    }

    // Subscribed in OnEnable and removed in OnDisable, so a re-enabled pet still hears its events.
    private void OnEnable()
    {
        _event.OnTomoSpawned += OnSpawnEvent;
        _event.OnTomoDeath += OnDeathEvent;
        _event.OnStatsGenerated += AssignStats;
    }

    private void OnDisable()
    {
        _event.OnTomoSpawned -= OnSpawnEvent;
        _event.OnTomoDeath -= OnDeathEvent;
        _event.OnStatsGenerated -= AssignStats;
    }

    private void OnSpawnEvent()
    {
    }

    private void OnDeathEvent()
    {
        _isActive = false;
    }

    IEnumerator MoveTowards(Vector3 target)
    {
        _isWalking = true;
        _animator.SetBool("Walking", true);
        // The walk starts from the previous target, not from the transform's position; Start sets
        // the first one to the origin.
        _lastPoint = _currentPoint;

        _currentPoint = target;
        transform.LookAt(_currentPoint);
        transform.Rotate(0, 90, 0);

        _waitTime = Random.Range(_waitModifier, _waitModifier * 3);
        float elapsedTime = 0;

        while (elapsedTime <= 1)
        {
            // After death the walk stops where the pet is, without clearing the walking flag or
            // animation.
            if (!_isActive)
                yield break;

            transform.position = Vector3.Lerp(_lastPoint, _currentPoint, elapsedTime);
            // Progress is scaled by distance so speed is steady: distance 2, WalkSpeed 1 and
            // modifier 1.5 add 0.75 per second, finishing in about 1.33 seconds.
            elapsedTime += WalkSpeed * _speedModifier * Time.deltaTime / Vector3.Distance(_lastPoint, _currentPoint);

            yield return new WaitForEndOfFrame();
        }

        _isWalking = false;
        _animator.SetBool("Walking", false);
        transform.LookAt(WalkpointManager.lookPoint);
        transform.Rotate(0, 90, 0);
    }

    void Update()
    {
        if (!_isActive)
            return;

        if (_spawnTimer > 0)
        {
            _spawnTimer -= Time.deltaTime;
            return;
        }

        // The wait only counts down while not walking; a new wait is drawn when each walk begins.
        if (_waitTime <= 0 && !_isWalking)
            StartCoroutine(MoveTowards(GetNewTarget()));
        else if (_waitTime > 0 && !_isWalking)
            _waitTime -= Time.deltaTime;
    }

    Vector3 GetNewTarget() => new(Random.Range(_min.x, _max.x), 0, Random.Range(_min.y, _max.y));
}
