/*
 * Displays one enemy tile that shows the type's sprite. It switches its StateManager between
 * Unlocked and Locked depending on whether the collection knows that enemy. The tile redraws when
 * the type or the collection changes, and clicking it opens a dialog for the type.
 */
using UnityEngine;
using UniRx;

public class EnemyUI : MonoBehaviour
{
    public UnityEngine.GameObject dialogPrefab;
    public UISprite sprite;
    ReactiveProperty<EnemyType> _enemyType = new ReactiveProperty<EnemyType>();

    public EnemyType enemyType
    {
        get { return _enemyType.Value; }
        set { _enemyType.Value = value; }
    }

    public void OnClick()
    {
        var dialog = DialogUtils.OpenDialog(dialogPrefab).GetComponent<EnemyDialog>();
        dialog.enemyType = _enemyType.Value;
    }

    void Awake()
    {
        // Subscribing in Awake, which runs during Instantiate, means EnemyListUI's later enemyType
        // assignment already triggers a redraw.
        _enemyType.AsUnitObservable()
            .Merge(Services.main.GetService<EnemyCollectionData>().OnChanged())
            .Subscribe(_ => Redraw())
            .AddTo(this);
    }

    void Redraw()
    {
        // Skips redraws while no type is assigned.
        if (_enemyType.Value == null)
            return;

        sprite.spriteName = string.Format("enemy_{0}", _enemyType.Value.id);
        var enemyCollection = Services.main.GetService<EnemyCollectionData>();
        if (enemyCollection.IsKnownEnemy(_enemyType.Value.id))
            GetComponent<StateManager>().ChangeState("Unlocked");
        else
            GetComponent<StateManager>().ChangeState("Locked");
    }
}
