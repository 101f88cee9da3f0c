/*
 * State that also acts as a behaviour for its own sub-states: it owns STAND and WALK, starts in
 * STAND, and passes each Update to whichever is current, so the sub-states switch each other
 * through its CurrentState.
 */
using System.Collections.Generic;
using UnityEngine;

public class IdleState : State, IBehaviour
{
    public State CurrentState { get; set; }
    public Dictionary<StateType, State> States { get; set; }

    public IdleState(IBehaviour behaviour, Transform t) : base(behaviour, t) 
    {
        States = new Dictionary<StateType, State> 
        { 
            { StateType.STAND, new StandSubState(this, t) },
            { StateType.WALK, new WalkSubState(this, t) }
        };

        CurrentState = States[StateType.STAND];
    }

    public override void Update(float deltaTime)
    {
        CurrentState.Update(deltaTime);
    }
}
