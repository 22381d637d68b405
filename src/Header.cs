/*
 * Every frame, writes the displayed gyoza count and the per-second income into the two header
 * labels as Japanese-unit numbers.
 */
using UnityEngine;

public class Header : MonoBehaviour
{
    public UILabel kcalLabel;

    public UILabel kpsLabel;

    // Update is called once per frame
    private void Update()
    {
        var income = Services.main.GetService<Income>();
        this.kcalLabel.text = string.Format("{0}個", JapaneseNumberFormatter.FormatToJapaneseString(income.displayGyozaCount, 3));
        this.kpsLabel.text = string.Format("+{0}個/秒", JapaneseNumberFormatter.FormatToJapaneseString(income.income, 2));
    }
}
