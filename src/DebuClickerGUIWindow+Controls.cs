/*
 * Defines IMGUI controls for the debug window that read live game state on every Draw call. They
 * cover the current enemy with its damage and a kill button, a room's count, income, costs and
 * purchase button, and an upgrade's abilities with buy and free-buy buttons. Locked or
 * unaffordable actions appear as disabled buttons whose caption gives the reason.
 */
using UnityEngine;
using System.Linq;
using ScottGarland;
using GUIControls;

public class EnemyControl : Control
{
    Enemy _enemy;

    public EnemyControl(Enemy enemy)
    {
        _enemy = enemy;
    }

    public override void Draw()
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label("敵");
        GUILayout.Label(_enemy.enemyType == null ? "いません" : _enemy.enemyType.displayName);
        GUILayout.EndHorizontal();
        // Damage and the kill button are drawn only while an enemy type is set.
        if (_enemy.enemyType != null) {
            GUILayout.BeginHorizontal();
            GUILayout.Label("被害");
            // Prints accumulativeDamage with its sign flipped.
            GUILayout.Label(string.Format("{0} kcal", -_enemy.accumulativeDamage));
            GUILayout.EndHorizontal();
            if (GUILayout.Button("撃退する"))
                _enemy.Kill();
        }

    }
}

public class PeopleControl : Control
{
    Room _room;
    Services _services;

    public PeopleControl(Room people, Services services)
    {
        _room = people;
        _services = services;
    }

    public override void Draw()
    {
        GUILayout.Label(string.Format("意識の高い{0} x{1} (+{2} kps)", _room.displayName, _room.count, BigIntegerFormatter.FormatToString(_room.income)));
        GUILayout.Label(string.Format("ベースコスト: {0}", BigIntegerFormatter.FormatToString(_room.baseCost)));
        GUILayout.Label(string.Format("ベースインカム: {0}", BigIntegerFormatter.FormatToString(_room.baseIncome)));

        Requirement requirement;
        // A non-null locked requirement takes priority over cost, and its description is drawn as
        // a disabled button.
        if ((requirement = _room.GetLockedRequirement()) != null) {
            GUI.enabled = false;
            GUILayout.Button(requirement.GetDescription(_services));
            // Restored so that controls drawn later in the window are not disabled.
            GUI.enabled = true;
        } else {
            var cost = _room.GetCurrentCost();
            // The buy button is enabled only when the gyoza count reaches the current cost.
            if (_services.GetService<GyozaData>().gyozaCount >= cost) {
                if (GUILayout.Button(string.Format("増やす (-{0}個)", BigIntegerFormatter.FormatToString(cost))))
                    _room.Buy();
            } else {
                GUI.enabled = false;
                GUILayout.Button(string.Format("購入には餃子が{0}個必要です", BigIntegerFormatter.FormatToString(cost)));
                GUI.enabled = true;
            }
        }
    }
}

public class UpgradeControl : Control
{
    Upgrade _upgrade;
    Services _services;

    public UpgradeControl(Upgrade upgrade, Services services)
    {
        _upgrade = upgrade;
        _services = services;
    }

    public override void Draw()
    {
        GUILayout.Label(string.Format("{0} ({1})", _upgrade.displayName, string.Join("\n", _upgrade.GetAbilityDescriptions())));

        Requirement requirement = null;

        // An owned upgrade shows only a disabled button. Every other state also offers the free
        // debug purchase.
        if (_upgrade.data.owned) {
            GUI.enabled = false;
            GUILayout.Button("購入済み");
            GUI.enabled = true;
        } else if (!_upgrade.IsBuyable(out requirement)) {
            GUI.enabled = false;
            GUILayout.Button(requirement.GetDescription(_services));
            GUI.enabled = true;
            if (GUILayout.Button(string.Format("無料で購入 (デバッグ用)")))
                _upgrade.BuyForFree();
        } else {
            if (_services.GetService<GyozaData>().gyozaCount >= _upgrade.cost) {
                if (GUILayout.Button(string.Format("買う (-{0}個)", BigIntegerFormatter.FormatToString(_upgrade.cost))))
                    _upgrade.Buy();
            } else {
                GUI.enabled = false;
                GUILayout.Button(string.Format("購入には{0}個必要です", BigIntegerFormatter.FormatToString(_upgrade.cost)));
                GUI.enabled = true;
            }
            if (GUILayout.Button(string.Format("無料で購入 (デバッグ用)")))
                _upgrade.BuyForFree();
        }
    }
}
