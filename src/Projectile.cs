using UnityEngine;

/// <summary>
/// Destroyed on the first frame after its five-second timer reaches zero.
/// </summary>
public class Projectile : MonoBehaviour {

	//internal variable to keep track of the projectile
	private float timer;

	// Use this for initialization
	void Start () {
		//What this simply does, is ensure that the projectile exists for no more than 5 seconds (we can change this, by modifying the timer number)
		timer = 5.0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//if the timer is still greater than 0, decrement the timer down. (ie, counting downwards in seconds)
		if(timer > 0.0f)
		{
			// Scaled time, so with timeScale at 0 the projectile never expires.
			timer -= Time.deltaTime;
		}else
		{
			//Once the timer reaches Zero, destroy the Projectile
			Destroy(gameObject);
		}
	}
}
