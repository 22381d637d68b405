/*
 * Shows an enemy type's name, damage, description and animated icon. Assigning enemyType redraws
 * all of them, and a null type leaves the current contents unchanged.
 */
using UnityEngine;
using System.Linq;

public class EnemyDialog : MonoBehaviour
{
    public UILabel title;
    public UILabel damage;
    public UILabel description;
    public UISprite icon;

    EnemyType _enemyType;

    public EnemyType enemyType
    {
        get { return _enemyType; }
        set {
            _enemyType = value;
            Redraw();
        }
    }

    public void OnCloseButtonClick()
    {
        DialogUtils.CloseDialog();
    }

    void Redraw()
    {
        if (_enemyType == null)
            return;
        title.text = _enemyType.displayName;
        // Per-mille damage times attack count, divided by 10, gives a percentage, so 25 and 4
        // produce 10.
        damage.text = string.Format("被害: 餃子-{0}%", _enemyType.permilDamage * _enemyType.attackCount / 10f);
        description.text = _enemyType.description;
        // Loads the atlas from Resources at Enemy Atlases/<id>/<id>.
        icon.atlas = Resources.Load(string.Format("Enemy Atlases/{0}/{0}", _enemyType.id), typeof(UIAtlas)) as UIAtlas;
        icon.transform.localPosition = new Vector3(_enemyType.originX, _enemyType.originY);

        // The mogumogu clip is appended twice, so it plays twice in each loop. Every frame gets a
        // duration of 500.
        var frames = _enemyType.idleClip.Concat(_enemyType.eatClip).Concat(_enemyType.mogumoguClip).Concat(_enemyType.mogumoguClip)
            .Select(i => new SpriteAnimationFrame(_enemyType.spritePrefix + i, 500))
            .ToArray();
        var clip = new SpriteAnimationClip(frames, loop: true);
        icon.GetComponent<SpriteAnimator>().clip = clip;
    }
}
