using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Empty placeholder state. It is the machine's first state and does nothing until another state is
/// entered.
/// </summary>
public class State_CreateMap : BaseState {
    public override void Enter()
    {
        
    }

    public override void Exit() {
        
    }

    public override void LateUpdateLogic()
    {
        
    }

    public override void UpdateLogic()
    {
        
    }
}
