/*
 * Keeps the hourly income and the counts shown on screen up to date. Each is computed lazily
 * through LazyProperty and recomputed after the facility, upgrade or temporary-booster data
 * change. A count-down timer drives the real gain: each time it hits zero, one income is added to
 * GyozaData and saved. Between gains, the display values add a share of income that grows with the
 * timer's elapsed fraction, so the counter rises smoothly.
 */
using System;
using ScottGarland;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class Income : MonoBehaviour
{
	public Services services;

	LazyProperty<BigInteger> _income;

	/// <summary>
	/// Gets the income. シームレスじゃないので、updateで更新する場合としない場合がある。
	/// </summary>
	/// <value>The income.</value>
	public BigInteger income {
		get {
			if (_income == null) {
				// Recomputed only on the first read after a change, so the Rooms, level and
				// booster lookups don't run on every access.
				_income = new LazyProperty<BigInteger> (() => {
					_logger.Debug ("Refresh Income.income.", this);
					// 時給 = 群のいちじかん * レベルボーナス倍率 * 一時的ボーナス倍率
					var perHour = services.GetService<Rooms> ().income;
					perHour = TeppanLevel.CurrentTeppanLevel (services.GetService<Upgrades> ()).Value.incomeBonus.Apply (perHour);
					perHour = services.GetService<TemporaryIncomeBooster> ().bonus.Apply (perHour);
					return perHour;
				}, onIncomeModified);
			}

			return _income.Value;
		}
	}


	// シームレス
	LazyProperty<BigInteger> _displayGyozaCount;

	/// <summary>
	/// Gets the 表示餃子数. シームレスなので、updateで更新するのは無理。
	/// </summary>
	/// <value>The display餃子数.</value>
	public BigInteger displayGyozaCount {
		get {
			if (_displayGyozaCount == null) {
				// Also invalidated by every Update frame, so each frame's first read picks up the
				// new timer position.
				_displayGyozaCount = new LazyProperty<BigInteger> (() => {
					return services.GetService<GyozaData> ().gyozaCount + seamlessIncomeDelta;
				}, Observable.Merge (
					onIncomeModified,
					this.UpdateAsObservable ()));
			}
			return _displayGyozaCount.Value;
		}
	}

	BigInteger seamlessIncomeDelta {
		get {
			/*
			(開始値(前回セーブ時の値)) + seamlessIncomeDelta == 集金直前の値
			紙コップタイマーは0から刻んでいるので、
			開始値(前回セーブ時の値)) + seamlessIncomeDelta == income * ((開始秒数 - 残り秒数) / 60秒)
			になるように、seamlessIncomeDelta(の分子だけ)を計算する。
			*/
			var estimateCupSize = income * BigInteger.Parse (Mathf.RoundToInt ((_timer.startTime - _timer.current) * 60).ToString ());
			return estimateCupSize / new BigInteger (60);
		}
	}

	static UniRx.Diagnostics.Logger _logger = new UniRx.Diagnostics.Logger ("Income");


	IObservable<Unit> onIncomeModified {
		get {
			return Observable.Merge (
				services.GetService<SetsubisData> ().OnChanged (),
				services.GetService<UpgradesData> ().OnChanged (),
				services.GetService<TemporaryIncomeBooster> ().onChanged
			);
		}
	}

	/// <summary>
	/// Gets the 累積餃子数. シームレスで増える. displayGyozaCountより小さいことはないという不変条件.
	/// </summary>
	/// <value>The 累積餃子数.</value>
	public BigInteger displayAccumulativeGyozaCount {
		get {
			// Uses Services.main rather than the services field, unlike the other members.
			return Max (Services.main.GetService<GyozaData> ().accumulativeGyozaCount + seamlessIncomeDelta, displayGyozaCount);
		}
	}

	/// <summary>
	/// Gets the 最高餃子数. シームレスで増える. displayGyozaCountより小さいことはないという不変条件.
	/// </summary>
	/// <value>The 最高餃子数.</value>
	public BigInteger displayHighestGyozaCount {
		get {
			return Max (Services.main.GetService<GyozaData> ().highestGyozaCount, displayGyozaCount);
		}
	}

	/// <summary>
	/// 当ゲームのバックグラウンドで増える餃子数を計算する.
	/// </summary>
	public BigInteger ComputeBackgroundIncomeForTime (TimeSpan elapsed)
	{
		var oneHourIncome = services.GetService<Rooms> ().income;

		// 0 ~ 4h 30sec
		if (elapsed.TotalHours <= 4) {
			// Each branch's offset equals the previous branch's value at its upper bound, so the
			// result rises without jumps. At 4h, 14400 / 30 = 480 and 14400 / 60 + 240 = 480. Past
			// 48h the multiplier stops at 1200 (172800 / 720 + 960). Only Rooms income is used,
			// with no level or booster bonus.
			return oneHourIncome * (ulong)(elapsed.TotalSeconds / 30);
		}

		// 4 ~ 8h 60sec
		if (elapsed.TotalHours <= 8) {
			return oneHourIncome * ((ulong)(elapsed.TotalSeconds / 60) + 240);
		}

		// 8 ~ 12h 100sec
		if (elapsed.TotalHours <= 12) {
			return oneHourIncome * ((ulong)(elapsed.TotalSeconds / 100) + 432);
		}

		// 12 ~ 24h 200sec
		if (elapsed.TotalHours <= 24) {
			return oneHourIncome * ((ulong)(elapsed.TotalSeconds / 200) + 648);
		}

		// 24 ~ 48h 720sec
		if (elapsed.TotalHours <= 48) {
			return oneHourIncome * ((ulong)(elapsed.TotalSeconds / 720) + 960);
		}

		// 48h ~
		return oneHourIncome * 1200;
	}

	//
	//	一時ボーナスの倍率を、餃子の海ゲージ倍率、小組み・大組み刀の倍率の計算時に除外するために利用する。
	//
	public BigInteger GetIncomeExceptTemporaryBonus ()
	{
		// Same chain as income, minus the temporary booster. It is not cached, so each call runs
		// the lookups again.
		var perHour = services.GetService<Rooms> ().income;
		perHour = TeppanLevel.CurrentTeppanLevel (services.GetService<Upgrades> ()).Value.incomeBonus.Apply (perHour);
		return perHour;
	}


	static BigInteger Max (BigInteger a, BigInteger b)
	{
		return (a >= b ? a : b);
	}
	
	
	CountDownTimer _timer;

	void Start ()
	{
		// _timer is first set here, so reading the display properties before Start finds no timer.
		_timer = CountDownTimer.StartNew (1);
	}

	void Update ()
	{
		if (_timer.isZero) {
			var gyozaData = services.GetService<GyozaData> ();
			// Saved right after every gain, so at most the timer's current cycle is lost on exit.
			gyozaData.Gain (income);
			gyozaData.Save ();

			_timer.Restart (1);
		}
	}
}
