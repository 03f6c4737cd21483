using UnityEngine;

/// <summary>
/// Kills any sheep entering this trigger with the style set in the inspector.
/// </summary>
public class MinionKiller : MonoBehaviour 
{
	public MinionDeath.MinionMortalities deathStyle;


	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnTriggerEnter (Collider other)
	{
		MinionBehaviour minion = other.GetComponent<MinionBehaviour>();

		if(minion != null)
		{
			minion.Die(deathStyle);
		}
	}

}
