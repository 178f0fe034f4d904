/*
 * Applies a vehicle's tuning from SingletonScript.variable_wardrobe to its visuals, using the
 * ten-slot block at 10 times target_num. Offset 2 lowers the listed spring transforms, 3 swaps the
 * wheel sprites, 4 swaps the part sprites and 7 switches between two alternate objects, each
 * counting as set when its value is above 1. Start applies the set options once on top of the
 * prefab's default look. The Consideration methods re-apply one option after its flag changes.
 */
using UnityEngine;

public class UpgradeScript : MonoBehaviour
{
    public bool is_electric;
    /// <summary>
    /// Selects the wardrobe block; for example, target_num 3 reads slots 32, 33, 34 and 37.
    /// </summary>
    public int target_num;
    public int trailer_index;
    public GameObject upgrade_0;
    public GameObject upgrade_1;
    public Transform[] spiring_transform;
    /// <summary>
    /// Distance the spring transforms move down when offset 2 is set.
    /// </summary>
    public float suspension_difference;
    public SpriteRenderer[] wheel_renderer;
    public Sprite[] wheel_0;
    /// <summary>
    /// Indexed in step with wheel_renderer, so each sprite array needs at least as many entries;
    /// the same holds for color_0 and color_1 against part_renderer.
    /// </summary>
    public Sprite[] wheel_1;
    public SpriteRenderer[] part_renderer;
    public Sprite[] color_0;
    public Sprite[] color_1;
    private int index;

    void Start()
    {
        // Start only moves or swaps things when a flag is set, so it depends on the prefab already
        // showing the unset look.
        if (SingletonScript.variable_wardrobe[10 * target_num + 2] > 1)
        {
            for (index = 0; index < spiring_transform.Length; index++)
            {
                // The two-argument Vector3 sets z to 0, so each transform is also placed at z 0.
                spiring_transform[index].position = new Vector3(spiring_transform[index].position.x, spiring_transform[index].position.y - suspension_difference);
            }
        }
        //------------------
        if (SingletonScript.variable_wardrobe[10 * target_num + 3] > 1)
        {
            for (index = 0; index < wheel_renderer.Length; index++)
            {
                wheel_renderer[index].sprite = wheel_1[index];
            }
        }
        //-----------------
        if (SingletonScript.variable_wardrobe[10 * target_num + 4] > 1)
        {
            for (index = 0; index < part_renderer.Length; index++)
            {
                part_renderer[index].sprite = color_1[index];
            }
        }
        //------------------
        if (SingletonScript.variable_wardrobe[10 * target_num + 7] > 1)
        {
            // Either object may be left empty, so a vehicle can have only one of them.
            if(upgrade_0 != null)
            {
                upgrade_0.SetActive(false);
            }
            if (upgrade_1 != null)
            {
                upgrade_1.SetActive(true);
            }
        }
        else
        {
            if (upgrade_1 != null)
            {
                upgrade_1.SetActive(false);
            }
            if (upgrade_0 != null)
            {
                upgrade_0.SetActive(true);
            }
        }
    }

    //===================HANDLE TUNING
    public void ConsiderationSpring()
    {
        // Moves relative to the current position, so it must run once per change of the flag:
        // setting the flag lowers the springs by suspension_difference, clearing it raises them
        // back, and an extra call shifts them twice.
        if (SingletonScript.variable_wardrobe[10 * target_num + 2] > 1)
        {
            for (index = 0; index < spiring_transform.Length; index++)
            {
                spiring_transform[index].position = new Vector3(spiring_transform[index].position.x, spiring_transform[index].position.y - suspension_difference);
            }
        }
        else
        {
            for (index = 0; index < spiring_transform.Length; index++)
            {
                spiring_transform[index].position = new Vector3(spiring_transform[index].position.x, spiring_transform[index].position.y + suspension_difference);
            }
        }
    }

    public void ConsiderationWheel()
    {
        // Unlike the spring method, the sprite swaps set an absolute state, so repeated calls give
        // the same result.
        if (SingletonScript.variable_wardrobe[10 * target_num + 3] > 1)
        {
            for (index = 0; index < wheel_renderer.Length; index++)
            {
                wheel_renderer[index].sprite = wheel_1[index];
            }
        }
        else
        {
            for (index = 0; index < wheel_renderer.Length; index++)
            {
                wheel_renderer[index].sprite = wheel_0[index];
            }
        }
    }

    public void ConsiderationColor()
    {
        if (SingletonScript.variable_wardrobe[10 * target_num + 4] > 1)
        {
            for (index = 0; index < part_renderer.Length; index++)
            {
                part_renderer[index].sprite = color_1[index];
            }
        }
        else
        {
            for (index = 0; index < part_renderer.Length; index++)
            {
                part_renderer[index].sprite = color_0[index];
            }
        }
    }

    public void ConsiderationUpgrade()
    {
        // Makes the same choice as the end of Start, for use after the offset 7 flag changes.
        if (SingletonScript.variable_wardrobe[10 * target_num + 7] > 1)
        {
            if (upgrade_0 != null)
            {
                upgrade_0.SetActive(false);
            }
            if (upgrade_1 != null)
            {
                upgrade_1.SetActive(true);
            }
        }
        else
        {
            if (upgrade_1 != null)
            {
                upgrade_1.SetActive(false);
            }
            if (upgrade_0 != null)
            {
                upgrade_0.SetActive(true);
            }
        }
    }
}
