/*
 * Sub-state that waits two seconds of passed time, then makes its owner's WALK sub-state current
 * and enters it.
 */
using UnityEngine;

public class StandSubState : State
{
    float _timer;

    public StandSubState(IBehaviour behaviour, Transform t) : base(behaviour, t) { }

    public override void Enter()
    {
        _timer = 0;
    }

    protected override void Exit()
    {

    }

    protected override void NextState()
    {
        // The owner's current state is switched before Exit runs and the new state's Enter resets
        // its timer and goal.
        _behaviour.CurrentState = _behaviour.States[StateType.WALK];

        Exit();
        _behaviour.CurrentState.Enter();
    }

    public override void Update(float deltaTime)
    {
        _timer += deltaTime;

        if (_timer >= 2)
        {
            NextState();
        }
    }
}
