/*
 * On entry, records Complete in TutorialData and switches the views back to Home.
 */
using UnityEngine;

public class TutorialComplete : MonoBehaviour, IStateListener
{
	public StateManager views;

	public void OnEnter()
	{
		Services.main.GetService<TutorialData>().state = "Complete";
		views.ChangeState("Home");
	}
	
	public void OnExit()
	{ }
}
