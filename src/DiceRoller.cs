/*
 * Picks random outcomes. A dice is a set of sides with probabilities plus a default value. The
 * roller subtracts each side's share from a random integer and returns the default once the shares
 * are used up. Default is a lazily created shared roller.
 */
using System;
using System.Linq;

public class DiceRoller {
  /// <summary>
  /// This equals Int32.MaxValue minus one, the largest value Random.Next() returns, so probability
  /// p covers about p of its range.
  /// </summary>
  const int RANDOM_MAX = 2147483646;

  public static DiceRoller Default {
    get {
      if (@default == null) { @default = new DiceRoller(); }
      return @default;
    }
  }

  static DiceRoller @default;

  Random random;

  public DiceRoller() : this(new Random()) { }

  public DiceRoller(Random random) {
    this.random = random;
  }

  /// <summary>
  /// With sides 0.25 and 0.5 the shares are 536,870,911 and 1,073,741,823. A draw of 600,000,000
  /// passes the first share and falls inside the second, so the second side is returned. A draw
  /// above both shares gives DefaultValue.
  /// </summary>
  public T RollDice<T>(IDice<T> dice) {
    var randomBelowOne = random.Next();
    foreach (var side in dice.Sides) {
      randomBelowOne -= (int)(side.Probability * RANDOM_MAX);
      if (randomBelowOne < 0) { return side.Value; }
    }
    return dice.DefaultValue;
  }

  public bool RollBooleanDice(double probability = 0.5) {
    return RollTwoSidedDice(true, false, probability);
  }

  public T RollTwoSidedDice<T>(T value1, T value2, double probability = 0.5) {
    return random.Next() < (int)(probability * RANDOM_MAX) ? value1 : value2;
  }

  public T RollEqualProbabilityDice<T>(T[] values) {
    if (values.Length <= 0) { throw new InvalidOperationException(); }
    return values[random.Next(values.Length)];
  }
}

public static class Dice {
  class AnonymousDice<T> : IDice<T> {
    public AnonymousDice(IDiceSide<T>[] sides, T defaultValue) {
      Sides = sides;
      DefaultValue = defaultValue;
    }

    public IDiceSide<T>[] Sides { get; private set; }

    public T DefaultValue { get; private set; }
  }

  public static IDice<T> Create<T>(IDiceSide<T>[] sides , T defaultValue) {
    return new AnonymousDice<T>(sides, defaultValue);
  }

  /// <summary>
  /// Each side gets 1/n, and the last value also serves as the default, so a draw left past every
  /// truncated share still returns a listed value.
  /// </summary>
  public static IDice<T> EqualProbability<T>(params T[] values) {
    var probability = 1d / values.Length;
    var sides = Array.ConvertAll(values, x => DiceSide.Create(x, probability));
    var defaultValue = values.LastOrDefault();
    return Create(sides, defaultValue);
  }

  public static IDice<T> OneSided<T>(T value) {
    return Create(new IDiceSide<T>[ 0 ], value);
  }

  public static IDice<T> TwoSided<T>(T value1, T value2, double probability = 0.5) {
    return Create( new IDiceSide<T>[ 1 ] { DiceSide.Create(value1, probability) }, value2);
  }

  public static IDice<bool> Boolean(double probability = 0.5) {
    return TwoSided(true, false, probability);
  }
}

public static class DiceSide {
  class AnonymousDiceSide<T> : IDiceSide<T> {
    public AnonymousDiceSide(T value, double probability) {
      Value = value;
      Probability = probability;
    }

    public T Value { get; private set; }

    public double Probability { get; private set; }
  }

  public static IDiceSide<T> Create<T>(T value, double probability) {
    return new AnonymousDiceSide<T>(value, probability);
  }
}
