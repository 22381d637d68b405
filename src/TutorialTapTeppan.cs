/*
 * Runs the first tutorial step. On the Home view it shows a message built with requiredTapCount
 * and points the arrow at the teppan; once enough taps are counted, it hides the arrow, shows a
 * follow-up message and moves the tutorial to BuySetsubi.
 */
using UnityEngine;
using System;
using System.Linq;
using UniRx;

public class TutorialTapTeppan : MonoBehaviour, IStateListener
{
	public StateManager tutorial;
	public StateManager views;

	public void OnEnter()
	{
		Services.main.GetService<TutorialData>().state = "TapTeppan";

		if (views.currentStateName == "Home")
		{
			OnHome();
		}
		else
		{
			views.ChangeState("Home").Subscribe(_ => OnHome()).AddTo(_disposeOnExit);
		}
	}
	
	public void OnExit()
	{ 
		_disposeOnExit.Dispose();
		_disposeOnExit.Clear();
	}

	private void OnHome()
	{
		TutorialGuide guide = TutorialGuide.current;
		TutorialArrow arrow = Services.main.GetService<TutorialArrow>();
		StatsData statsData = Services.main.GetService<StatsData>();
		const int requiredTapCount = 15;
			
		// 最初から鉄板が選択されている場合にタップ回数が足りてしまわないように、
		// 現在のタップ回数を記憶しておく
		int tapCount = Services.main.GetService<StatsData>().tapCount;
		// Counts only taps made since entering: with 40 stored taps, for example, done fires on
		// the first change at which tapCount reaches 55.
		IObservable<int> done = statsData.OnChanged().Select(_ => statsData.tapCount - tapCount)
			.Where(x => x >= requiredTapCount).First();
		
		guide.ShowMessage(string.Format("まずは鉄板をタップして、\n餃子くんを{0}回焼いてみよう！", requiredTapCount),
			new Vector3(0f, -300f));
		arrow.ShowWithSnap("Teppan");
		
		done.Do(_ => arrow.Hide()).SelectMany(_ => guide.ShowMessage("この調子でどんどん餃子くんを増やしてね。", new Vector3(0f, -300f), "次へ"))
			.Subscribe(_ => tutorial.ChangeState("BuySetsubi")).AddTo(_disposeOnExit);
	}

	private CompositeDisposable _disposeOnExit = new CompositeDisposable();
}
