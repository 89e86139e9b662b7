/*
 * Makes a hinged car part come loose in stages as it is hit. Awake saves the hinge limits and
 * locks them to zero. Each collision or trigger entry then calls DamageSystem, which first frees
 * the swing, then makes the joint breakable, then detaches the part. Once the car's isBoom is set,
 * Update throws the part off instead. In the Menu scene all damage is skipped and the part's body
 * is registered in the car's hjRbs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinishHingeJoint : MonoBehaviour
{
    private HingeJoint HJ;
    private JointLimits limit;
    private float startMin;
    private float startMax;
    float speedBoom;
    
    int damageLevel;
    public Collider[] ignorColliders;
    MeshCollider MC;
    public bool isWings;
    public bool isCrashed = false;
    public bool AlwaysOnCar;

    RCCCarControllerV2 CarControlScript;
    Rigidbody rb;

    void Awake()
    {
        // 车体必备的
        rb = GetComponent<Rigidbody>();
        CarControlScript = GetComponentInParent<RCCCarControllerV2>();

        if(SceneManager.GetActiveScene().name == "Menu")
        {
            CarControlScript.hjRbs.Add(rb);   
        }

        damageLevel = 0;

        HJ = GetComponent<HingeJoint>();

        startMin = HJ.limits.min;
        startMax = HJ.limits.max;

        // Zero min and max hold the part rigid until the first hit restores startMin and startMax.
        limit.min = 0;
        limit.max = 0;

        HJ.limits = limit;

        if(isWings)
        {
            MC = GetComponent<MeshCollider>();
            // Wing colliders start as triggers, so hits on them reach OnTriggerEnter instead of
            // colliding. CrashCarAfterBoom turns them solid again.
            MC.isTrigger = true;
        }

        foreach (var item in ignorColliders)
        {
            Physics.IgnoreCollision(item.GetComponent<MeshCollider>(), GetComponent<MeshCollider>());
        }

        speedBoom = 45;

        if(SceneManager.GetActiveScene().name == "test")
            DamageSystem();
    }

    void OnCollisionEnter(Collision collision)
    {
        DamageSystem();
    }

    void OnTriggerEnter()
    {
        DamageSystem();
    }

    void Update()
    {
        if(SceneManager.GetActiveScene().name == "Menu")
        {
            return;
        }

        if(CarControlScript.isBoom && !isCrashed)
        {
            StartCoroutine("CrashCarAfterBoom");
        }
    }

    public void DamageSystem()
	{
        if(SceneManager.GetActiveScene().name == "Menu")
        {
            return;
        }

		if(!isCrashed)
		{
			switch (damageLevel)
			{
				case 0:
					limit.min = startMin;
					limit.max = startMax;

					HJ.limits = limit;
					damageLevel++;
					break;
				case 1:
                    // AlwaysOnCar parts stay at this stage for good, so later hits never detach
                    // them.
                    if(!AlwaysOnCar) {
                        rb.interpolation = RigidbodyInterpolation.Interpolate;
                        // A breakForce of 150 lets the physics engine break the joint once the
                        // force on it goes past 150, even before the next hit.
                        HJ.breakForce = 150;
                        damageLevel++;
                    }
					
					break;
				default:
					Destroy(HJ);

					transform.SetParent(null);

					Destroy(this);
					break;
			}
		}
	}

    /// <summary>
    /// Update starts this on every frame until isCrashed, so the detached part rises by
    /// speedBoom*deltaTime a frame, slower each time. The first run to end, 0.5 s on, gives the part
    /// a random rotation and removes this component, which ends the other runs.
    /// </summary>
    public IEnumerator CrashCarAfterBoom()
    {
        if(HJ)
        {
            Destroy(HJ);   
        }

        if(isWings)
            MC.isTrigger = false;

        transform.SetParent(null);   
        transform.Translate(new Vector3(0,speedBoom,0) * Time.deltaTime);   
        speedBoom--;
        yield return new WaitForSeconds(0.5f);
        transform.localRotation = Quaternion.Euler(Random.Range(0,359),Random.Range(0,359),Random.Range(0,359));
        isCrashed = true; 
        Destroy(this);
    }
}
