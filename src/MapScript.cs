using UnityEngine;

/// <summary>
/// The map canvas: its truck marker stands at the crossway the truck has reached.
/// </summary>
public class MapScript : MonoBehaviour
{
    public Transform marker_transform;
    public Transform[] crossway_transform;

    public void PreparationCrossway()
    {
        marker_transform.position = crossway_transform[SingletonScript.crossway_index].position;
    }
}
