/*
 * Drives a self-propelled cargo vehicle that the camera can follow. Awake records the spring rest
 * positions and registers the vehicle with the camera script, and OnDestroy unregisters it. Move
 * sets every wheel motor and the target engine pitch, and FixedUpdate eases the sound toward that
 * pitch while this vehicle is the controlled target. Platform triggers parent the vehicle to the
 * trailer or the scene and adjust the export counter for its type while the load area is active.
 * Destroying it outside the load area adds worth_value to slot 158 of variable_wardrobe.
 */
using UnityEngine;

public class CargoTransportScript : MonoBehaviour
{
	public int cargo_index;
	public int worth_value;
	public float difference_value;

	public float[] speed_ratio;
	public Transform[] spring_transform;
	public HingeJoint2D[] wheel_joint;
	public ParticleSystem smoke_particles;

	/// <summary>
	/// Stored local positions of spring_transform, so springs can snap back after a reparent or
	/// re-enable.
	/// </summary>
	private Vector3[] inital_position;
	private AudioSource engine_sound;

	private bool is_platform;
	private bool is_target;

	private float pitch_value;
	private float pitch_new;

	private int index;

	private void Awake()
	{
		engine_sound = GetComponent<AudioSource>();

		inital_position = new Vector3[spring_transform.Length];
		for (index = 0; index < spring_transform.Length; index++) inital_position[index] = spring_transform[index].localPosition;
		UnderlyingScript.Instance.camera_script.AddTarget(this);
	}

	/// <summary>
	/// Stops the motors and resets the springs each time the object is enabled, so a vehicle does
	/// not resume its old wheel speed.
	/// </summary>
	private void OnEnable()
	{
		if (is_target)
		{
			pitch_value = 0.6f;
			engine_sound.pitch = pitch_value;
			engine_sound.Play();
		}

		Move(0);
		InitialSpring();
	}

	private void InitialSpring()
	{
		for (index = 0; index < spring_transform.Length; index++) spring_transform[index].localPosition = inital_position[index];
	}

	/// <summary>
	/// Turning control off stops the engine and wheels only on an active object, because the sound
	/// and motors are left alone when the object is inactive.
	/// </summary>
	public void SwitchTarget(bool is_target_transform)
	{
		is_target = is_target_transform;
		if (is_target)
		{
			pitch_value = 0.6f;
			engine_sound.pitch = pitch_value;
			engine_sound.Play();

		} else
		if (gameObject.activeInHierarchy)
		{
			engine_sound.Stop();
			Move(0);
		}
	}

	private void FixedUpdate()
	{
		if (is_target)
		{
			// Moves 10% of the remaining gap each physics step; from 0.6 toward 1 the pitch reads
			// 0.64, then 0.676, and so on.
			pitch_value = Mathf.Lerp(pitch_value, pitch_new, 0.1f);
			engine_sound.pitch = pitch_value;
		}
	}

	public void Move(int speed_value)
	{
		// speed_ratio must hold at least as many entries as wheel_joint, one per wheel; speed 2
		// with a ratio of -150 gives a motor speed of -300.
		for (index = 0; index < wheel_joint.Length; index++)
		{
			JointMotor2D motor_2d = wheel_joint[index].motor;
			motor_2d.motorSpeed = speed_value * speed_ratio[index];
			wheel_joint[index].motor = motor_2d;
		}

		if (speed_value == 0)
		{
			pitch_new = 0.6f;
			smoke_particles.Stop();

		} else
		{
			pitch_new = 1f;
			smoke_particles.Play();
		}
	}

	// Init platform area
	private void OnTriggerEnter2D(Collider2D collision)
	{
		// Reparenting happens on every platform entry, but the counter changes only in the load
		// area and only if the vehicle was not already on the platform.
		if (collision.tag == "tag_platform")
		{
			if (SingletonScript.is_load_area && !is_platform)
			{
				for (index = 0; index < SingletonScript.cargo_export.Length; index++)
				{
					if (cargo_index == SingletonScript.cargo_export[index])
					{
						SingletonScript.variable_bouquet[SingletonScript.cargo_export[index]]--; break;
					}
				}
			}

			transform.parent = TrailerScript.Instance.transform;
			InitialSpring();
			is_platform = true;
		}
	}

	// Left as a platform area
	private void OnTriggerExit2D(Collider2D collision)
	{
		// The is_platform check keeps an exit without a matching entry from raising the counter or
		// reparenting.
		if (collision.tag == "tag_platform" && is_platform)
		{
			if (SingletonScript.is_load_area)
			{
				for (index = 0; index < SingletonScript.cargo_export.Length; index++)
				{
					if (cargo_index == SingletonScript.cargo_export[index])
					{
						SingletonScript.variable_bouquet[SingletonScript.cargo_export[index]]++; break;
					}
				}
			}

			transform.parent = UnderlyingScript.Instance.scene_transform;
			InitialSpring();
			is_platform = false;
		}
	}

	private void OnDestroy()
	{
		UnderlyingScript.Instance.camera_script.RemoveTarget(this);
		if (!SingletonScript.is_load_area)
		{
			SingletonScript.variable_wardrobe[158] += worth_value;
			SingletonScript.CashUpdate();
		}
	}
}
