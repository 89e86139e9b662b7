/*
 * Builds small scenes by hand to check breakable car parts, a pre-broken prop and the breakable
 * demo. Each builder runs inside the TestGame.Scene callback and stores what it made in static
 * fields, which the test body then drives with EngineHost.Collide, Frame, Run and input calls. A
 * destroyed component is checked with == null and not Assert.Null, since a destroyed Unity object
 * is still a live reference that only Unity's overloaded == reports as null. The static fields are
 * overwritten by every builder call, so each test must build its own scene before reading them.
 */
using UnityEngine;
using Xunit;

/// <summary>J18 car parts on hinges, J19 pre-destructed props, J20 the breakable demo.</summary>
public class DestructionTests
{
    static FinishHingeJoint door;
    static RCCCarControllerV2 car;

    /// <summary>
    /// Builds a car body with a child door on a hinge allowing -60 to 0 degrees. The door has a
    /// MeshCollider and the FinishHingeJoint under test, which gets the two flags passed in.
    /// </summary>
    static void Car(bool alwaysOnCar = false, bool isWings = false)
    {
        var body = new GameObject("Car");
        body.AddComponent<Rigidbody>();
        car = body.AddComponent<RCCCarControllerV2>();
        var part = new GameObject("Door");
        part.transform.SetParent(body.transform);
        part.AddComponent<Rigidbody>();
        part.AddComponent<HingeJoint>().limits = new JointLimits { min = -60, max = 0 };
        part.AddComponent<MeshCollider>();
        door = part.AddComponent<FinishHingeJoint>();
        door.AlwaysOnCar = alwaysOnCar;
        door.isWings = isWings;
    }

    static HingeJoint Hinge { get { return door.GetComponent<HingeJoint>(); } }

    [Fact]
    public void HingedPartSwingsThenBreaksLooseThenComesOff()
    {
        TestGame.Scene("Game", () => Car());
        EngineHost.Frame();
        // After the first frame the hinge is held shut (min 0). The first hit frees the swing back
        // to -60, the second sets a break force of 150 and interpolation, and the third detaches
        // the part.
        Assert.Equal(0, Hinge.limits.min);

        EngineHost.Collide(door.gameObject, car.gameObject);
        Assert.Equal(-60, Hinge.limits.min);
        EngineHost.Collide(door.gameObject, car.gameObject);
        Assert.Equal(150, Hinge.breakForce);
        Assert.Equal(RigidbodyInterpolation.Interpolate, door.GetComponent<Rigidbody>().interpolation);
        GameObject part = door.gameObject;
        EngineHost.Collide(part, car.gameObject);
        // The extra frame lets the detach and the destruction of the joint and component take
        // effect before the checks.
        EngineHost.Frame();
        Assert.Null(part.transform.parent);
        Assert.True(part.GetComponent<HingeJoint>() == null);
        Assert.True(door == null);
    }

    [Fact]
    public void PartsStayOnUntilTheBoomThenFlyOff()
    {
        TestGame.Scene("Game", () => Car(isWings: true));
        // A wing part stays parented with its collider as a trigger until the car's isBoom flag is
        // set. Then it is unparented with a solid collider on the next frame and is gone within
        // 0.6 s.
        EngineHost.Run(1);
        Assert.Equal(car.transform, door.transform.parent);
        Assert.True(door.GetComponent<MeshCollider>().isTrigger);

        car.isBoom = true;
        GameObject part = door.gameObject;
        EngineHost.Frame();
        Assert.Null(part.transform.parent);
        Assert.False(part.GetComponent<MeshCollider>().isTrigger);
        EngineHost.Run(0.6f);
        Assert.True(door == null);
        Assert.True(part.GetComponent<HingeJoint>() == null);
    }

    [Fact]
    public void AlwaysOnCarPartNeverBreaksLoose()
    {
        TestGame.Scene("Game", () => Car(alwaysOnCar: true));
        // Four hits are more than the three that detach a normal part, yet the part only gets the
        // wider -60 limit and never the 150 break force.
        for (int i = 0; i < 4; i++)
            EngineHost.Collide(door.gameObject, car.gameObject);
        EngineHost.Frame();
        Assert.Equal(car.transform, door.transform.parent);
        Assert.Equal(-60, Hinge.limits.min);
        Assert.NotEqual(150, Hinge.breakForce);
    }

    [Fact]
    public void InTheMenuPartsAreListedForFreezingAndTakeNoDamage()
    {
        TestGame.Scene("Menu", () => Car());
        // Read straight after the scene is built, with no frame run, so registering in hjRbs
        // happens during scene setup.
        Assert.Contains(door.GetComponent<Rigidbody>(), car.hjRbs);

        car.isBoom = true;
        EngineHost.Collide(door.gameObject, car.gameObject);
        EngineHost.Run(1);
        Assert.Equal(car.transform, door.transform.parent);
        Assert.Equal(0, Hinge.limits.min);
    }

