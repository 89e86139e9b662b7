/*
 * Swaps the car and arena shown in the menu, as a singleton. Start builds the car saved under
 * "selectcar" (0 if unset) and reads the arena saved under "gamearena". The plus and minus methods
 * step the ids with wrap-around. A car change hides the old car, shows a loading image, waits one
 * fixed step, then destroys the old car and instantiates the new prefab. IsInited blocks further
 * loads until that finishes.
 */
using System.Collections;
using UnityEngine;

public class ChangeItem : MonoBehaviour
{
	public static ChangeItem instance;

	public Transform transformPos;

	public int CurrentCarID;
	public int CurrentArenaID;

	bool IsInited = false;

	void Awake()
	{
		if (!instance)
		{
			instance = this;
		}
		else
		{
			Destroy(this);
		}	
	}

	void Start()
	{
		InitCars();
		InitArenas();
	}


	//自动车库
	#region Cars

	void InitCars()
	{
		CreateCar(SelectedCar);
	}

	public void LoadCar(int id)
	{
		if(CurrentCarID == id || IsInited)
			return;
			
		IsInited = true;
		StartCoroutine(StartLoading(id));
	}

	IEnumerator StartLoading(int id)
	{		
		ContentManager.instance.carCurrent.gameObject.SetActive(false);
		UIMenuManager.instance.imageLoadingCar.SetActive(true);

		yield return new WaitForFixedUpdate();

        Destroy(ContentManager.instance.carCurrent.gameObject);
        CreateCar(id);
	}

	void CreateCar(int id)
	{
        // Index NamesCar.Count, which CarPlus and CarMinus can reach, loads the "NEW" prefab
        // instead of a named one.
        var obj = Instantiate(Resources.Load("Prefabs/Vehicles/" + (id < ContentManager.NamesCar.Count ? ContentManager.NamesCar[id] : "NEW"))) as GameObject;

		UIMenuManager.instance.imageLoadingCar.SetActive(false);

		Rigidbody rb = obj.GetComponent<Rigidbody>();
		rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
        if (obj.GetComponent<RCCCarControllerV2>())
        {
            // hjRbs holds the bodies of the hinged parts. FinishHingeJoint adds them in its Awake
            // in the Menu scene, and Awake runs during Instantiate, so the list is already filled
            // here.
            foreach (var item in obj.GetComponent<RCCCarControllerV2>().hjRbs)
            {
                item.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
            }
        }

        ContentManager.instance.carCurrent = obj.transform;
		ContentManager.instance.carCurrent.position = transformPos.position;

		ContentManager.instance.carCurrent.SetParent(ContentManager.instance.transform);

		CurrentCarID = id;

		IsInited = false;

		UIMenuManager.instance.CarStatusButton();
	}

	public void CarPlus()
	{
		// Car ids run from 0 to Count inclusive: plus from Count wraps to 0, and minus from 0 goes
		// to Count.
		LoadCar(CurrentCarID < ContentManager.NamesCar.Count ? CurrentCarID + 1 : 0);
	}

	public void CarMinus()
	{
		LoadCar(CurrentCarID > 0 ? CurrentCarID - 1 : ContentManager.NamesCar.Count);
	}

	int SelectedCar { get { return PlayerPrefs.GetInt("selectcar"); } }

	#endregion

	//自动选择场景
	#region Arenas 

	int SelectedArena  {get{return PlayerPrefs.GetInt("gamearena");}}

	void InitArenas()
	{
		CurrentArenaID = SelectedArena;

        UIMenuManager.instance.ArenaStatusButton();
	}

	public void ArenaPlus()
	{
		// With 6 arenas, plus from 5 wraps to 0 and minus from 0 wraps to 5.
		ArenaSet(CurrentArenaID < ContentManager.instance.arenas.Length - 1 ? CurrentArenaID + 1 : 0);
	}

	public void ArenaMinus()
	{
		ArenaSet(CurrentArenaID > 0 ? CurrentArenaID - 1 : ContentManager.instance.arenas.Length - 1);
	}

	public void ArenaSet(int id)
	{
		if(CurrentArenaID == id)
			return;

		CurrentArenaID = id;

		UIMenuManager.instance.ArenaStatusButton();
	}

	#endregion

	[ContextMenu("RUN")]
	void RUN()
	{
		PlayerPrefs.DeleteKey("noads");
	}	
}
