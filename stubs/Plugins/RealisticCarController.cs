// Stand-in for the Realistic Car Controller package (derby edition) and its radar: the parts the
// game reads and writes. Nothing drives, damages or steers the cars here; the host or a test sets
// the values the package would.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS8981 // the package names its radar class in lower case

public class RCCCarControllerV2 : MonoBehaviour {
    // Labels above the car, arrows pointing at it, derby behaviour, and the player's health bar.
    public bool isNames, isArrows, DerbyMode, enableBar, restartDashBoard;
    public string playerName;
    public Scrollbar HealthBar;
    /// <summary>The car's health as a bar size, 0..1.</summary>
    public float size = 1f;

    // On-screen controls.
    public bool mobileController;
    public RCCUIController gasPedalUI, brakePedalUI, leftArrowUI, rightArrowUI;
    /// <summary>The car's own UI (name plate first).</summary>
    public GameObject[] UIobjs = new GameObject[0];

    public float maxSoundVolume = 1f;
    public AudioSource skidSound, engineSound;

    /// <summary>Seconds the derby timer of this car has run.</summary>
    public float carTimeTimer;
    /// <summary>The car's default chase camera distance, height and angle.</summary>
    public float CamSetD = 6f, CamSetH = 2f, CamSetA;

    /// <summary>Set when the car has blown up.</summary>
    public bool isBoom;
    /// <summary>The bodies of the car's hinged parts (doors, hood); FinishHingeJoint adds them.</summary>
    public List<Rigidbody> hjRbs = new List<Rigidbody>();
}

/// <summary>An on-screen pedal or steering button.</summary>
public class RCCUIController : MonoBehaviour {
    public bool pressing;
}

/// <summary>Hands the car the camera follows to the package's camera scripts.</summary>
public class RCCCamManager : MonoBehaviour {
    public Transform target;
}

/// <summary>The minimap radar, centred on its main target.</summary>
public class radar : MonoBehaviour {
    public GameObject mainTarget;
}
