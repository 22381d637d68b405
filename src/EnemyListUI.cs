/*
 * Instantiates one EnemyUI for each enemy type and lays them out in a three-column grid under this
 * object.
 */
using UnityEngine;
using ScottGarland;

public class EnemyListUI : MonoBehaviour
{
    public EnemyUI enemyUIPrefab;

    void Awake()
    {
        var enemies = Services.main.GetService<EnemyTypes>().all;
        for (int i = 0; i < enemies.Length; i++) {
            var instance = (EnemyUI)Instantiate(enemyUIPrefab);
            instance.enemyType = enemies[i];
            instance.transform.SetParent(transform, false);
            // Columns sit at x -180, 0 and 180, and each row steps down 170, so index 4 lands at
            // (0, -170).
            instance.transform.localPosition = new Vector3((i % 3 - 1) * 180, i / 3 * -170);
        }
    }
}
