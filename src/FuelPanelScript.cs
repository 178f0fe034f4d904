/*
 * Runs the refuelling panel for one map station: it shows how much the selected vehicle can still
 * take, lets the player change that amount and charges for it. The level is read from
 * SingletonScript.variable_bouquet at 130 plus the selected vehicle index held in slot 120, and
 * 240 is the cap. IsPreparation opens the panel and calls Preparation, ChangeAmount then adjusts
 * add_fuel, and AddFuel buys only when SingletonScript.crossway_index equals this panel's station.
 * Otherwise AddFuel shows panel_move, and ConfirmMove moves crossway_index to this station before
 * trying AddFuel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class FuelPanelScript : MonoBehaviour
{
    public GameObject button_add;

    public GameObject panel_move;

    public Text price_text;

    public RectTransform arrow_image;

    public RectTransform add_image;

    public MapScript map_script;

    /// <summary>
    /// Station this panel was opened for; AddFuel compares it with SingletonScript.crossway_index,
    /// and ConfirmMove writes it there.
    /// </summary>
    private int station_index;
    /// <summary>
    /// Units to buy, kept between 0 and 240 minus the current level; both the fill image and the
    /// price text are derived from it.
    /// </summary>
    private int add_fuel;

    /// <summary>
    /// Call this before ChangeAmount or AddFuel, because both read station_index and the add_fuel
    /// that Preparation sets here.
    /// </summary>
    public void IsPreparation(int station_num)
    {
        gameObject.SetActive(true);
        station_index = station_num;

        Preparation();
    }

    private void Preparation()
    {
        // When crossway_index is -1 or lower, the panel shows an empty state with no add button
        // and a zero price.
        if(SingletonScript.crossway_index > -1)
        {
            button_add.SetActive(true);
            // The gauge angle is 120 minus the level, so a level of 100 turns the arrow to 20
            // degrees and a full 240 turns it to -120.
            arrow_image.localRotation = Quaternion.Euler(0, 0, 120 - SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]]);
            add_image.localRotation = Quaternion.Euler(0, 0, 120 - SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]]);
            // The default offer tops the tank up to 240: a level of 100 gives add_fuel 140.
            add_fuel = 240 - SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]];
            // The fill is measured against 360, so the whole 240-unit range covers two thirds of
            // the image; 140 units gives about 0.39.
            add_image.GetComponent<Image>().fillAmount = add_fuel / 360f;
            if(TransportScript.Instance.is_electric)
            {
                price_text.text = "-" + add_fuel + " $";
            }
            else
            {
                // Non-electric fuel costs the vehicle index plus one per unit: 140 units on
                // vehicle 2 cost 420 $.
                price_text.text = "-" + add_fuel * (SingletonScript.variable_bouquet[120] + 1) + " $";
            }
        }
        else
        {
            button_add.SetActive(false);
            arrow_image.localRotation = Quaternion.identity;
            add_image.localRotation = Quaternion.identity;
            add_image.GetComponent<Image>().fillAmount = 1;
            price_text.text = "0 $";
        }
    }

    /// <summary>
    /// Each step of change_fuel moves the amount by 4 units. The gauge rotation is left alone
    /// because the level itself does not change here.
    /// </summary>
    public void ChangeAmount(int change_fuel)
    {
        if (SingletonScript.crossway_index > -1)
        {
            // With a level of 100 the upper bound is 140: from 140, change_fuel -5 gives 120, and
            // +10 from 120 would give 160, which is clamped back to 140.
            add_fuel = Mathf.Clamp(add_fuel + (change_fuel * 4), 0, 240 - SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]]);
            add_image.GetComponent<Image>().fillAmount = add_fuel / 360f;
            if (TransportScript.Instance.is_electric)
            {
                price_text.text = "-" + add_fuel + " $";
            }
            else
            {
                price_text.text = "-" + add_fuel * (SingletonScript.variable_bouquet[120] + 1) + " $";
            }
        }
    }

    public void AddFuel()
    {
        // A zero amount, from a full tank or from trimming down to 0, does nothing and shows no
        // prompt.
        if (add_fuel > 0)
        {
            if (TransportScript.Instance.is_electric)
            {
                if (SingletonScript.crossway_index == station_index)
                {
                    // Electric vehicles pay one dollar per unit whatever their index.
                    if (SingletonScript.CheckCash(add_fuel))
                    {
                        // The level is raised first, and the gauge and offer are then rebuilt from
                        // the new level. Buying the whole offer leaves add_fuel at 0; buying 40 at
                        // level 100 gives level 140 and a new offer of 100.
                        SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]] += add_fuel;
                        arrow_image.localRotation = Quaternion.Euler(0, 0, 120 - SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]]);
                        add_image.localRotation = Quaternion.Euler(0, 0, 120 - SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]]);
                        add_fuel = 240 - SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]];
                        add_image.GetComponent<Image>().fillAmount = add_fuel / 360f;
                        price_text.text = "-" + add_fuel + " $";
                    }
                    else
                    {
                        UnderlyingScript.Instance.warning_cash.SetActive(true);
                    }
                }
                else
                {
                    // The player is not at this station, so the move prompt opens and ConfirmMove
                    // continues the purchase.
                    panel_move.SetActive(true);
                }
            }
            else
            {
                if (SingletonScript.crossway_index == station_index)
                {
                    if (SingletonScript.CheckCash(add_fuel * (SingletonScript.variable_bouquet[120] + 1)))
                    {
                        SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]] += add_fuel;
                        arrow_image.localRotation = Quaternion.Euler(0, 0, 120 - SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]]);
                        add_image.localRotation = Quaternion.Euler(0, 0, 120 - SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]]);
                        add_fuel = 240 - SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]];
                        add_image.GetComponent<Image>().fillAmount = add_fuel / 360f;
                        price_text.text = "-" + add_fuel * (SingletonScript.variable_bouquet[120] + 1) + " $";
                    }
                    else
                    {
                        UnderlyingScript.Instance.warning_cash.SetActive(true);
                    }
                }
                else
                {
                    panel_move.SetActive(true);
                }
            }
        }
    }

    public void ConfirmMove()
    {
        // CheckCount gates the move; when it fails, only the count warning is shown and
        // crossway_index is unchanged.
        if(SingletonScript.CheckCount())
        {
            // crossway_index is set before the AddFuel call, so that call passes the station check
            // and goes straight to the cash check.
            SingletonScript.crossway_index = station_index;
            UnderlyingScript.Instance.switch_button.SetActive(false);
            map_script.PreparationCrossway();
            panel_move.SetActive(false);

            AddFuel();
        }
        else
        {
            UnderlyingScript.Instance.warning_count.SetActive(true);
        }
    }
}
