// Part of the stand-in for the Unity engine: physics components that keep their state (nothing is simulated).
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints { FreezePositionX = 1, FreezePositionZ = 2, FreezeRotation = 4 }

    public enum RigidbodyInterpolation { None, Interpolate }

    public class Rigidbody : Component
    {
        [SerializeField] Vector3 m_Velocity;
        [SerializeField] float m_Mass = 1;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] RigidbodyConstraints m_Constraints;
        [SerializeField] RigidbodyInterpolation m_Interpolation;

        public Vector3 velocity { get => m_Velocity; set => m_Velocity = value; }
        public float mass { get => m_Mass; set => m_Mass = value; }
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
        public RigidbodyConstraints constraints { get => m_Constraints; set => m_Constraints = value; }
        public RigidbodyInterpolation interpolation { get => m_Interpolation; set => m_Interpolation = value; }

        /// <summary>A force in the body's own frame, over one fixed step; a kinematic body takes no force.</summary>
        public void AddRelativeForce(Vector3 force)
        {
            // The velocity changes at once here, by force over mass times one fixed step, and the
            // constraints are ignored, while Unity applies the force during its next physics step.
            if (!m_IsKinematic) m_Velocity += transform.rotation * force / m_Mass * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_IsTrigger;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
    }

    public class MeshCollider : Collider
    {
        [SerializeField] bool m_Convex;
        public bool convex { get => m_Convex; set => m_Convex = value; }
    }

    [Serializable]
    public struct JointLimits
    {
        [SerializeField] float m_Min, m_Max;
        public float min { get => m_Min; set => m_Min = value; }
        public float max { get => m_Max; set => m_Max = value; }
    }

    public class Joint : Component
    {
        [SerializeField] float m_BreakForce = float.PositiveInfinity;
        public float breakForce { get => m_BreakForce; set => m_BreakForce = value; }
    }

    public class HingeJoint : Joint
    {
        [SerializeField] JointLimits m_Limits;
        public JointLimits limits { get => m_Limits; set => m_Limits = value; }
    }

    public class Renderer : Component { }
    public class MeshRenderer : Renderer { }

    public class Collision
    {
        internal Collision(GameObject other, Rigidbody body) { gameObject = other; rigidbody = body; }
        public GameObject gameObject { get; }
        public Rigidbody rigidbody { get; }
    }

    public static class Physics
    {
        /// <summary>Nothing collides here, so there is nothing to keep.</summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2) { }
    }
}
