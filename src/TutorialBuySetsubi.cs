/*
 * Runs the tutorial step that guides the player to buy a setsubi. It records the step in
 * TutorialData, makes sure the Home view is showing, and then points the arrow at the first room's
 * add button or at an open setsubi dialog's buy button until the completion stream fires.
 * Completion hides the arrow, shows a final message and moves the tutorial to Complete. Every
 * subscription goes into one CompositeDisposable that is disposed in OnExit.
 */
using UnityEngine;
using System;
using System.Linq;
using UniRx;
using UniRx.Triggers;

public class TutorialBuySetsubi : MonoBehaviour, IStateListener
{
	public StateManager tutorial;
	public StateManager views;

	public void OnEnter()
	{
		Services.main.GetService<TutorialData>().state = "BuySetsubi";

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
		SetsubisData setsubisData = Services.main.GetService<SetsubisData>();
		
		// The step counts as done the first time the "rice" setsubi count is at least 1.
		IObservable<SetsubisData.Setsubi> changed = setsubisData.OnChanged().Select(_ => setsubisData.GetSetsubi("rice"))
			.Where(x => x.count >= 1).First();

		// The leading Return places the arrow immediately, and each dialog close points it at the
		// first room's add button again; events where rooms is null are skipped.
		Observable.Merge(Observable.Return(Unit.Default), DialogUtils.ObserveDialogClose()).TakeUntil(changed)
			.Select(_ => GameObject.FindWithTag("RoomListUI").GetComponent<RoomListUI>())
			.Where(list => list.rooms != null).Subscribe(list => arrow.ShowWithSnap(list.rooms[0].addButton.transform))
			.AddTo(_disposeOnExit);

		DialogUtils.ObserveDialogOpen().TakeUntil(changed).Select(dialog => dialog.GetComponent<SetsubiDialog>())
			.Where(dialog => dialog).Subscribe(dialog => arrow.ShowWithSnap(dialog.buyButton.transform))
			.AddTo(_disposeOnExit);

		changed.Subscribe(_ => arrow.Hide()).AddTo(_disposeOnExit);
		
		// SelectMany chains the observable returned by ShowMessage, so Complete is entered when
		// that observable emits rather than when the count changes.
		changed.SelectMany(_ => guide.ShowMessage("これで、自動的に餃子くんが増えるようになったよ。\nこの調子でどんどん餃子くんを増やしてね。", new Vector3(0, 350), "完了"))
			.Subscribe(_ => tutorial.ChangeState("Complete")).AddTo(_disposeOnExit);

		guide.ShowMessage("次は、餃子くんを増やすための\n「設備」を買ってみよう。\n下の「＋」ボタンをタップしてみてね。", new Vector3(0, 350));
	}

	private CompositeDisposable _disposeOnExit = new CompositeDisposable();
}
