/*
 * Root state machine on the pet: at Awake it builds a single IDLE state, and each frame it passes
 * Time.deltaTime to the current state, which in turn drives its own sub-states.
 */
using System.Collections.Generic;
using UnityEngine;

public class TomoBehaviour : MonoBehaviour, IBehaviour
{
    public State CurrentState { get; set; }
    public Dictionary<StateType, State> States { get; set; }

    private void Awake()
    {
        States = new Dictionary<StateType, State> 
        {
            { StateType.IDLE, new IdleState(this, transform) }
        };

        CurrentState = States[StateType.IDLE];
    }

    private void Update()
    {
        CurrentState.Update(Time.deltaTime);
    }
}
