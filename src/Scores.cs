/*
 * Holds one player's name and score for the results table.
 */
using UnityEngine;

public class Scores : MonoBehaviour
{
    public string pName;
    public int pScore;
}
