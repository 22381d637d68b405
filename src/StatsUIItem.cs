/*
 * One statistics row: a name label and a value label that StatsUI fills in.
 */
using UnityEngine;

public class StatsUIItem : MonoBehaviour {
	public UILabel nameLabel;
	public UILabel valueLabel;
}
