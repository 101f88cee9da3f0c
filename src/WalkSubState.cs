/*
 * Sub-state that walks to a random point in the -3.5 to 3.5 square: Enter picks the goal, faces it
 * and starts the walking animation, and Update lerps from the previous goal toward it, handing
 * back to STAND when the lerp reaches the end.
 */
using UnityEngine;

public class WalkSubState : State
{
    Animator _animator;
    float _timer;
    Vector3 _currentPoint, _lastPoint;
    Vector3 _goal;
    Vector2 _min = new(-3.5f, -3.5f);
    Vector2 _max = new(3.5f, 3.5f);
    float _walkSpeed = 1f;

    public WalkSubState(IBehaviour behaviour, Transform t) : base(behaviour, t) 
    {
        _animator = _transform.GetComponent<Animator>();
    }

    public override void Enter()
    {
        _timer = 0;
        _goal = new Vector3(Random.Range(_min.x, _max.x), 0, Random.Range(_min.y, _max.y));
        // The start is the previous goal, so the first walk begins at the origin wherever the
        // transform is.
        _lastPoint = _currentPoint;
        _currentPoint = _goal;
        _transform.LookAt(_currentPoint);
        _transform.Rotate(0, 90, 0);
        _animator.SetBool("Walking", true);
    }

    protected override void Exit()
    {
        _animator.SetBool("Walking", false);
    }

    protected override void NextState()
    {
        _behaviour.CurrentState = _behaviour.States[StateType.STAND];

        Exit();
        _behaviour.CurrentState.Enter();
    }

    public override void Update(float deltaTime)
    {
        _transform.position = Vector3.Lerp(_lastPoint, _currentPoint, _timer);
        // This uses Time.deltaTime, not the deltaTime argument; at speed 1 a 3.5 unit walk takes
        // about 3.5 seconds.
        _timer += _walkSpeed * Time.deltaTime / Vector3.Distance(_lastPoint, _currentPoint);

        if (_timer >= 1)
        {
            NextState();
        }
    }
}
