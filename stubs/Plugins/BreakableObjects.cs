// Stand-in for the breakable objects asset (BreakableV2): an object that breaks when something
// hits it and is mended by Reset. Its fractured pieces are not simulated.
using UnityEngine;

public class BreakableV2 : MonoBehaviour {
    public bool isBroken;

    void OnCollisionEnter(Collision collision) {
        isBroken = true;
    }

    /// <summary>Mends the object.</summary>
    public void Reset() {
        isBroken = false;
    }
}
