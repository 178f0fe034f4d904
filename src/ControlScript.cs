/*
 * Runs the driving UI. It turns gear slider, gas and brake button states into calls on
 * TransportScript and, while the tow is attached (tow_fix), on the tow script. FixedUpdate rotates
 * the speed and fuel needles, toggles the low-fuel warning, and counts down the tow timer started
 * by TowCall. Preparation sets up the gearbox range and fuel icon for the current vehicle, and
 * Total is the single place that decides how to move from the current inputs. Slot 120 of
 * variable_bouquet serves as a vehicle index: it picks table slots, the tow price and which sounds
 * play.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlScript : MonoBehaviour
{

	public Slider transmission_slider;
	public GameObject tow_call_panel;
	public GameObject tow_timer_panel;
	public GameObject attention_image;

	public RectTransform arrow_fuel;
	public RectTransform arrow_speed;

	public AudioSource brake_sound;
	public AudioSource reverse_sound;

	public Sprite transmission_sprite_1;
	public Sprite transmission_sprite_2;
	public Sprite fuel_sprite;
	public Sprite battery_sprite;

	public Image transmission_image;
	public Image icon_image;
	public Image tow_time_image;

	public Text tow_price;

	private AudioSource transmission_sound;

	/// <summary>
	/// Latest gas and brake button states; Total reads them together with transmission_value.
	/// </summary>
	private bool is_gas;
	private bool is_brake;
	private bool is_attention;

	private float tow_time_value;
	/// <summary>
	/// Gear last read from the slider in Transmission; other methods only use this cached value.
	/// </summary>
	private int transmission_value;

	private void Awake()
	{
		transmission_sound = GetComponent<AudioSource>();
	}

	private void OnEnable()
	{
		if (!UnderlyingScript.Instance.tow_script.tow_call) tow_timer_panel.SetActive(false);
		is_gas = false; is_brake = false;
		Total();
	}

	public void Preparation()
	{
		// With vehicle index 2 this reads wardrobe slot 25; a value above 1 opens a third gear.
		if (SingletonScript.variable_wardrobe[SingletonScript.variable_bouquet[120] * 10 + 5] > 1)
		{
			transmission_image.sprite = transmission_sprite_2;
			transmission_slider.maxValue = 3;

		} else
		{
			transmission_image.sprite = transmission_sprite_1;
			transmission_slider.maxValue = 2;
		}

		if (TransportScript.Instance.is_electric) icon_image.sprite = battery_sprite; else
		icon_image.sprite = fuel_sprite;

		is_gas = false; is_brake = false;
		transmission_slider.value = 0;
	}

	public void SwitchTarget()
	{
		is_gas = false; is_brake = false;
		transmission_slider.value = 0;
	}

	private void FixedUpdate()
	{
		// The needle starts at 120 degrees and turns 24 degrees per speed unit; a speed of 5
		// points it at 0.
		arrow_speed.localRotation = Quaternion.Euler(0, 0, 120f - TransportScript.Instance.speed_value * 24f);
		arrow_fuel.localRotation = Quaternion.Euler(0, 0, 120f - SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]]);

		// Strict comparisons leave the warning unchanged at exactly 60, and the is_attention flag
		// keeps SetActive from being called on every step.
		if (SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]] < 60 && !is_attention)
		{
			attention_image.SetActive(true);
			is_attention = true;

		} else
		if (SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]] > 60 && is_attention)
		{
			attention_image.SetActive(false);
			is_attention = false;
		}

		if (UnderlyingScript.Instance.tow_script.tow_call && UnderlyingScript.Instance.tow_script.tow_fix)
		{
			// Counts 1000 physics steps down to zero, and the fill shrinks from 1 to 0 with it.
			// Float division keeps the fill fractional, so 500 gives 0.5.
			if (tow_time_value > 0)
			{
				tow_time_value--;
				tow_time_image.fillAmount = tow_time_value / 1000;

			} else
			{
				UnderlyingScript.Instance.tow_script.Completion();
				tow_timer_panel.SetActive(false);
			}
		}
	}

	public void Transmission()
	{
		transmission_value = (int)transmission_slider.value;
		// Skipped while the panel is hidden, so slider changes made then play no sound and move
		// nothing.
		if (gameObject.activeSelf)
		{
			if (transmission_value == 0)
			{
				TransportScript.Instance.Brake();
				if (SingletonScript.variable_bouquet[120] > 1 && reverse_sound.isPlaying) reverse_sound.Stop();

			} else
			if (transmission_value == 1)
			{ if (SingletonScript.variable_bouquet[120] > 1) reverse_sound.Play(); } else
			if (SingletonScript.variable_bouquet[120] > 1 && reverse_sound.isPlaying) reverse_sound.Stop();

			Total();
			transmission_sound.Play();
		}
	}

	// Click engine button
	public void Gas(bool is_pressed)
	{
		is_gas = is_pressed;
		Total();
	}

	// Click brake button
	public void Brake(bool is_pressed)
	{
		is_brake = is_pressed;
		Total();

		// Plays when the brake button is released.
		if (SingletonScript.variable_bouquet[120] > 3 && !is_brake) brake_sound.Play();
	}

	/// <summary>
	/// Decides by gas and brake state. Gas alone drives in the current gear, and the tow follows
	/// gears 1–3 at -300, 400 or 800 (gear 0 leaves the tow alone). Brake alone or both pressed
	/// brakes. With neither pressed, gear 0 brakes and any other gear lets the vehicle coast
	/// through Loose.
	/// </summary>
	public void Total()
	{
		if (is_gas && !is_brake)
		{
			TransportScript.Instance.Move(transmission_value);

			if (UnderlyingScript.Instance.tow_script.tow_fix)
			{
				if (transmission_value == 1) UnderlyingScript.Instance.tow_script.Move(-300, 1);   else
				if (transmission_value == 2) UnderlyingScript.Instance.tow_script.Move(400, 1.2f); else
				if (transmission_value == 3) UnderlyingScript.Instance.tow_script.Move(800, 1.6f);

			}
		} else
		if (!is_gas && is_brake)
		{
			TransportScript.Instance.Brake();

			if (UnderlyingScript.Instance.tow_script.tow_fix)
			{
				UnderlyingScript.Instance.tow_script.Move(0, 0.6f);
			}
		} else
		// Simultaneous pressing
		if (is_gas && is_brake)
		{
			TransportScript.Instance.Brake();

			if (UnderlyingScript.Instance.tow_script.tow_fix)
			{
				UnderlyingScript.Instance.tow_script.Move(0, 0.6f);
			}
		} else
		if (!is_gas && !is_brake)
		{
			if (transmission_value == 0)
			{
				TransportScript.Instance.Brake();

				if (UnderlyingScript.Instance.tow_script.tow_fix)
				{
					UnderlyingScript.Instance.tow_script.Move(0, 0.6f);
				}

			} else
			{
				TransportScript.Instance.Loose();
				if (UnderlyingScript.Instance.tow_script.tow_fix)
				{
					UnderlyingScript.Instance.tow_script.Loose();
				}
			}
		}
	}

	public void LoadUnload(int load_value)
	{
		TrailerScript.Instance.LoadUnload(load_value);
	}

	// Camera viewer
	public void Look()
	{
		TrailerScript.Instance.Look();
	}

	public void TowCallPanel()
	{
		if (!tow_timer_panel.activeSelf)
		{
			tow_call_panel.SetActive(true);
			// The price rises with the vehicle index: index 2 gives 100 + 80 = 180 $.
			tow_price.text = 100 + SingletonScript.variable_bouquet[120] * 40 + " $";
		}
	}

	/// <summary>
	/// Closes the offer first, then charges the same price as TowCallPanel shows; with too little
	/// cash only the cash warning appears.
	/// </summary>
	public void TowCall()
	{
		tow_call_panel.SetActive(false);
		if (SingletonScript.CheckCash(100 + SingletonScript.variable_bouquet[120] * 40))
		{
			tow_timer_panel.SetActive(true);
			tow_time_value = 1000;
			tow_time_image.fillAmount = 1;
			UnderlyingScript.Instance.tow_script.Preparation();

		} else UnderlyingScript.Instance.warning_cash.SetActive(true);
	}
}
