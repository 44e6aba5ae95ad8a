using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The machine's first state: it builds the map from the chosen data (Game.currentGameParameters) and
/// puts the data's nations in play, or builds an empty map without data; on the next frame it moves on
/// to setup (PlayEmptyMap, EditScenario) or straight into play (PlaySave, PlayScenario).
/// </summary>
public class State_CreateMap : BaseState {
    public override void Enter()
    {
        if (Game.currentGameParameters != null) {
            Map.Instance.CreateMapFromGameData ();
            GameLoader.LoadGame (Settings.dataToLoadInGame.gameData);
        } else
            Map.Instance.CreateEmptyMap ();
    }

    public override void Exit() {
        
    }

    public override void LateUpdateLogic()
    {
        
    }

    public override void UpdateLogic()
    {
        if (Settings.initState == Settings.InitState.PlaySave || Settings.initState == Settings.InitState.PlayScenario)
            Session.Instance.setupState.StartPlay ();
        else
            Session.Instance.ChangeState (Session.Instance.setupState);
    }
}