    static PreDestructedObjects prop;
    static GameObject hitter;

    /// <summary>
    /// Builds a prop with two child planks that carry only a MeshRenderer, so any Rigidbody or
    /// collider the tests later read was added by PreDestructedObjects. Also builds a hitter moving
    /// along z at hitSpeed.
    /// </summary>
    static void Prop(float hitSpeed)
    {
        var root = new GameObject("Fence");
        root.AddComponent<MeshRenderer>();
        prop = root.AddComponent<PreDestructedObjects>();
        prop.destructionTime = 2;
        for (int i = 0; i < 2; i++)
        {
            var piece = new GameObject("Plank" + i);
            piece.AddComponent<MeshRenderer>();
            piece.transform.SetParent(root.transform);
        }
        hitter = new GameObject("Hitter");
        hitter.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, hitSpeed);
    }

    [Fact]
    public void PreDestructedPropHoldsTogetherUntilAHardHit()
    {
        TestGame.Scene("Game", () => Prop(10));
        EngineHost.Frame();
        GameObject plank = prop.transform.GetChild(1).gameObject;
        // After one frame each plank is a kinematic body of mass 10 with a convex collider, so the
        // prop holds together.
        Assert.True(plank.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(10, plank.GetComponent<Rigidbody>().mass);
        Assert.True(plank.GetComponent<MeshCollider>().convex);

        EngineHost.Collide(plank, hitter);
        Assert.All(prop.rigids, rigid => Assert.False(rigid.isKinematic));
        // 2.1 s is just past the destructionTime of 2 set in Prop, after which the freed planks
        // are removed.
        EngineHost.Run(2.1f);
        Assert.True(plank == null);
    }

    [Fact]
    public void SlowHitsAndBodilessHitsLeaveThePropWhole()
    {
        TestGame.Scene("Game", () => Prop(2));
        EngineHost.Frame();
        GameObject plank = prop.transform.GetChild(0).gameObject;
        // A hit at speed 2 and a hit from an object with no Rigidbody both leave every piece
        // kinematic.
        EngineHost.Collide(plank, hitter);
        EngineHost.Collide(plank, new GameObject("Wall"));
        Assert.All(prop.rigids, rigid => Assert.True(rigid.isKinematic));
    }

    [Fact]
    public void BreakableDemoFiresMendsWithRAndDrawsTheCrosshair()
    {
        BreakableObjectManager manager = null;
        BreakableV2 barrel = null;
        var crosshair = new Texture2D(50, 50);
        TestGame.Scene("Demo", () =>
        {
            EngineHost.RegisterPrefab("Projectile", () =>
            {
                var shot = new GameObject("Projectile");
                shot.AddComponent<Rigidbody>();
                shot.AddComponent<Projectile>();
                return shot;
            });
            barrel = new GameObject("Barrel").AddComponent<BreakableV2>();
            manager = new GameObject("Manager").AddComponent<BreakableObjectManager>();
            // The list also holds a plain object and a null entry, so the manager must skip
            // entries that are not breakables.
            manager.BreakableObjects = new[] { barrel.gameObject, new GameObject("Rock"), null };
            var player = new GameObject("Player").AddComponent<PlayerDemoBreakable>();
            player.crosshair = crosshair;
            player.projectile = Resources.Load<GameObject>("Projectile").transform;
            player.managerObject = manager.transform;
        });

        // The button is released after one frame so that only a single shot is fired; the shot
        // starts one unit along z from a player at the origin, moving at 400 along z, checked to 3
        // decimal places.
        EngineHost.SetButton("Fire1", true);
        EngineHost.Frame();
        EngineHost.SetButton("Fire1", false);
        Projectile shot = Object.FindObjectOfType<Projectile>();
        Assert.Equal(new Vector3(0, 0, 1), shot.transform.position);
        Assert.Equal(400, shot.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.Contains(crosshair, EngineHost.GuiTextures);

        EngineHost.Collide(barrel.gameObject, shot.gameObject);
        Assert.True(barrel.isBroken);
        // R is left held, but GetKeyDown is true only on the frame it goes down, so the barrel is
        // mended once.
        EngineHost.SetKey(KeyCode.R, true);
        EngineHost.Frame();
        Assert.False(barrel.isBroken);

        EngineHost.Collide(barrel.gameObject, shot.gameObject);
        // Setting REPAIR mends the barrel on the next frame, and the manager clears the flag
        // afterwards.
        manager.REPAIR = true;
        EngineHost.Frame();
        Assert.False(barrel.isBroken);
        Assert.False(manager.REPAIR);

        // The projectile removes itself by 5.1 s after it was fired.
        EngineHost.Run(5.1f);
        Assert.True(shot == null);
    }
}
