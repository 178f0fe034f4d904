using UnityEngine;

/// <summary>
/// The trailer behind the truck. Its Start ends the loading of the vehicle's scene.
/// </summary>
public class TrailerScript : MonoBehaviour
{
    public static TrailerScript Instance { get; private set; }   //can see instance only, dont alter
    public float camera_difference;
    public HingeJoint2D load_joint;
    public float load_speed;
    private bool is_look;

    void Awake()
    {
        Instance = this;
        // Kept under the shared root with the truck, so both outlive the scene loads.
        transform.parent = UnderlyingScript.Instance.basis_transform;
        // The vehicle's scene shows the truck and trailer, even where the last journey ended on the map.
        UnderlyingScript.Instance.basis_transform.gameObject.SetActive(true);
    }

    void Start()
    {
        Preparation();
        UnderlyingScript.Instance.Completion();
        UnderlyingScript.Instance.loading_panel.SetActive(false);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Preparation()
    {
        transform.rotation = Quaternion.identity;
        transform.position = TransportScript.Instance.coupler_trailer.position;
    }

    // Positive raises or opens the loading part, negative lowers or closes it, 0 stops it.
    public void LoadUnload(int load_value)
    {
        JointMotor2D motor_2d = load_joint.motor;
        motor_2d.motorSpeed = load_value * load_speed;
        load_joint.motor = motor_2d;
        load_joint.useMotor = load_value != 0;
    }

    public void Look()
    {
        is_look = !is_look;
        if (is_look)
        {
            UnderlyingScript.Instance.camera_script.difference.x = -camera_difference;
        }
        else
        {
            UnderlyingScript.Instance.camera_script.difference.x = 0f;
        }
    }
}
