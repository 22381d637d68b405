/*
 * Tracks gyoza values in the JSON root: the current count, a lifetime total, the highest count
 * reached, and a box that holds gyoza until they are moved into the count. Each private raw
 * property reads with GetBigIntegerOrDefault and writes with SetBigInteger, forcing a changed
 * notification on every write; box writes also fire onGyozaBoxChanged. Public methods gain, spend,
 * reduce or clear the count and empty the box into it.
 */
using System;
using UnityEngine;
using UniRx;
using ScottGarland;

public class GyozaData : MonoBehaviour, IData
{
    /// <summary>
    /// Picks the larger of two BigIntegers; a tie returns a.
    /// </summary>
    private static BigInteger Max(BigInteger a, BigInteger b)
    {
        return a >= b ? a : b;
    }

    // inject or set value from Inspector
    public JSONFile _json;

    // private
    private ReactiveProperty<bool> _changed = new ReactiveProperty<bool>(false);
    private Subject<Unit> _onGyozaBoxChanged = new Subject<Unit>();

    public IObservable<Unit> onGyozaBoxChanged { get { return _onGyozaBoxChanged; } }

    public JSONFile json { get { return _json; } }

    public IReadOnlyReactiveProperty<bool> changed { get { return _changed; } }

    public BigInteger gyozaCount {
        get { return rawGyozaCount; }
    }

    public BigInteger accumulativeGyozaCount {
        get { return rawAccumulativeGyozaCount; }
    }

    public BigInteger highestGyozaCount {
        // Combines the stored maximum with the live count; a stored 50 with a count of 80 reads as
        // 80.
        get { return Max(rawHighestGyozaCount, rawGyozaCount); }
    }

    public BigInteger gyozaBox {
        get { return rawGyozaBox; }
    }

    private BigInteger rawGyozaCount {
        get {
            return _json.root.GetBigIntegerOrDefault("gyoza_count");
        }
        set {
            _json.root.SetBigInteger("gyoza_count", value);
            // Every write forces a notification, so one Gain fires three.
            _changed.SetValueAndForceNotify(true);
        }
    }

    private BigInteger rawAccumulativeGyozaCount {
        get {
            return _json.root.GetBigIntegerOrDefault("accumulative_gyoza_count");
        }
        set {
            _json.root.SetBigInteger("accumulative_gyoza_count", value);
            _changed.SetValueAndForceNotify(true);
        }
    }

    private BigInteger rawHighestGyozaCount {
        get {
            return _json.root.GetBigIntegerOrDefault("highest_gyoza_count");
        }
        set {
            _json.root.SetBigInteger("highest_gyoza_count", value);
            _changed.SetValueAndForceNotify(true);
        }
    }

    private BigInteger rawGyozaBox {
        get {
            return _json.root.GetBigIntegerOrDefault("gyoza_box");
        }
        set {
            _json.root.SetBigInteger("gyoza_box", value);
            _changed.SetValueAndForceNotify(true);
            // Only box writes reach box listeners, including the reset to 0 in GainFromGyozaBox.
            _onGyozaBoxChanged.OnNext(Unit.Default);
        }
    }

    /// <summary>
    /// Writes the file immediately, outside Autosave's one-second throttle.
    /// </summary>
    public void Save()
    {
        _json.Save();
    }

    public void Gain(BigInteger value)
    {
        // Negative gains throw; zero is allowed and still writes and notifies.
        if (value < 0) {
            throw new InvalidOperationException();
        }
        // Count 100, total 500, highest 120, gain 30: total becomes 530, count 130, highest
        // Max(Max(120,130),130) = 130.
        rawAccumulativeGyozaCount += value;
        rawGyozaCount += value;
        rawHighestGyozaCount = Max(highestGyozaCount, rawGyozaCount);
    }

    public void GainIntoGyozaBox(BigInteger gyozaCount)
    {
        if (gyozaCount < 0) {
            throw new InvalidOperationException();
        }
        rawGyozaBox += gyozaCount;
    }

    public BigInteger GainFromGyozaBox()
    {
        // The box is read before Gain so the amount moved can be returned; box 40 and count 10
        // give count 50, box 0 and a result of 40.
        var gyozaCount = rawGyozaBox;
        Gain(rawGyozaBox);
        rawGyozaBox = 0;
        return gyozaCount;
    }

    /// <summary>
    /// GyozaCount を消費します。
    /// </summary>
    /// <returns>消費できた場合は true を返します。そうでなければ false を返します。</returns>
    /// <param name="value">消費する GyozaCount です。</param>
    public bool Spend(BigInteger value)
    {
        // All or nothing: a count of 20 with a spend of 30 returns false and leaves the count as
        // it is.
        if (rawGyozaCount >= value) {
            rawGyozaCount -= value;
            return true;
        }
        return false;
    }

    public void Reduce(BigInteger value)
    {
        // Reduce によって GyozaCount がマイナス値になることを防ぐために条件分岐しています。
        if (value < rawGyozaCount) {
            // Count 20 minus 5 leaves 15; a value of 20 or 30 takes the else branch and sets 0.
            rawGyozaCount -= value;
        } else {
            rawGyozaCount = 0;
        }
    }

    public void Clear()
    {
        // Only the current count is reset; the total, the highest and the box keep their values.
        rawGyozaCount = 0;
    }

    public void MarkAsUnchanged()
    {
        _changed.Value = false;
    }
}
