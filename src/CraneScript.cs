/*
 * Operates a crane whose carriage, arm and coupler are each driven by a joint motor with its own
 * sound. Preparation resets its pose and sprites and shows it, and OnEnable stops all three
 * motors. Completion forgets the coupled cargo and hides the crane. FixCargo toggles between
 * grabbing each free CargoScript under the coupler with a FixedJoint2D and releasing the ones
 * grabbed before. cargo_list holds those grabbed pieces between the two calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CraneScript : MonoBehaviour
{
	public Transform collider_transform;

	public Sprite fix_sprite;
	public Sprite unfix_sprite;

	public Sprite fix_button_sprite;
	public Sprite unfix_button_sprite;

	public Image button_renderer;
	public SpriteRenderer coupler_renderer;
	public Rigidbody2D coupler_rb;

	public HingeJoint2D coupler_hinge;
	public SliderJoint2D horizontal_slider;
	public SliderJoint2D vertical_slider;

	public AudioSource horizontal_sound;
	public AudioSource vertical_sound;
	public AudioSource hinge_sound;
	public AudioSource coupling_sound;

	/// <summary>
	/// Cargo colliders joined to the coupler by the last grab, released on the next FixCargo.
	/// </summary>
	private List<Collider2D> cargo_list = new List<Collider2D>();
	private bool is_coupling = false;
	private int index;

	public void Preparation()
	{
		coupler_renderer.sprite = unfix_sprite;
		button_renderer.sprite = unfix_button_sprite;
		horizontal_slider.transform.localPosition = new Vector3(-1, 6.35f, 0);
		vertical_slider.transform.localPosition = new Vector3(-0.42f, 2.9f, 0);
		coupler_hinge.transform.localRotation = Quaternion.identity;
		gameObject.SetActive(true);
		is_coupling = false;
	}

	public void Completion()
	{
		cargo_list.Clear();
		gameObject.SetActive(false);
	}

	public void OnEnable()
	{
		MoveHorizontal(0); MoveVertical(0); MoveHinge(0);
	}

	/// <summary>
	/// Input is scaled by 2.5 here, by 2 for vertical and by 60 for the hinge; 0 stops the motor
	/// and its sound.
	/// </summary>
	public void MoveHorizontal(float horizontal_value)
	{
		JointMotor2D motor_2d = horizontal_slider.motor;
		motor_2d.motorSpeed = horizontal_value * 2.5f;
		horizontal_slider.motor = motor_2d;

		if (horizontal_value == 0) horizontal_sound.Stop(); else
		horizontal_sound.Play();
	}

	public void MoveVertical(float vertical_value)
	{
		JointMotor2D motor_2d = vertical_slider.motor;
		motor_2d.motorSpeed = vertical_value * 2;
		vertical_slider.motor = motor_2d;

		if (vertical_value == 0) vertical_sound.Stop(); else
		vertical_sound.Play();
	}

	public void MoveHinge(int hinge_value)
	{
		JointMotor2D motor_2d = coupler_hinge.motor;
		motor_2d.motorSpeed = hinge_value * 60;
		coupler_hinge.motor = motor_2d;

		if (hinge_value == 0) hinge_sound.Stop(); else
		hinge_sound.Play();
	}

	public void FixCargo()
	{
		// Processing coupling
		if (!is_coupling)
		{
			coupler_renderer.sprite = fix_sprite; button_renderer.sprite = fix_button_sprite;
			// The 2.2 by 0.9 box sits at collider_transform, rotated by its parent's z angle so it
			// stays aligned with the tilted arm.
			Collider2D[] cargo_area = Physics2D.OverlapBoxAll(collider_transform.position, new Vector2(2.2f, 0.9f), collider_transform.parent.localEulerAngles.z);

			for (index = 0; index < cargo_area.Length; index++)
			if (cargo_area[index].GetComponent<CargoScript>()   && !cargo_area[index].GetComponent<CargoScript>().is_used)
			{ cargo_area[index].GetComponent<CargoScript>().is_used = true;
			cargo_area[index].GetComponent<CargoScript>().Computation();
			cargo_area[index].gameObject.AddComponent<FixedJoint2D>();
			cargo_area[index].GetComponent<FixedJoint2D>().connectedBody = coupler_rb;
			cargo_list.Add(cargo_area[index]); }
			is_coupling = true;

		} else // Processing decoupling
		{
			coupler_renderer.sprite = unfix_sprite; button_renderer.sprite = unfix_button_sprite;

			// Destroy removes the joint only at the end of the frame, so each piece is switched
			// off and on around it and is marked free for the next grab.
			for (index = 0; index < cargo_list.Count; index++)
			{
				cargo_list[index].gameObject.SetActive(false);
                Destroy(cargo_list[index].GetComponent<FixedJoint2D>());
				cargo_list[index].GetComponent<CargoScript>().is_used = false;
				cargo_list[index].gameObject.SetActive(true);
			}

			cargo_list.Clear();
			is_coupling = false;
		}

		coupling_sound.Play();
	}
}
