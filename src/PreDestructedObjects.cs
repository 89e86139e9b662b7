/*
 * Turns a model into breakable pieces. At start, every mesh under the object gets a kinematic
 * Rigidbody and a ChildCollider that points back here, so the pieces hold still. The first
 * collision passed to OnCollisionEnterEvent by a body faster than collisionForce sets every piece
 * free under physics, and this happens only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreDestructedObjects : MonoBehaviour
{
	[HideInInspector]
	public List<Transform> transforms;
	[HideInInspector]
	public List<Rigidbody> rigids;
	private bool broken = false;
	public float destructionTime;
	public float collisionForce = 3;

	void Start()
	{
		Init();
	}

	void Init()
	{
		if (this.gameObject.GetComponent<MeshRenderer>())
		{
			transforms.Add(this.gameObject.GetComponent<Transform>());
		}
		MeshRenderer[] meshes = this.gameObject.GetComponentsInChildren<MeshRenderer>();
		if (meshes.Length > 0)
		{
			foreach (MeshRenderer mesh in meshes)
			{
				transforms.Add(mesh.transform);
			}
		}
		foreach (Transform trans in transforms)
		{
			if (!trans.GetComponent<Rigidbody>())
			{
				trans.gameObject.AddComponent<Rigidbody>();
			}
			rigids.Add(trans.GetComponent<Rigidbody>());
			if (!trans.gameObject.GetComponent<Collider>())
			{
				MeshCollider animWithCollider = trans.gameObject.AddComponent<MeshCollider>();
				// Convex is needed because Unity lets only non-kinematic rigidbodies use convex
				// mesh colliders, and these bodies turn non-kinematic when the object breaks.
				animWithCollider.convex = true;
			}
			ChildCollider animWithScript = trans.gameObject.AddComponent<ChildCollider>();
			animWithScript.destructionController = this;
		}
		foreach (Rigidbody rigid in rigids)
		{
			rigid.mass = 10;
			rigid.isKinematic = true;
		}
	}

	public void OnCollisionEnterEvent(Collision other)
	{
		if (broken == false)
		{
			Rigidbody otherRigid = other.gameObject.GetComponent<Rigidbody>();
			if (otherRigid)
			{
				print(otherRigid.name + " " + otherRigid.velocity.magnitude);
				// Only the other body's own speed counts: with the default 3, a body at 2.5 units
				// per second leaves the object whole and one at 4 breaks it.
				if(otherRigid.velocity.magnitude > collisionForce)
				{
					foreach (Rigidbody rigid in rigids)
					{
						rigid.isKinematic = false;
						if(destructionTime != 0)
						{
							// A destructionTime of zero keeps the pieces for good.
							Destroy(rigid.gameObject, destructionTime);
						}
					}
					broken = true;
				}
			}
		}
	}
}
