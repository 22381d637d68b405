/*
 * Turns integer-weighted sides into probability dice, where each side's chance is its weight over
 * the total, so weights 1 and 3 give 0.25 and 0.75. When the total is zero or less, the result is
 * a one-sided dice that always rolls the default value. WeightedDiceSide builds the sides that go
 * into Create.
 */
using System;

public static class WeightedDice {
  class AnonymousDice<T> : IWeightedDice<T> {
    public AnonymousDice(IWeightedDiceSide<T>[] sides, T defaultValue) {
      Sides = sides;
      DefaultValue = defaultValue;
    }

    public IWeightedDiceSide<T>[] Sides { get; private set; }

    public T DefaultValue { get; private set; }
  }

  public static IWeightedDice<T> Create<T>(IWeightedDiceSide<T>[] sides, T defaultValue) {
    return new AnonymousDice<T>(sides, defaultValue);
  }

  public static IDice<T> ToDice<T>(this IWeightedDice<T> weightedDice) {
    var totalWeight = 0;
    foreach (var side in weightedDice.Sides) {
      totalWeight += side.Weight;
    }

    if (totalWeight <= 0) { return Dice.OneSided(weightedDice.DefaultValue); }

    var mapped = Array.ConvertAll(weightedDice.Sides, side => DiceSide.Create(side.Value, (double)side.Weight / totalWeight));
    return Dice.Create(mapped, weightedDice.DefaultValue);
  }
}

public static class WeightedDiceSide {
  class AnonymousDiceSide<T> : IWeightedDiceSide<T> {
    public AnonymousDiceSide(T value, int weight) {
      Value = value;
      Weight = weight;
    }

    public T Value { get; private set; }

    public int Weight { get; private set; }
  }

  public static IWeightedDiceSide<T> Create<T>(T value, int weight) {
    return new AnonymousDiceSide<T>(value, weight);
  }
}
