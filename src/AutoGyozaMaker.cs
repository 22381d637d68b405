/*
 * Places gyoza automatically at a pace that rises with the number of digits in income, and waits
 * frame by frame while income is below one.
 */
using UnityEngine;
using System.Collections;

public class AutoGyozaMaker : MonoBehaviour
{
    public GyozaMakerUI gyozaMaker;

    void OnEnable()
    {
        StartCoroutine("PutGyoza");
    }

    IEnumerator PutGyoza()
    {
        while (true) {
            var income = Services.main.GetService<Income>().income;
            if (income < 1) {
                yield return null;
                continue;
            }

            // Income 5 has one digit, so speed is 0.2 and the wait is 5s. Income 12345 waits 1s,
            // and 25 or more digits clamp the wait to 0.2s.
            var speed = income.ToString().Length * 0.2f;
            yield return new WaitForSeconds(Mathf.Clamp(1f / speed, 0.2f, 5f));

            gyozaMaker.PutGyoza();
        }
    }
}
