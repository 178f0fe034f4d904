using UnityEngine;

/// <summary>
/// The dust of the wheels, one particle system per road surface.
/// </summary>
public class ParticlesScript : MonoBehaviour
{
    public static ParticlesScript particles_script;
    public Transform[] particles_transform;
    public ParticleSystem[] particles_system;
    private int index;

    void Awake()
    {
        particles_script = this;
    }

    // 1 while driving forward, -1 in reverse: the dust flies off behind the turning wheels.
    public void ChangeDirection(int direction_value)
    {
        for (index = 0; index < particles_transform.Length; index++)
        {
            particles_transform[index].localEulerAngles = new Vector3(0f, 0f, direction_value > 0 ? 0f : 180f);
        }
    }
}
