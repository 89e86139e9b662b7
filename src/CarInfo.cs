/*
 * Holds one integer Cost, set per object in the inspector.
 */
using UnityEngine;

public class CarInfo : MonoBehaviour
{
	public int Cost;	
}
