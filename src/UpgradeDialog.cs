/*
 * Dialog for one upgrade. Setting upgrade pushes into a reactive property, and Awake merges that
 * with upgrade, gyoza and store-fetch changes so that Redraw runs on any of them. Buying sends
 * "kakin" upgrades to a store product and all others to Upgrade.Buy, then closes the dialog.
 */
using UnityEngine;
using UniRx;
using System.Linq;

public class UpgradeDialog : MonoBehaviour {
	public AudioClip buySound;
	public AudioClip errorSound;
	public UISprite icon;
	public UILabel title;
	public UILabel description;
	public UILabel cost;
	public StateManager costIcon;
	public StateManager buy;

	/// <summary>
	/// Found on the object tagged "Store" during Awake, and used for product lookups and prices.
	/// </summary>
	IStore _store;

	ReactiveProperty<Upgrade> _upgrade = new ReactiveProperty<Upgrade>();
	public Upgrade upgrade {
		get { return _upgrade.Value; }
		set { _upgrade.Value = value; }
	}

	public void OnBuyClick() {
		if (upgrade == null) {
			SE.Play(errorSound);
			return;
		}
		// For "kakin" the dialog closes only when the store has the product; a missing product
		// plays the error sound and leaves the dialog open.
		if (upgrade.category == "kakin") {
			var storeProduct = _store.GetProduct(upgrade.productIdentifier);
			if (storeProduct != null) {
				storeProduct.Buy();
				DialogUtils.CloseDialog();
			}else {
				SE.Play(errorSound);
			}
			return;
		}
		if (upgrade.Buy()) {
			SE.Play(buySound);
		}else {
			SE.Play(errorSound);
		}
		// Other upgrades close the dialog whether the buy succeeded or not.
		DialogUtils.CloseDialog();
	}

	public void OnCloseClick() {
		DialogUtils.CloseDialog();
	}

	/// <summary>
	/// For store items the price comes from the product once the store is ready, with loading or
	/// error text otherwise. Other categories format the gyoza cost.
	/// </summary>
	string GetCostString() {
		if (upgrade.category == "kakin") {
			if (_store.isReadyToGetProducts) {
				var product = _store.GetProduct(upgrade.productIdentifier);
				return product != null ? product.price : "読み込みエラー";
			}else {
				return "読み込み中です……";
			}
		}else {
			return JapaneseNumberFormatter.FormatToJapaneseString(upgrade.cost);
		}
	}

	void Awake() {
		_store = (IStore) GameObject.FindWithTag("Store").GetComponent(typeof(IStore));
		Observable.Merge(
			_upgrade.AsUnitObservable(),
			Services.main.GetService<UpgradesData>().OnChanged(),
			Services.main.GetService<GyozaData>().OnChanged(),
			_store.OnFetched()
		).Subscribe(_ => {
			Redraw();
		}).AddTo(this);
	}

	void Redraw() {
		if (upgrade == null) return;
		icon.spriteName = upgrade.icon;
		if (upgrade.category == "kakin") {
			costIcon.ChangeState("Kakin");
		}else {
			costIcon.ChangeState("Gyoza");
		}

		if (upgrade.owned) {
			buy.ChangeState("Owned");
			title.text = upgrade.displayName;
			description.text = upgrade.description;
			cost.text = ": " + GetCostString();
			cost.color = Services.main.GetService<GyozaData>().gyozaCount >= upgrade.cost ? costColorEnough : costColorNotEnough;
		}else if (upgrade.IsBuyable()) {
			buy.ChangeState("Unlocked");
			title.text = upgrade.displayName;
			description.text = upgrade.description;
			cost.text = ": " + GetCostString();
			cost.color = Services.main.GetService<GyozaData>().gyozaCount >= upgrade.cost ? costColorEnough : costColorNotEnough;
		}else {
			buy.ChangeState("Locked");
			title.text = "???";
			description.text = string.Join("、", upgrade.requirementsToBuy.Select(r => r.GetDescription(Services.main)).ToArray()) + "でアンロック。";
			cost.text = ": ???";
			cost.color = costColorEnough;
		}
	}

	static Color costColorEnough {
		get { return new Color(246f/255f, 224f/255f, 5f/255f); }
	}

	static Color costColorNotEnough {
		get { return new Color(1f, 66f/255f, 66f/255f); }
	}
}
