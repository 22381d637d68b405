/*
 * Holds a box-opening reward table parsed from a dictionary: separate reward lists for when a
 * video was watched and when it was not, each wrapped in a dice object for drawing. Every entry is
 * built by RewardCreator, which resolves the entry's "class" name to a loaded type and passes it
 * the entry's dictionary. Reward classes read their probability as a percentage and store it as a
 * fraction, and they act as their own dice face value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ScottGarland;

/// <summary>
/// 箱開けの報酬表を表します。
/// </summary>
public class RewardBoxMetadata
{
    int _videoProbability;
    IReward[] _videoRewards;
    IReward[] _nonVideoRewards;
    IDice<IReward> _videoRewardDice;
    IDice<IReward> _nonVideoRewardDice;

    /// <summary>
    /// 辞書型配列から構築する。
    /// </summary>
    /// <param name="dict">Dict.</param>
    public RewardBoxMetadata(IDictionary<string, object> dict)
    {
        // Kept as the raw integer from the data; no scaling is applied here, unlike the per-reward
        // probabilities.
        _videoProbability = dict.GetInt("video_probability");
        // An absent list becomes empty; each element must be a Dictionary<string, object>, or the
        // cast throws.
        _videoRewards = ((List<object>)(dict.GetValueOrDefault("video_rewards", () => new List<object>())))
            .Select(item => RewardCreator.CreateFromDictionary((Dictionary<string, object>)item))
            .ToArray();
        _nonVideoRewards = ((List<object>)(dict.GetValueOrDefault("non_video_rewards", () => new List<object>())))
            .Select(item => RewardCreator.CreateFromDictionary((Dictionary<string, object>)item))
            .ToArray();

        // Last() throws on an empty array, so both reward lists must have at least one entry for
        // construction to succeed.
        _videoRewardDice = Dice.Create(_videoRewards, _videoRewards.Last());
        _nonVideoRewardDice = Dice.Create(_nonVideoRewards, _nonVideoRewards.Last());
    }

    /// <summary>
    /// 動画を再生した際に当たる確率
    /// </summary>
    public int videoProbability { get { return _videoProbability; } }

    /// <summary>
    /// 動画再生時の報酬一覧
    /// </summary>
    public IReward[] videoRewards { get { return _videoRewards; } }

    /// <summary>
    /// 動画未再生時の報酬一覧
    /// </summary>
    public IReward[] nonVideoRewards { get { return _nonVideoRewards; } }

    /// <summary>
    /// 動画再生時にサイコロを振る際に使用するオブジェクト
    /// </summary>
    public IDice<IReward> videoRewardDice { get { return _videoRewardDice; } }

    /// <summary>
    /// 動画未再生時にサイコロを振る際に使用するオブジェクト
    /// </summary>
    public IDice<IReward> nonVideoRewardDice { get { return _nonVideoRewardDice; } }

    /// <summary>
    /// 報酬その物を表わすインターフェース
    /// </summary>
    public interface IReward : IDiceSide<IReward>
    {
        string Description { get; }
    }

    /// <summary>
    /// 報酬クラスの基底
    /// </summary>
    public abstract class RewardBase : IReward
    {
        protected RewardBase() { }

        /// <summary>
        /// Returning this means a dice roll yields the reward object itself.
        /// </summary>
        IReward IDiceSide<IReward>.Value { get { return this; } }
        public virtual string Description { get { return "--"; } }
        public abstract double Probability { get; }
    }

    /// <summary>
    /// 餃子の称号GET
    /// </summary>
    public class RewardGyoza : RewardBase
    {
        double probability;
        double gyozaBonusRate;

        public RewardGyoza(IDictionary<string, object> dict)
        {
            // The data gives a percentage, e.g. 25 becomes 0.25.
            probability = dict.GetDouble("probability") / 100d;
            gyozaBonusRate = dict.GetDouble("gyoza_bonus_rate");
        }

        public override double Probability{ get { return probability; } }
        /// <summary>
        /// Reading the description of this reward throws, so callers must not display it through
        /// Description.
        /// </summary>
        public override string Description { get { throw new NotSupportedException(); } }
        public double GyozaBonusRate { get { return gyozaBonusRate; } }
    }

    /// <summary>
    /// ブースト付与
    /// </summary>
    public class RewardBoost : RewardBase
    {
        double probability;
        int multiplier;
        float duration;

        public RewardBoost(IDictionary<string, object> dict)
        {
            probability = dict.GetDouble("probability") / 100d;
            multiplier = dict.GetInt("multiplier");
            duration = dict.GetFloat("duration");
        }

        public override double Probability { get { return probability; } }
        public override string Description
        {
            // Duration is rounded to whole seconds, e.g. duration 29.6 and multiplier 2 give
            // "餃子の生産量30秒2倍".
            get { return string.Format("餃子の生産量{0}秒{1}倍", Mathf.RoundToInt(duration), multiplier); }
        }
        public int Multiplier { get { return multiplier; } }
        public float Duration { get { return duration; } }
    }

    static class RewardCreator
    {
        public static IReward CreateFromDictionary(IDictionary<string, object> dict)
        {
            // Same name lookup as RequirementCreator; the first type with a matching simple name
            // across all loaded assemblies wins.
            var klass = Convert.ToString(dict["class"]);
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(asm => asm.GetTypes())
                .FirstOrDefault(t => t.Name == klass);

            return (IReward)Activator.CreateInstance(type, dict);
        }
    }
}
