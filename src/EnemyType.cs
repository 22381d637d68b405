/*
 * Describes an enemy kind: EnemyTypeMetadata parses one dictionary entry into fixed fields, and
 * EnemyType exposes those fields read-only. EnemyType also adds IsUnlocked, which checks every
 * requirement against Services.main. EnemyAnimator builds clip sprite names from spritePrefix and
 * the clip arrays. EnemyPresenter uses the origin offsets, the clip data and rewardBoxProbability
 * as a percentage.
 */
using System.Collections.Generic;
using System.Linq;

public class EnemyType
{
    EnemyTypeMetadata _metadata;

    public EnemyType(EnemyTypeMetadata metadata)
    {
        _metadata = metadata;
    }

    public EnemyTypeMetadata metadata { get { return _metadata; } }

    public string id {
        get { return _metadata.id; }
    }

    public string displayName {
        get { return _metadata.displayName; }
    }

    public string description
    {
        get { return _metadata.description; }
    }

    public int permilDamage {
        get { return _metadata.permilDamage; }
    }

    public int attackCount {
        get { return _metadata.attackCount; }
    }

    public float attackCooldown {
        get { return _metadata.attackCooldown; }
    }

    public string icon {
        get { return _metadata.icon; }
    }

    public string spritePrefix {
        get { return _metadata.spritePrefix; }
    }

    public int[] idleClip {
        get { return _metadata.idleClip; }
    }

    public int[] walkClip {
        get { return _metadata.walkClip; }
    }

    public int[] eatClip {
        get { return _metadata.eatClip; }
    }

    public int[] mogumoguClip {
        get { return _metadata.mogumoguClip; }
    }

    public int[] killClip {
        get { return _metadata.killClip; }
    }

    public int originX {
        get { return _metadata.originX; }
    }
    
    public int originY {
        get { return _metadata.originY; }
    }

    public Requirement[] requirements {
        get { return _metadata.requirements; }
    }

    public int rewardBoxProbability {
        get { return _metadata.rewardBoxProbability; }
    }


    /// <summary>
    /// All is true for an empty array, so a type with no requirements counts as unlocked.
    /// </summary>
    public bool IsUnlocked()
    {
        return requirements.All(r => r.IsUnlocked(Services.main));
    }
}


/// <summary>
/// Immutable after construction; each field is read once from the dictionary.
/// </summary>
public class EnemyTypeMetadata
{
    string _id;
    string _displayName;
    string _description;
    int _permilDamage;
    int _attackCount;
    float _attackCooldown;
    string _icon;
    string _spritePrefix;
    int[] _idleClip;
    int[] _walkClip;
    int[] _eatClip;
    int[] _mogumoguClip;
    int[] _killClip;
    int _originX;
    int _originY;
    Requirement[] _requirements;
    int _rewardBoxProbability;

    public EnemyTypeMetadata(IDictionary<string, object> dict)
    {
		// id, display_name, permil_damage, attack_count and attack_cooldown are read without a
		// fallback. The remaining keys fall back to "--", an empty string, an empty array, 0 or no
		// requirements.
		_id = dict.GetString("id");
		_displayName = dict.GetString("display_name");
        _description = dict.GetStringOrDefault("description", "--");
        _permilDamage = dict.GetInt("permil_damage");
        _attackCount = dict.GetInt("attack_count");
        _attackCooldown = dict.GetFloat("attack_cooldown");
        _icon = dict.GetStringOrDefault("icon", string.Empty);
        _spritePrefix = dict.GetStringOrDefault("sprite_prefix", string.Empty);
        // Each clip is a list of frame numbers appended to spritePrefix; a new empty array is made
        // per missing key.
        _idleClip = dict.GetIntArrayOrDefault("idle_clip", () => new int[] {});
        _walkClip = dict.GetIntArrayOrDefault("walk_clip", () => new int[] {});
        _eatClip = dict.GetIntArrayOrDefault("eat_clip", () => new int[] {});
        _mogumoguClip = dict.GetIntArrayOrDefault("mogumogu_clip", () => new int[] {});
        _killClip = dict.GetIntArrayOrDefault("kill_clip", () => new int[] {});
        _originX = dict.GetIntOrDefault("origin_x", 0);
        _originY = dict.GetIntOrDefault("origin_y", 0);
        // The requirements value must be a List<object> whose items are Dictionary<string,
        // object>, or the casts throw InvalidCastException.
        _requirements = ((List<object>)dict.GetValueOrDefault("requirements", () => new List<object>())).Select(item => RequirementCreator.CreateFromDictionary((Dictionary<string, object>)item)).ToArray();
        _rewardBoxProbability = dict.GetIntOrDefault("reward_box_probability", 0);
    }

    public string id {
        get { return _id; }
	}

    public string displayName {
        get { return _displayName; }
    }

    public string description {
        get { return _description; }
    }

    public int permilDamage {
        get { return _permilDamage; }
    }

    public int attackCount {
        get { return _attackCount; }
    }

    public float attackCooldown {
        get { return _attackCooldown; }
    }

    public string icon {
        get { return _icon; }
    }

    public string spritePrefix {
        get { return _spritePrefix; }
    }

    public int[] idleClip {
        get { return _idleClip; }
    }

    public int[] walkClip {
        get { return _walkClip; }
    }

    public int[] eatClip {
        get { return _eatClip; }
    }

    public int[] mogumoguClip {
        get { return _mogumoguClip; }
    }

    public int[] killClip {
        get { return _killClip; }
    }

    public int originX {
        get { return _originX; }
    }

    public int originY {
        get { return _originY; }
    }

    public Requirement[] requirements {
        get { return _requirements; }
    }

    public int rewardBoxProbability {
        get { return _rewardBoxProbability; }
    }
}
