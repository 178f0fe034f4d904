using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main camera follows the truck, or the carried vehicle that SwitchTarget passed control to,
/// at difference.
/// </summary>
public class CameraScript : MonoBehaviour
{
    public Vector3 difference = new Vector3(0f, 0f, -10f);
    private List<CargoTransportScript> target_list = new List<CargoTransportScript>();
    // 0 is the truck, 1 and up the carried vehicles in target_list.
    private int target_index;
    private int index;

    void LateUpdate()
    {
        if (target_index > 0)
        {
            transform.position = target_list[target_index - 1].transform.position + difference;
        }
        else if (TransportScript.Instance != null)
        {
            transform.position = TransportScript.Instance.transform.position + difference;
        }
    }

    public void Preparation()
    {
        transform.position = TransportScript.Instance.transform.position + difference;
    }

    public void AddTarget(CargoTransportScript target_script)
    {
        target_list.Add(target_script);
    }

    public void RemoveTarget(CargoTransportScript target_script)
    {
        int remove_index = target_list.IndexOf(target_script) + 1;
        target_list.Remove(target_script);
        // Control goes back to the truck when the vehicle in control is gone.
        if (target_index == remove_index)
        {
            target_index = 0;
            if (TransportScript.Instance != null)
            {
                TransportScript.Instance.SwitchTarget(true);
            }
        }
        else if (target_index > remove_index)
        {
            target_index--;
        }
    }

    public void SwitchTarget()
    {
        target_index = (target_index + 1) % (target_list.Count + 1);
        TransportScript.Instance.SwitchTarget(target_index == 0);
        for (index = 0; index < target_list.Count; index++)
        {
            target_list[index].SwitchTarget(target_index == index + 1);
        }
        UnderlyingScript.Instance.control_script.SwitchTarget();
    }
}
