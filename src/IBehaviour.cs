/*
 * Declares the state kinds and the state table a behaviour exposes.
 */
using System.Collections.Generic;

public enum StateType
{
    IDLE,
    STAND,
    WALK
}

public interface IBehaviour
{
    State CurrentState { get; set; }
    Dictionary<StateType, State> States { get; set; }
}
