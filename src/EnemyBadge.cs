/*
 * Keeps the badge active exactly while the enemy's isAlive stream reports true.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class EnemyBadge : MonoBehaviour
{
    public Enemy enemy;

    void Awake()
    {
        enemy.isAlive
            .Subscribe(x => gameObject.SetActive(x))
            .AddTo(this);
    }
}
