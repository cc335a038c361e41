using UnityEngine;

/// <summary>
/// Tells the page the level KartStol puts in Action_Send, once each time it changes.
/// </summary>
public class Violetta_Send : MonoBehaviour
{
	public int Action_Send;
	int sent;

	void Update()
	{
		if (Action_Send != sent)
		{
			sent = Action_Send;
			Application.ExternalCall("violetta_level", Action_Send);
		}
	}
}
