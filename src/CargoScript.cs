/*
 * Tracks a cargo piece against the trailer's platform trigger, keeping shared counters and the
 * shared value in slot 157 of SingletonScript.variable_wardrobe up to date. While the load area is
 * active, touching the platform lowers the count for this cargo type and parents the cargo to the
 * trailer, and leaving raises the count again. Outside the load area, leaving the platform or
 * being destroyed lowers slot 157. CraneScript calls Computation when it grabs the cargo, which
 * undoes the platform attachment.
 */
using UnityEngine;

public class CargoScript : MonoBehaviour
{
	public int cargo_index;
	public int worth_value;	
	public bool is_used;
	public bool is_platform;

	private int index;

	// Init platform area
	private void OnTriggerEnter2D(Collider2D collision)
	{
		// A cargo held by the crane (is_used) or already counted (is_platform) is skipped, so one
		// piece is counted at most once per stay. The lookup only succeeds if cargo_index appears
		// in cargo_export, and then it changes variable_bouquet[cargo_index].
		if (collision.tag == "tag_platform" && SingletonScript.is_load_area && !is_used && !is_platform)
		{
			for (index = 0; index < SingletonScript.cargo_export.Length; index++)
			{
				if (cargo_index == SingletonScript.cargo_export[index])
				{
					SingletonScript.variable_bouquet[SingletonScript.cargo_export[index]]--; break;
				}
			}
		
			transform.parent = TrailerScript.Instance.transform;
			is_platform = true;
		}
	}

	// Left as a platform area
	private void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.tag == "tag_platform")
		{
			if (!SingletonScript.is_load_area)
			{
				gameObject.layer = 9;
				transform.parent = UnderlyingScript.Instance.scene_transform;
				// Loss is twice the worth, clamped to 10..100; for example 50 with worth_value 5
				// gives 40, and worth_value 30 gives -10, which is clamped to 10.
				SingletonScript.variable_wardrobe[157] = Mathf.Clamp(SingletonScript.variable_wardrobe[157] - worth_value * 2, 10, 100);
				SingletonScript.CashUpdate();

			} else
			if (!is_used && is_platform)
			{
				for (index = 0; index < SingletonScript.cargo_export.Length; index++)
				{
					if (cargo_index == SingletonScript.cargo_export[index])
					{
						SingletonScript.variable_bouquet[SingletonScript.cargo_export[index]]++; break;
					}
				}

				transform.parent = UnderlyingScript.Instance.scene_transform;
				is_platform = false;
			}
		}
	}

	/// <summary>
	/// Releases the cargo from the platform before the crane fixes it, restoring its count so
	/// lifting it off is not counted twice.
	/// </summary>
	public void Computation()
	{
		if (is_platform)
		{
			for (index = 0; index < SingletonScript.cargo_export.Length; index++)
			{
				if (cargo_index == SingletonScript.cargo_export[index])
				{
					SingletonScript.variable_bouquet[SingletonScript.cargo_export[index]]++; break;
				}
			}

			transform.parent = UnderlyingScript.Instance.scene_transform;
			is_platform = false;			
		}
	}

	private void OnDestroy()
	{
		if (!SingletonScript.is_load_area)
		{
			SingletonScript.variable_wardrobe[157] = Mathf.Clamp(SingletonScript.variable_wardrobe[157] - worth_value * 2, 10, 100);
			SingletonScript.CashUpdate();
		}
	}
}
