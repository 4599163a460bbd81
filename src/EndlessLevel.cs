/// <summary>
/// Runs the endless mode on top of GameLevel. A one-shot start callback can replace the default
/// main window. On a loss, it submits the run's totals and shows the lose window.
/// </summary>
public class EndlessLevel : GameLevel {
    public delegate void StartEventHandler();
    public static StartEventHandler StartHandler;

    public static EndlessLevel Instance { get; private set; }

    public override void OnAwake() {
        Instance = this;

        base.OnAwake();
    }

    public override void OnStart() {
        // The handler runs once and is then cleared, so a later start falls back to opening the
        // main window.
        if (StartHandler != null) {
            StartHandler();
            StartHandler = null;
        } else {
            Window<InGameMainWnd>.Open();
        }

        base.OnStart();
    }

    public override void OnLoadingFinished() {
        base.OnLoadingFinished();
    }

    public override void OnFight() {
        if (Window<FightMainWnd>.Exist) {
            Window<FightMainWnd>.Instance.BindText(Localization.Get("货已备好!就看你的了!"));
            Window<FightMainWnd>.Instance.BindQuestText(string.Empty);
        }

        base.OnFight();
    }

    public override void OnWin() {
        base.OnWin();
    }

    public override void OnLose() {
        // The lose window opens only if it is not already shown and the request succeeds. The
        // first value is Level * 10 + Money + QuestMoney; for example, level 3, 120 money and 40
        // quest money give 190.
        if (!Window<FightLoseWnd>.Exist &&
            Singleton<PlayerDataManager>.Instance.RequestEndlessLevel(Level * 10 + Money + QuestMoney, Fraction, SceneGold,
                PoliceCar, SceneItem, SceneTree, WaterCar, SceneGoods)) {
            if (Window<FightMainWnd>.Exist) {
                Window<FightMainWnd>.Close();
            }

            Window<FightLoseWnd>.Open();
        }

        base.OnLose();
    }

    public override void OnExit() {
        // The fight window is closed on exit whether the run was won, lost or left.
        if (Window<FightMainWnd>.Exist) {
            Window<FightMainWnd>.Close();
        }

        base.OnExit();
    }
}
