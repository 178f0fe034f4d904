/*
 * Couples a tow vehicle to TransportScript's truck and drives it. Preparation places it at the
 * truck's tow_coupler with the truck's rotation, hinges coupler_joint to the truck's Rigidbody2D,
 * raises both flags and starts the engine at pitch 0.6. Move then runs every wheel motor at one
 * speed and sets the pitch, Loose frees the wheels, and Completion unhooks and hides the vehicle.
 */
using UnityEngine;

/// <summary>
/// The tow truck: called through ControlScript, it couples to the truck's tow_coupler and pulls it
/// until ControlScript's timer runs out.
/// </summary>
public class TowScript : MonoBehaviour
{
    public bool tow_call;
    public bool tow_fix;
    public HingeJoint2D coupler_joint;
    public HingeJoint2D[] wheel_joint;
    private AudioSource engine_sound;
    private int index;

    void Awake()
    {
        engine_sound = GetComponent<AudioSource>();
    }

    public void Preparation()
    {
        // The object is activated before the sound starts, because an AudioSource on an inactive
        // object does not play.
        gameObject.SetActive(true);
        transform.rotation = TransportScript.Instance.transform.rotation;
        transform.position = TransportScript.Instance.tow_coupler.position;
        coupler_joint.connectedBody = TransportScript.Instance.GetComponent<Rigidbody2D>();
        coupler_joint.enabled = true;
        tow_call = true;
        tow_fix = true;
        engine_sound.pitch = 0.6f;
        engine_sound.Play();
    }

    public void Move(int speed_value, float pitch_value)
    {
        for (index = 0; index < wheel_joint.Length; index++)
        {
            // JointMotor2D is a struct, so each wheel's motor is copied, changed and assigned
            // back.
            JointMotor2D motor_2d = wheel_joint[index].motor;
            motor_2d.motorSpeed = speed_value;
            wheel_joint[index].motor = motor_2d;
            wheel_joint[index].useMotor = true;
        }
        engine_sound.pitch = pitch_value;
    }

    public void Loose()
    {
        for (index = 0; index < wheel_joint.Length; index++)
        {
            wheel_joint[index].useMotor = false;
        }
    }

    public void Completion()
    {
        coupler_joint.connectedBody = null;
        coupler_joint.enabled = false;
        tow_call = false;
        tow_fix = false;
        gameObject.SetActive(false);
    }
}
