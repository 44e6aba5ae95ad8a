using UnityEngine;

public class BaseStateMachine : MonoBehaviour
{
    public BaseState currentState;

    public void Start() {
        ChangeState (GetInitialState ());
    }

    public void Update() {
        #if UNITY_EDITOR
        if (Session.Instance.gamePaused) {
            if (Input.GetMouseButtonDown (0)) {
                Session.Instance.gamePaused = false;
                Time.timeScale = 1;
            }

            return;
        }
        #endif

        currentState.UpdateLogic ();
    }

    public void LateUpdate() {
        currentState.LateUpdateLogic ();
    }

    public void ChangeState(BaseState newState)
    {
        if (currentState != null)
            currentState.Exit ();

        currentState = newState;

        currentState.Enter ();
    }

    public virtual BaseState GetInitialState()
    {
        return null;
    }
}
