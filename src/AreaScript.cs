using UnityEngine;

/// <summary>
/// The settings of a road or load-area scene, handed to SingletonScript when the scene loads.
/// </summary>
public class AreaScript : MonoBehaviour
{
    public bool is_load_area;
    public int[] cargo_export = new int[0];
    public int particles_index;

    void Awake()
    {
        SingletonScript.is_load_area = is_load_area;
        SingletonScript.cargo_export = cargo_export;
        SingletonScript.particles_index = particles_index;
    }
}
