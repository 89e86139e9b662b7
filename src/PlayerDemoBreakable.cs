using UnityEngine;

/// <summary>
/// The projectile prefab must carry a Rigidbody, because the force is added to it without a check.
/// </summary>
public class PlayerDemoBreakable : MonoBehaviour {
	//A texture to represent a simple crosshair
	public Texture2D crosshair;
	
	//A reference to the Projectile Object
	public Transform projectile;
	
	/// <summary>
	/// Must hold a BreakableObjectManager; only the Transform itself is null-checked before [R]
	/// calls ResetObjects.
	/// </summary>
	public Transform managerObject;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	//Check for input {Fire 1 is left Mouse button Input}
	if(Input.GetButtonDown("Fire1") == true)
	{
		//instantiate the projectile instantly in front of the main camera (all you are doing is placing the clone of the projectile object in the scene, and in a intellegent way), and then linking the projectile instance to a variable, to store its reference in the scene.
		Transform shot = (Transform)Instantiate(projectile, transform.position + (transform.forward * 1.0f), transform.rotation);
		//Then get its rigidbody instance and add "extra" force, because, even though it was instantiated relative to the camera, might not traveling fast enough. (or how you intend it to)
		shot.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 20000.0f);
	}
	
	//pressing the [R] key, we can invoke the reset method located from within the manager class
	if(Input.GetKeyDown(KeyCode.R))
	{
		//Check that the manager script referance is NOT null (ie it is not empty)
		if(managerObject != null)
		{
			//if it's not null, we want to get the script directly as a component
			managerObject.GetComponent<BreakableObjectManager>().ResetObjects();
		}
	}
	}
	
	/// <summary>
	/// Half of the 50-pixel size is subtracted so the texture is centered; at 1920x1080 the rect
	/// starts at (935, 515).
	/// </summary>
	void OnGUI()
	{
		///center the crosshair onto the center of the scene view.
		GUI.DrawTexture(new Rect((Screen.width * 0.5f) - 25.0f, (Screen.height * 0.5f) - 25.0f, 50, 50), crosshair);
	}
}
