/*
 * Every frame sets y between white (x at 0) and black (x at 100).
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    public float x;
    public Color y;

    private void Update()
    {
        y = Color.Lerp(Color.white, Color.black, x / 100);
    }
}
