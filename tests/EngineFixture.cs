// Helper of the rule tests: the engine stand-in and UniRx's dispatcher are static, so tests run one
// at a time; a world is a small Services object (data, rooms, upgrades) read from the data below.
using System;
using System.IO;
using ScottGarland;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class EngineFixture
{
	static readonly string RoomsJson = @"[{'id':'a','display_name':'A','base_cost':10,'base_kps':10},
{'id':'b','display_name':'B','base_cost':'100','base_kps':100,'requirements':[{'class':'RequirementSetsubiCount','setsubi':'a','count':2}]}]".Replace('\'', '"');

	static readonly string UpgradesJson = @"[{'id':'teppan_1','display_name':'T1','cost':0,'abilities':[{'class':'AbilityTeppanLevel','level':1,'gyoza_count_per_tap':1}]},
{'id':'t2','display_name':'T2','cost':0,'abilities':[{'class':'AbilityTeppanLevel','level':2,'gyoza_count_per_tap':5,'income_bonus':50}]},
{'id':'x2','product_identifier':'x2','display_name':'X2','cost':5,'abilities':[{'class':'AbilitySetsubiIncomeBonus','setsubi':'a','bonus':2}],
 'requirements_to_buy':[{'class':'RequirementTapCount','count':3}],'requirements_to_reveal':[{'class':'RequirementHighestKcal','kcal':100}]},
{'id':'x3','display_name':'X3','cost':0,'abilities':[{'class':'AbilitySetsubiIncomeBonus','setsubi':'a','bonus':3},{'class':'AbilityIncomeBonus','bonus':10}],
 'requirements_to_buy':[{'class':'RequirementSetsubiCount','setsubi':'a'}]},
{'id':'p25','display_name':'P','cost':0,'abilities':[{'class':'AbilityIncomeBonus','bonus':25}],'requirements_to_reveal':[{'class':'RequirementUpgradeOwned','upgrade':'x3'}]},
{'id':'b9','display_name':'B9','cost':0,'abilities':[{'class':'AbilitySetsubiIncomeBonus','setsubi':'b','bonus':9}]}]".Replace('\'', '"');

	// A fresh persistent data folder for the given platform.
	public static string NewDataPath(RuntimePlatform platform = RuntimePlatform.LinuxEditor)
	{
		EngineHost.LogToConsole = false;
		var dir = Path.Combine(Path.GetTempPath(), "ruletests-" + Guid.NewGuid().ToString("N"));
		EngineHost.Setup(platform, dir);
		return dir;
	}

	// Builds objects as scene loading does: fields are set before any Awake.
	public static T Load<T>(Func<T> build)
	{
		var result = default(T);
		EngineHost.LoadScene(() => result = build());
		return result;
	}

	// main: tagged MainServices, with Income and the temporary income booster (they look it up).
	// sameDir: reads the save of the previous world instead of a fresh folder.
	public static Services NewWorld(bool main = false, bool sameDir = false)
	{
		if (!sameDir)
			NewDataPath();
		return Load(() =>
		{
			var go = new GameObject("World");
			var s = go.AddComponent<Services>();
			var json = go.AddComponent<JSONFile>();
			json.fileName = "save.json";
			go.AddComponent<GyozaData>()._json = json;
			go.AddComponent<SetsubisData>()._json = json;
			go.AddComponent<UpgradesData>()._json = json;
			go.AddComponent<StatsData>()._json = json;
			var rooms = go.AddComponent<Rooms>();
			rooms.json = new TextAsset(RoomsJson);
			rooms.services = s;
			var upgrades = go.AddComponent<Upgrades>();
			upgrades.json = new TextAsset(UpgradesJson);
			upgrades.services = s;
			if (main)
			{
				go.tag = "MainServices";
				go.AddComponent<Income>().services = s;
				new GameObject("Booster").AddComponent<TemporaryIncomeBooster>();
			}
			go.AddComponent<AddToServices>().services = s;
			return s;
		});
	}

	public static void Destroy(Component c) { UnityEngine.Object.DestroyImmediate(c.gameObject); }

	public static void Eq(string expected, BigInteger actual) { Assert.Equal(expected, actual.ToString()); }
}
