/*
 * On entry, switches the StateManager of the object tagged Tutorial to the state stored in
 * TutorialData.
 */
using UnityEngine;

public class StartTutorial : MonoBehaviour, IStateListener
{
	public void OnEnter()
	{
		StateManager stateMng = GameObject.FindWithTag("Tutorial").GetComponent<StateManager>(); 
		stateMng.ChangeState(Services.main.GetService<TutorialData>().state);
	}
	
	public void OnExit()
	{ }
}
