// Stand-in for the Unity engine (not the engine): 2D bodies, colliders and joints with no physics;
// bodies keep the velocity set on them and motors move nothing.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
    }

    public class Collider2D : Behaviour { }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts = new ContactPoint2D[0];
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class HingeJoint2D : Joint2D
    {
        public JointMotor2D motor;
        public bool useMotor;
    }

    public class SliderJoint2D : Joint2D
    {
        public JointMotor2D motor;
        public bool useMotor;
    }

    public class FixedJoint2D : Joint2D { }

    public static class Physics2D
    {
        /// <summary>The active colliders whose position lies inside the box turned by angle degrees.</summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            double radians = -angle * Math.PI / 180;
            return Object.FindObjectsOfType<Collider2D>().Where(collider =>
            {
                Vector2 position = collider.transform.position;
                float dx = position.x - point.x, dy = position.y - point.y;
                double local_x = dx * Math.Cos(radians) - dy * Math.Sin(radians);
                double local_y = dx * Math.Sin(radians) + dy * Math.Cos(radians);
                return Math.Abs(local_x) <= size.x / 2 && Math.Abs(local_y) <= size.y / 2;
            }).ToArray();
        }
    }
}
