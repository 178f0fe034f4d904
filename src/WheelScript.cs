/*
 * Emits one particle from a shared particle pool at a wheel's contact point while the wheel spins
 * faster than it travels. OnEnable turns SingletonScript.particles_index into a pool slot, and
 * TransportScript reads front_front to decide which wheels it drives.
 */
using UnityEngine;

public class WheelScript : MonoBehaviour
{
    Rigidbody2D wheel;
    int particles_index;
    public bool front_front;

    private void Awake()
    {
        wheel = GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        // Maps global values 0, 2 and 3 to slots 0, 1 and 2; any other value, 1 included, uses
        // slot 3.
        if (SingletonScript.particles_index == 0)
        {
            particles_index = 0;
        }
        else if (SingletonScript.particles_index == 2)
        {
            particles_index = 1;
        }
        else if (SingletonScript.particles_index == 3)
        {
            particles_index = 2;
        }
        else
        {
            particles_index = 3;
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        // Rigidbody2D.angularVelocity is in degrees per second, so a spin of 1000 scores 5 and a
        // particle comes out while horizontal speed is under 5.
        if (Mathf.Abs(wheel.angularVelocity) / 200f > Mathf.Abs(wheel.velocity.x))
        {
            ParticlesScript.particles_script.particles_transform[particles_index].position = collision.contacts[0].point;
            ParticlesScript.particles_script.particles_system[particles_index].Emit(1);
        }
    }

}
