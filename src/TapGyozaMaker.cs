/*
 * Turns a tap into gyozas: the per-tap amount of the current teppan level, multiplied by the tap
 * booster, is added to GyozaData and counted in the tap and production stats. current points at
 * the last instance to wake.
 */
using ScottGarland;
using UnityEngine;

public class TapGyozaMaker : MonoBehaviour
{
    public Services services;

    void Awake()
    {
        current = this;
    }

    public static TapGyozaMaker current { get; private set; }

    public BigInteger OnTap()
    {
        var gyozaCountPerTap = GyozaCountPerTap();

        services.GetService<GyozaData>().Gain(gyozaCountPerTap);
        services.GetService<StatsData>().tapCount += 1;
        services.GetService<StatsData>().totalEatingProduction += gyozaCountPerTap;

        return gyozaCountPerTap;
    }

    public BigInteger GyozaCountPerTap()
    {
        var tepan = TeppanLevel.CurrentTeppanLevel(Services.main.GetService<Upgrades>());
        var ability = tepan.Value;

        var tapBooster = Services.main.GetService<TemporaryTapProductionBooster>();
        var gyozaCountPerTap =  ability.gyozaCountPerTap;
        // The booster bonus is times one when no boost is active.
        gyozaCountPerTap = tapBooster.bonus.Apply(gyozaCountPerTap);

        return gyozaCountPerTap;
    }
}
