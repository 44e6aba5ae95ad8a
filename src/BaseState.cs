/*
 * States a BaseStateMachine enters, runs each frame and exits; every hook is empty by default.
 */
using UnityEngine;

public class BaseState
{
    public string name;
    public BaseStateMachine stateMachine;

    public virtual void Enter() { }
    public virtual void UpdateLogic() { }
    public virtual void LateUpdateLogic() { }
    public virtual void Exit() { }
}
