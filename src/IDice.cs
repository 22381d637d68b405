/// <summary>
/// Sides with their probabilities; DefaultValue is rolled when no side is hit.
/// </summary>
public interface IDice<T> {
  IDiceSide<T>[] Sides { get; }
  T DefaultValue { get; }
}

public interface IDiceSide<T> {
  T Value { get; }
  double Probability { get; }
}

/// <summary>
/// Sides with integer weights; see WeightedDice.ToDice.
/// </summary>
public interface IWeightedDice<T> {
  IWeightedDiceSide<T>[] Sides { get; }
  T DefaultValue { get; }
}

public interface IWeightedDiceSide<T> {
  T Value { get; }
  int Weight { get; }
}
