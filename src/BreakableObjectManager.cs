using UnityEngine;

public class BreakableObjectManager : MonoBehaviour {

	//We can use this variable to access this Method externaly from another script, hence repair all the objects
	public bool REPAIR = false; 
	//A reference to all of the breakable objects within our scene
	public GameObject[] BreakableObjects;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//Check if the variable is true, if so, invoke the command ResetObjects
		if(REPAIR == true)
		{
			// ResetObjects clears REPAIR, so setting it true triggers exactly one repair on the
			// next frame.
			ResetObjects();
		}
	}
	
	/// <summary>
	/// Skips unassigned or destroyed slots and objects without BreakableV2, and clears REPAIR even
	/// when called directly.
	/// </summary>
	public void ResetObjects()
	{
		//Go through all of the objects, one by one
		for(int i = 0; i < BreakableObjects.Length; i++)
		{
			//If the object in question is a breakable object, invoke 
			if(BreakableObjects[i] && BreakableObjects[i].GetComponent<BreakableV2>())
			{
				//invoke the script method to reset it
				BreakableObjects[i].GetComponent<BreakableV2>().Reset();
			}
		}
		//set this boolean false again
		REPAIR = false;
	}
}
