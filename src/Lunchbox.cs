/*
 * Clicking hides the lunchbox and picks a bonus by weight. Depending on that bonus's video
 * percentage, it either opens a dialog that grants the bonus once its received event fires, or
 * grants it at once. ReceiveContent acts only on LunchboxContentKcal, which adds income × x
 * gyozas.
 */
using UnityEngine;
using System;

public class Lunchbox : MonoBehaviour
{
    /// <summary>
    /// Static, so setting it forces the dialog path for every instance.
    /// </summary>
    public static bool showVideoAlways = false;

    public AudioClip bombSound;
    public GameObject lunchboxDialog;

    /// <summary>
    /// For the table below, this sums to 30 + 15 + 15 + 25 + 10 + 5 = 100.
    /// </summary>
    private int _totalWeight;
    /// <summary>
    /// The arguments are weight, video percentage (0–100) and income multiplier. The first entry is
    /// picked 30% of the time, never shows video and grants income × 60.
    /// </summary>
    private LunchboxContent[] contents = {
        new LunchboxContentKcal(30, 0, 60),
        new LunchboxContentKcal(15, 5, 120),
        new LunchboxContentKcal(15, 10, 180),
        new LunchboxContentKcal(25, 100, 300),
        new LunchboxContentKcal(10, 100, 600),
        new LunchboxContentKcal(5, 100, 1200),
    };

    private void Awake()
    {
        _totalWeight = 0;
        foreach (var content in contents)
        {
            _totalWeight += content.weight;
        }
    }

    private void OnClick()
    {
        gameObject.SetActive(false);

        var content = GetRandomContent();
        // Range(0, 100) yields 0–99, so a percentage of 100 always opens the dialog and 0 never
        // does unless showVideoAlways is set.
        if (showVideoAlways || UnityEngine.Random.Range(0, 100) < content.videoBaseProbability)
        {
            LunchboxDialog dialog = DialogUtils.OpenDialog(lunchboxDialog, true).GetComponent<LunchboxDialog>();
            if (content is LunchboxContentKcal)
            {
                var contentKcal = (LunchboxContentKcal)content;
                var income = Services.main.GetService<Income>();
                // This is the amount shown in the dialog; ReceiveContent recalculates it from
                // income at the time the bonus is received.
                var kcal = income.income * contentKcal.x;
                dialog.SetKcalBonus(kcal);
            }
            else if (content is LunchboxContentEatingProduction)
            {
                var contentEatingProduction = (LunchboxContentEatingProduction)content;
                dialog.SetMultiplierBonus(string.Format("{0}秒間タップの生産量{1}倍",
                    Mathf.RoundToInt(contentEatingProduction.duration),
                    Mathf.RoundToInt(contentEatingProduction.multiplier)));
            }
            else if (content is LunchboxContentIncomeAndEatingProduction)
            {
                var contentIncomeAndEatingProduction = (LunchboxContentIncomeAndEatingProduction)content;
                dialog.SetMultiplierBonus(string.Format("{0}秒間タップと自動生産量{1}倍",
                    Mathf.RoundToInt(contentIncomeAndEatingProduction.duration),
                    Mathf.RoundToInt(contentIncomeAndEatingProduction.multiplier)));
            }
            // The grant and sound happen only when the dialog raises received.
            dialog.received += (object sender, EventArgs e) =>
            {
                ReceiveContent(content);
                SE.Play(bombSound, 1.0f);
            };
        }
        else
        {
            ReceiveContent(content);
            SE.Play(bombSound, 1.0f);
        }
    }

    private void ReceiveContent(LunchboxContent content)
    {
        var services = Services.main;
        if (content is LunchboxContentKcal)
        {
            var contentKcal = (LunchboxContentKcal)content;
            var income = services.GetService<Income>();
            var kcal = income.income * contentKcal.x;

            services.GetService<GyozaData>().Gain(kcal);
        }
    }

    private LunchboxContent GetRandomContent()
    {
        // r is in 0–99 and each weight is subtracted in turn: r = 50 gives 20, then 5, then -10,
        // so the third entry is picked.
        int r = UnityEngine.Random.Range(0, _totalWeight);
        foreach (var content in contents)
        {
            r -= content.weight;
            if (r < 0)
            {
                return content;
            }
        }
        // With positive weights and r below their sum, the loop always returns first.
        return null;
    }
}

/// <summary>
/// Holds a selection weight and the percentage chance of offering the video dialog.
/// </summary>
public abstract class LunchboxContent
{
    private int _weight;
    private int _videoBaseProbability;

    public LunchboxContent(int weight, int videoBaseProbability)
    {
        _weight = weight;
        _videoBaseProbability = videoBaseProbability;
    }

    public int weight
    {
        get { return _weight; }
    }

    public int videoBaseProbability
    {
        get { return _videoBaseProbability; }
    }
}

public class LunchboxContentKcal : LunchboxContent
{
    /// <summary>
    /// Multiplier applied to the current income.
    /// </summary>
    private int _x;

    public LunchboxContentKcal(int weight, int videoBaseProbability, int x)
        : base(weight, videoBaseProbability)
    {
        _x = x;
    }

    public int x
    {
        get { return _x; }
    }
}

public class LunchboxContentEatingProduction : LunchboxContent
{
    /// <summary>
    /// Used only for the dialog text, rounded to a whole number of seconds.
    /// </summary>
    private float _duration;
    private int _multiplier;

    public LunchboxContentEatingProduction(int weight, int videoBaseProbability, float duration, int multiplier)
        : base(weight, videoBaseProbability)
    {
        _duration = duration;
        _multiplier = multiplier;
    }

    public float duration
    {
        get { return _duration; }
    }

    public int multiplier
    {
        get { return _multiplier; }
    }
}

public class LunchboxContentIncomeAndEatingProduction : LunchboxContent
{
    /// <summary>
    /// Used only for the dialog text, rounded to a whole number of seconds.
    /// </summary>
    private float _duration;
    private int _multiplier;

    public LunchboxContentIncomeAndEatingProduction(int weight, int videoBaseProbability, float duration, int multiplier)
        : base(weight, videoBaseProbability)
    {
        _duration = duration;
        _multiplier = multiplier;
    }

    public float duration
    {
        get { return _duration; }
    }

    public int multiplier
    {
        get { return _multiplier; }
    }
}
