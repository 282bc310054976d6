using UnityEngine;

/// <summary>
/// Shown when a world boss fight ends: opened on a loss, and by BackBoss when the boss has died.
/// Its button takes the player back to the city.
/// </summary>
public class WorldBossEndWindow : BaseWindowWrapper<WorldBossEndWindow>
{
    UIButton btnReturn;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnReturn = uiPrefab.GetChildControl<UIButton>("Btn_Return");
        EventDelegate.Set(btnReturn.onClick, OnClickReturn);
    }

    /// <summary>
    /// The boss has died (by this player's hand or another's): the fight is over.
    /// </summary>
    public void BackBoss()
    {
        Open();
    }

    void OnClickReturn()
    {
        DoClose();
        BaseWindowWrapper<MainWindow>.instance.ReturnCityMainWindow();
    }
}
