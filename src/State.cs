/*
 * Base for states: keeps the owning behaviour, whose CurrentState and States a state swaps to move
 * on, and the transform it acts on; every hook is empty unless overridden.
 */
using UnityEngine;

public abstract class State
{
    protected IBehaviour _behaviour;
    protected Transform _transform;

    public State (IBehaviour behaviour, Transform t) 
    {
        _behaviour = behaviour;
        _transform = t;
    }

    public virtual void Enter() { }
    protected virtual void Exit() { }
    protected virtual void NextState() { }
    public virtual void Update(float deltaTime) { }
}
