/*
 * Spins each target every frame by Speed degrees about a local axis chosen by its AxisXYZ entry,
 * so the turn rate depends on frame rate.
 */
using UnityEngine;
/*---------------------Обьекты вращающиеся на заднем фоне -----------*/
public class ObjectRotate : MonoBehaviour
{
    public Transform[] Targets;
    /// <summary>
    /// Read by the same index as Targets, so it needs at least as many entries.
    /// </summary>
    public string[] AxisXYZ;
    public float Speed;
    Quaternion[] rotate;

    void Start ()
    {
        rotate = new Quaternion[Targets.Length];
	}
	
	// Update is called once per frame
	void Update ()
    {
        for (int k = 0; k < Targets.Length; k++)
        {
            if (AxisXYZ[k] == "X") rotate[k] = Quaternion.Euler(Speed, 0, 0);
            if (AxisXYZ[k] == "Y") rotate[k] = Quaternion.Euler(0, Speed, 0);
            if (AxisXYZ[k] == "Z") rotate[k] = Quaternion.Euler(0, 0, Speed);
            // Multiplying on the right turns the target about its own local axis.
            Targets[k].rotation = Targets[k].rotation * rotate[k];
        }
	}
}
