// Rules of what a part leaves running once it is gone: a destroyed enemy's timers, a lunch box
// video that is closed unfinished.
using UnityEngine;
using Xunit;
using static EngineFixture;

public class RulesLifetimes
{
	[Fact]
	public void ADestroyedEnemyNoLongerAttacks()
	{
		var w = NewWorld();
		var g = w.GetService<GyozaData>();
		g.Gain(1000);
		var enemy = Load(() =>
		{
			w.gameObject.tag = "MainServices";
			var types = w.gameObject.AddComponent<EnemyTypes>();
			// There is one enemy type with a damage of 100, one attack and a cooldown of 1; the
			// single quotes are swapped for double quotes to make valid JSON.
			types.json = new TextAsset("[{'id':'e','display_name':'E','permil_damage':100,'attack_count':1,'attack_cooldown':1}]".Replace('\'', '"'));
			w.AddService(types);
			var e = new GameObject("Enemy").AddComponent<Enemy>();
			e.services = w;
			return e;
		});
		enemy.ForceRespawn();
		Destroy(enemy);
		// After the enemy is destroyed, two seconds give any attack timer it left running time to
		// fire; an unchanged count of 1000 shows that none did.
		EngineHost.RunSeconds(2);
		Eq("1000", g.gyozaCount);
		Destroy(w);
	}

	[Fact]
	public void ALunchboxVideoClosedUnfinishedDetachesItsHandler()
	{
		NewDataPath();
		var dialog = Load(() =>
		{
			// The dialog's scene lookups find these tagged objects; they are destroyed immediately
			// at the end so that later lookups by tag do not find them.
			new GameObject("Bgm", typeof(StateManager)).tag = "Bgm";
			new GameObject("Blocker", typeof(CloseDialogOnClick)).tag = "TouchBlockerBehindDialog";
			var d = new GameObject("Lunchbox").AddComponent<LunchboxDialog>();
			d.closeButton = new GameObject("Close");
			d.closeButton.transform.SetParent(d.transform, false);
			d.buttons = d.gameObject.AddComponent<StateManager>();
			foreach (var n in new[] { "Unwatched", "Watching" })
			{
				var s = new GameObject(n);
				s.transform.SetParent(d.transform, false);
				// The states are added in order, with Unwatched first and Watching second.
				d.buttons.states.Add(s);
			}
			return d;
		});
		dialog.OnWatchClick();
		((ITapjoyEvent)dialog).ContentDidDisappear(null);
		// Closing before the video finished must clear the completion handler and return the
		// buttons to Unwatched.
		Assert.Null(TapjoyPlugin.videoAdCompleted);
		Assert.Equal("Unwatched", dialog.buttons.currentStateName);
		// the stand-in's answers to the request still come
		EngineHost.RunFrames(3);
		foreach (var tag in new[] { "Bgm", "TouchBlockerBehindDialog" })
			Object.DestroyImmediate(GameObject.FindWithTag(tag));
		Destroy(dialog);
	}
}
