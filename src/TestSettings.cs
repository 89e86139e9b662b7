/*
 * A MonoBehaviour whose Start and Update have empty bodies.
 */
using UnityEngine;

public class TestSettings : MonoBehaviour
{
    void Start ()
    {
		
	}
	

	void Update ()
    {
		
	}
}
