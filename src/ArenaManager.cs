/*
 * Inspector data for one arena: position objects, map centre and name.
 */
using UnityEngine;

public class ArenaManager : MonoBehaviour
{
	public GameObject[] positions;
	public GameObject mapCenter;
	public string ArenaName;	
}
