/*
 * Runs the garage screen, where the player browses, buys and selects vehicles, trailers, vehicle
 * upgrades and drivers. Choices are kept in SingletonScript arrays: variable_bouquet slots 120,
 * 121 and 122 hold the selected vehicle, trailer and driver, and variable_wardrobe holds what is
 * owned. Next redraws the browse state in one of two modes set by is_switch, vehicles on
 * transport_set or trailers on trailer_set; NextSwitch acts on the item shown, BackSwitch leaves
 * the current mode, and Update slides the active set toward target_position. Each purchase opens a
 * confirm panel whose Confirm method checks cash before it records ownership.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GarageScript : MonoBehaviour
{
    public Image fuel_image;
    public Image button_back;
    public Image button_next;
    public Image category_image;

    public SpriteRenderer[] driver_renderer;


    public Sprite[] category_sprite;
    public Sprite[] driver_sprite;
    public Sprite fuel_sprite;
    public Sprite battery_sprite;

    public Sprite select_sprite;
    public Sprite unselect_sprite;

    public Sprite map_sprite;
    public Sprite back_sprite;
    public Sprite next_sprite;
    public Sprite get_sprite;
    public Sprite lock_sprite;
    public Sprite full_sprite;

    public Text fuel_text;
    public Text target_price;
    public Text target_confirm_price;
    public Text upgrade_confirm_price;

    public GameObject transport_set;
    public GameObject trailer_set;

    public GameObject specific_panel;
    public GameObject target_confirm_panel;

    public GameObject driver_panel;
    public GameObject driver_confirm_panel;

    public GameObject upgrade_panel;
    public GameObject upgrade_confirm_panel;

    public Image[] driver_select;
    public Image[] upgrade_select;

    public GameObject[] driver_price;
    public Text[] upgrade_price;

    public UpgradeScript[] upgrade_script;

    /// <summary>
    /// Set that Update moves; it is swapped between transport_set and trailer_set whenever the mode
    /// changes.
    /// </summary>
    private Transform target_transform;
    /// <summary>
    /// Goal position for that set; x is -20 times target_index, so items sit 20 units apart and
    /// index 3 places the set at x -60.
    /// </summary>
    private Vector3 target_position;

    /// <summary>
    /// In vehicle mode this runs from 0 to upgrade_script.Length; in trailer mode it runs from 0 to
    /// 14. The upgrade methods use it as the vehicle index, so they assume vehicle mode.
    /// </summary>
    private int target_index;
    /// <summary>
    /// Shared by upgrades and drivers: ChangeUpgrade and ChangeDriver store the chosen item here
    /// and the matching Confirm method reads it, so each confirm must follow its own Change call.
    /// </summary>
    private int pending_num;
    /// <summary>
    /// Loop counter reused by several methods; it carries no state between calls.
    /// </summary>
    private int index;
    /// <summary>
    /// False in vehicle mode, true in trailer mode; Next, NextSwitch, BackSwitch and
    /// ConfirmBuyTransport all branch on it.
    /// </summary>
    private bool is_switch;
    /// <summary>
    /// Last CheckF result, kept so CashChange can tell when it flips.
    /// </summary>
    private bool is_status;

    public void Awake()
    {
        is_switch = false;

        // The garage guide appears only once, because the flag is cleared right after it is shown.
        if (SingletonScript.guide_value[0] == 1)
        {
            Guide();
            SingletonScript.guide_value[0] = 0;
        }

        index = 0;
        while(index < driver_renderer.Length)
        {
            // Every driver renderer gets the sprite of the selected driver in slot 122.
            driver_renderer[index].sprite = driver_sprite[SingletonScript.variable_bouquet[122]];
            ++index;
        }

        // The screen opens on the selected vehicle, and the position is assigned directly rather
        // than lerped, so there is no slide when the garage opens.
        target_index = SingletonScript.variable_bouquet[120];

        target_transform = transport_set.transform;
        target_position = new Vector3(-20 * target_index, 0, 0);
        target_transform.position = target_position;

        is_status = SingletonScript.CheckF();

        // Paired with the removal in OnDestroy; the handler only does work when the CheckF result
        // changes.
        SingletonScript.CashChange += CashChange;

        // A step of 0 redraws the current item without moving.
        Next(0);
    }

    public void Guide()
    {
        GuideScript.Instance.Guide("guide_garage");
    }

    /// <summary>
    /// The three values are ignored. A redraw happens only when CheckF changes, because the vehicle
    /// gate and the trailer offers in Next depend on it.
    /// </summary>
    public void CashChange(int cash_value, int count_value, int rating_value)
    {
        if(is_status != SingletonScript.CheckF())
        {
            is_status = SingletonScript.CheckF();

            Next(0);
        }
    }

    private void Update()
    {
        // Each frame the set covers 10% of the remaining distance, so it eases in and its speed
        // depends on the frame rate.
        target_transform.position = Vector3.Lerp(target_transform.position, target_position, .1f);
    }

    public void Next(int step_value)
    {
        // Any open panel is closed first, so every step starts from a clean screen.
        UnderlyingScript.Instance.ClosePanel();

        if (is_switch == false)
        {
            // The upper bound is upgrade_script.Length, one past the last vehicle; that extra slot
            // has no fuel panel, and NextSwitch loads ScenePrize there.
            target_index = Mathf.Clamp(target_index + step_value, 0, upgrade_script.Length);
            target_position.x = -20 * target_index;

            // Indexes 6 and up are open only while CheckF is true; otherwise they show the full
            // sprite and price, and NextSwitch opens the store.
            if (target_index < 6 || SingletonScript.CheckF())
            {
                // variable_wardrobe[155] holds the highest owned vehicle index, so owning index n
                // counts every lower index as owned.
                if (target_index <= SingletonScript.variable_wardrobe[155])
                {
                    if (target_index < upgrade_script.Length)
                    {
                        specific_panel.SetActive(true);
                        // A level of 240 shows as 100 %; every level under 60 shows as 25 %, and
                        // 180 shows as 75 %.
                        if (SingletonScript.variable_bouquet[130 + target_index] < 60)
                        {
                            fuel_text.text = "25 %";
                        }
                        else
                        {
                            fuel_text.text = Mathf.Round(SingletonScript.variable_bouquet[130 + target_index] / 2.4f) + " %";
                        }

                        if (upgrade_script[target_index].is_electric)
                        {
                            fuel_image.sprite = battery_sprite;
                        }
                        else
                        {
                            fuel_image.sprite = fuel_sprite;
                        }
                    }
                    else
                    {
                        specific_panel.SetActive(false);
                    }

                    button_next.sprite = next_sprite;
                    target_price.gameObject.SetActive(false);
                }
                else if (target_index == SingletonScript.variable_wardrobe[155] + 1)
                {
                    specific_panel.SetActive(false);
                    target_price.gameObject.SetActive(true);
                    target_price.text = 10000 + target_index * 12000 + " $";
                    button_next.sprite = get_sprite;
                }
                else if(target_index > SingletonScript.variable_wardrobe[155] + 1)
                {
                    button_next.sprite = lock_sprite;
                    target_price.text = 10000 + target_index * 12000 + " $";
                }
            }
            else
            {
                target_price.gameObject.SetActive(true);
                specific_panel.SetActive(false);
                target_price.text = 10000 + target_index * 12000 + " $";
                button_next.sprite = full_sprite;
            }
        }
        else
        {
            // Trailers span indexes 0 to 14, in five tiers of three.
            target_index = Mathf.Clamp(target_index + step_value, 0, 14);
            target_position.x = -20 * target_index;

            // Tier 0 is free. The next button appears only when the selected vehicle's
            // trailer_index matches the tier, here 0, and the tiers below follow the same rule.
            if (target_index < 3)
            {
                if(upgrade_script[SingletonScript.variable_bouquet[120]].trailer_index == 0)
                {
                    button_next.gameObject.SetActive(true);
                    button_next.sprite = next_sprite;
                }
                else
                {
                    button_next.gameObject.SetActive(false);
                }

                target_price.gameObject.SetActive(false);
            }
            else if (target_index < 6)
            {
                // Tier 1 ownership flags sit at 167 plus the index, slots 170 to 172; tiers 2 to 4
                // use offsets 169, 171 and 173, giving slots 175-177, 180-182 and 185-187.
                if (SingletonScript.variable_wardrobe[167 + target_index] > 0)
                {
                    if (upgrade_script[SingletonScript.variable_bouquet[120]].trailer_index == 1)
                    {
                        button_next.gameObject.SetActive(true);
                        button_next.sprite = next_sprite;
                    }
                    else
                    {
                        button_next.gameObject.SetActive(false);
                    }

                    target_price.gameObject.SetActive(false);
                }
                else
                {
                    if (upgrade_script[SingletonScript.variable_bouquet[120]].trailer_index == 1)
                    {
                        button_next.gameObject.SetActive(true);
                        button_next.sprite = get_sprite;
                    }
                    else
                    {
                        button_next.gameObject.SetActive(false);
                    }

                    target_price.gameObject.SetActive(true);
                    // Tier prices are 4000, 8000, 12000 and 16000 $ for tiers 1 to 4.
                    target_price.text = "4000 $";
                }
            }
            else if (target_index < 9)
            {
                if (SingletonScript.variable_wardrobe[169 + target_index] > 0)
                {
                    if (upgrade_script[SingletonScript.variable_bouquet[120]].trailer_index == 2)
                    {
                        button_next.gameObject.SetActive(true);
                        button_next.sprite = next_sprite;
                    }
                    else
                    {
                        button_next.gameObject.SetActive(false);
                    }

                    target_price.gameObject.SetActive(false);
                }
                else
                {
                    if (upgrade_script[SingletonScript.variable_bouquet[120]].trailer_index == 2)
                    {
                        button_next.gameObject.SetActive(true);
                        button_next.sprite = get_sprite;
                    }
                    else
                    {
                        button_next.gameObject.SetActive(false);
                    }

                    target_price.gameObject.SetActive(true);
                    target_price.text = "8000 $";
                }
            }
            else if (target_index < 12)
            {
                if (SingletonScript.variable_wardrobe[171 + target_index] > 0)
                {
                    if (upgrade_script[SingletonScript.variable_bouquet[120]].trailer_index == 3)
                    {
                        button_next.gameObject.SetActive(true);
                        button_next.sprite = next_sprite;
                    }
                    else
                    {
                        button_next.gameObject.SetActive(false);
                    }

                    target_price.gameObject.SetActive(false);
                }
                else
                {
                    if (upgrade_script[SingletonScript.variable_bouquet[120]].trailer_index == 3)
                    {
                        button_next.gameObject.SetActive(true);
                        button_next.sprite = get_sprite;
                    }
                    else
                    {
                        button_next.gameObject.SetActive(false);
                    }

                    target_price.gameObject.SetActive(true);
                    target_price.text = "12000 $";
                }
            }
            else
            {
                if(SingletonScript.variable_wardrobe[173 + target_index] > 0)
                {
                    if (upgrade_script[SingletonScript.variable_bouquet[120]].trailer_index == 4)
                    {
                        button_next.gameObject.SetActive(true);
                        button_next.sprite = next_sprite;
                    }
                    else
                    {
                        button_next.gameObject.SetActive(false);
                    }

                    target_price.gameObject.SetActive(false);
                }
                else
                {
                    if (upgrade_script[SingletonScript.variable_bouquet[120]].trailer_index == 4)
                    {
                        button_next.gameObject.SetActive(true);
                        button_next.sprite = get_sprite;
                    }
                    else
                    {
                        button_next.gameObject.SetActive(false);
                    }

                    target_price.gameObject.SetActive(true);
                    target_price.text = "16000 $";
                }
            }

            // The position within a tier (index mod 3) picks the category sprite and
            // SingletonScript.trailer_index: index 7 gives 1 and index 12 gives 0.
            if(target_index == 0 || target_index == 3 || target_index == 6 || target_index == 9 || target_index == 12)
            {
                category_image.sprite = category_sprite[0];
                SingletonScript.trailer_index = 0;
            }
            else if (target_index == 1 || target_index == 4 || target_index == 7 || target_index == 10 || target_index == 13)
            {
                category_image.sprite = category_sprite[1];
                SingletonScript.trailer_index = 1;
            }
            else if (target_index == 2 || target_index == 5 || target_index == 8 || target_index == 11 || target_index == 14)
            {
                category_image.sprite = category_sprite[2];
                SingletonScript.trailer_index = 2;
            }
        }
    }

    public void NextSwitch()
    {
        if(is_switch == false)
        {
            if (target_index < 6 || SingletonScript.CheckF())
            {
                if (target_index <= SingletonScript.variable_wardrobe[155])
                {
                    if (target_index < upgrade_script.Length)
                    {
                        is_switch = true;
                        button_back.sprite = back_sprite;

                        // The selected vehicle is saved before switching, so the trailer tier
                        // checks in Next read the vehicle just chosen.
                        SingletonScript.variable_bouquet[120] = target_index;

                        trailer_set.SetActive(true);
                        target_transform = trailer_set.transform;
                        // Trailer mode opens on the saved trailer, and the position is snapped
                        // because a different set is now moving.
                        target_index = SingletonScript.variable_bouquet[121];
                        target_position.x = -20 * target_index;
                        target_transform.position = target_position;

                        category_image.gameObject.SetActive(true);

                        transport_set.SetActive(false);
                        specific_panel.SetActive(false);

                        Next(0);
                    }
                    else
                    {
                        // The slot past the last vehicle leaves the garage: the vehicle index is
                        // stored, the common canvas is hidden, the camera size is set to 5 and
                        // ScenePrize is loaded.
                        UnderlyingScript.Instance.loading_panel.SetActive(true);
                        SingletonScript.variable_bouquet[120] = target_index;
                        UnderlyingScript.Instance.ClosePanel();
                        UnderlyingScript.Instance.common_canvas.SetActive(false);
                        Camera.main.orthographicSize = 5f;
                        SceneManager.LoadScene("ScenePrize");
                    }
                }
                else if (target_index == SingletonScript.variable_wardrobe[155] + 1)
                {
                    // The confirm panel shows the same formula as the price text: index 2 gives
                    // -34000 $.
                    target_confirm_panel.SetActive(true);
                    target_confirm_price.text = "-" + (10000 + target_index * 12000) + " $";
                }
                else if (target_index > SingletonScript.variable_wardrobe[155] + 1)
                {
                    // Tapping a locked vehicle jumps back to the first one that can be bought,
                    // instead of offering a purchase.
                    target_index = SingletonScript.variable_wardrobe[155] + 1;
                    target_position.x = -20 * target_index;
                    target_price.text = 10000 + target_index * 12000 + " $";
                    specific_panel.SetActive(false);
                    button_next.sprite = get_sprite;
                }
            }
            else
            {
                // Vehicles from index 6 need CheckF, so the store panel opens instead.
                UnderlyingScript.Instance.store_panel.SetActive(true);
            }
        }
        else
        {
            if (target_index < 3)
            {
                // Choosing a trailer stores it in slot 121 and hands over to
                // UnderlyingScript.Preparation.
                SingletonScript.variable_bouquet[121] = target_index;
                UnderlyingScript.Instance.Preparation();
            }
            else if (target_index < 6)
            {
                if (SingletonScript.variable_wardrobe[167 + target_index] > 0)
                {
                    SingletonScript.variable_bouquet[121] = target_index;
                    UnderlyingScript.Instance.Preparation();
                }
                else
                {
                    // The unowned trailer's tier price is shown, and ConfirmBuyTransport charges
                    // that same amount.
                    target_confirm_panel.SetActive(true);
                    target_confirm_price.text = "-4000 $";
                }
            }
            else if (target_index < 9)
            {
                if (SingletonScript.variable_wardrobe[169 + target_index] > 0)
                {
                    SingletonScript.variable_bouquet[121] = target_index;
                    UnderlyingScript.Instance.Preparation();
                }
                else
                {
                    target_confirm_panel.SetActive(true);
                    target_confirm_price.text = "-8000 $";
                }
            }
            else if (target_index < 12)
            {
                if (SingletonScript.variable_wardrobe[171 + target_index] > 0)
                {
                    SingletonScript.variable_bouquet[121] = target_index;
                    UnderlyingScript.Instance.Preparation();
                }
                else
                {
                    target_confirm_panel.SetActive(true);
                    target_confirm_price.text = "-12000 $";
                }
            }
            else
            {
                if (SingletonScript.variable_wardrobe[173 + target_index] > 0)
                {
                    SingletonScript.variable_bouquet[121] = target_index;
                    UnderlyingScript.Instance.Preparation();
                }
                else
                {
                    target_confirm_panel.SetActive(true);
                    target_confirm_price.text = "-16000 $";
                }
            }
        }
    }

    public void BackSwitch()
    {
        if(is_switch == false)
        {
            // In vehicle mode, back returns to the map canvas.
            UnderlyingScript.Instance.map_canvas.SetActive(true);
            UnderlyingScript.Instance.ClosePanel();
        }
        else
        {
            is_switch = false;
            button_back.sprite = map_sprite;

            // Shown again because trailer mode may have hidden it for a tier mismatch.
            button_next.gameObject.SetActive(true);

            // The trailer being viewed is written to slot 121 before leaving, so trailer mode
            // reopens on it next time.
            SingletonScript.variable_bouquet[121] = target_index;

            transport_set.SetActive(true);
            target_transform = transport_set.transform;
            // Returns to the vehicle saved in slot 120 when trailer mode was entered.
            target_index = SingletonScript.variable_bouquet[120];
            target_position.x = -20 * target_index;
            target_transform.position = target_position;

            trailer_set.SetActive(false);
            category_image.gameObject.SetActive(false);

            Next(0);
        }
    }

    public void ConfirmBuyTransport()
    {
        if(is_switch == false)
        {
            // Charges the price of the vehicle on screen, which Next and NextSwitch keep as the
            // one right after the highest owned.
            if (SingletonScript.CheckCash(10000 + target_index * 12000))
            {
                target_confirm_panel.SetActive(false);
                // Ownership is a high-water mark, so storing the index is enough to unlock this
                // vehicle and all below it.
                SingletonScript.variable_wardrobe[155] = target_index;
                Next(0);
            }
            else
            {
                target_confirm_panel.SetActive(false);
                UnderlyingScript.Instance.warning_cash.SetActive(true);
            }
        }
        else
        {
            // This branch covers tier 1; tier 0 trailers never open the confirm panel.
            if (target_index < 6)
            {
                if (SingletonScript.CheckCash(4000))
                {
                    SingletonScript.variable_wardrobe[167 + target_index] = 1;
                    Next(0);
                }
                else
                {
                    target_confirm_panel.SetActive(false);
                    UnderlyingScript.Instance.warning_cash.SetActive(true);
                }
            }
            else if (target_index < 9)
            {
                if (SingletonScript.CheckCash(8000))
                {
                    SingletonScript.variable_wardrobe[169 + target_index] = 1;
                    Next(0);
                }
                else
                {
                    target_confirm_panel.SetActive(false);
                    UnderlyingScript.Instance.warning_cash.SetActive(true);
                }
            }
            else if (target_index < 12)
            {
                if (SingletonScript.CheckCash(12000))
                {
                    SingletonScript.variable_wardrobe[171 + target_index] = 1;
                    Next(0);
                }
                else
                {
                    target_confirm_panel.SetActive(false);
                    UnderlyingScript.Instance.warning_cash.SetActive(true);
                }
            }
            else
            {
                if (SingletonScript.CheckCash(16000))
                {
                    SingletonScript.variable_wardrobe[173 + target_index] = 1;
                    Next(0);
                }
                else
                {
                    target_confirm_panel.SetActive(false);
                    UnderlyingScript.Instance.warning_cash.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Each vehicle has a block of ten ownership slots starting at 10 times its index, so part
    /// indexes must stay below 10 or they would read the next vehicle's block. A slot holds 0 when
    /// not bought, 1 when bought and off, and 2 when bought and on.
    /// </summary>
    public void PreparationUpgrade()
    {
        UnderlyingScript.Instance.ClosePanel();

        upgrade_panel.SetActive(true);

        index = 0;
        while(index < upgrade_price.Length)
        {
            if(SingletonScript.variable_wardrobe[10 * target_index + index] > 0)
            {
                if(SingletonScript.variable_wardrobe[10 * target_index + index] > 1)
                {
                    upgrade_price[index].gameObject.SetActive(false);
                    upgrade_select[index].gameObject.SetActive(true);
                    upgrade_select[index].sprite = select_sprite;
                }
                else
                {
                    upgrade_price[index].gameObject.SetActive(false);
                    upgrade_select[index].gameObject.SetActive(true);
                    upgrade_select[index].sprite = unselect_sprite;
                }
            }
            else
            {
                upgrade_price[index].gameObject.SetActive(true);
                // Price is 800 plus 100 per part index plus 300 per vehicle index: part 2 on
                // vehicle 3 costs 1900 $.
                upgrade_price[index].text = (800 + (index * 100) + (target_index * 300)).ToString() + " $";
                upgrade_select[index].gameObject.SetActive(false);
            }

            ++index;
        }
    }

    /// <summary>
    /// A tap on an owned part switches it between 1 and 2; a tap on a part not yet bought opens the
    /// confirm panel. Parts 2, 3, 4 and 7 also call the matching upgrade_script method, so the
    /// vehicle reflects the change; other parts only change the stored value.
    /// </summary>
    public void ChangeUpgrade(int part_num)
    {
        if(SingletonScript.variable_wardrobe[10 * target_index + part_num] > 0)
        {
            if (SingletonScript.variable_wardrobe[10 * target_index + part_num] > 1)
            {
                SingletonScript.variable_wardrobe[10 * target_index + part_num] = 1;
                if(part_num == 2)
                {
                    upgrade_script[target_index].ConsiderationSpring();
                }
                else if(part_num == 3)
                {
                    upgrade_script[target_index].ConsiderationWheel();
                }
                else if (part_num == 4)
                {
                    upgrade_script[target_index].ConsiderationColor();
                }
                else if (part_num == 7)
                {
                    upgrade_script[target_index].ConsiderationUpgrade();
                }

                upgrade_select[part_num].sprite = unselect_sprite;
            }
            else
            {
                SingletonScript.variable_wardrobe[10 * target_index + part_num] = 2;
                if (part_num == 2)
                {
                    upgrade_script[target_index].ConsiderationSpring();
                }
                else if (part_num == 3)
                {
                    upgrade_script[target_index].ConsiderationWheel();
                }
                else if (part_num == 4)
                {
                    upgrade_script[target_index].ConsiderationColor();
                }
                else if (part_num == 7)
                {
                    upgrade_script[target_index].ConsiderationUpgrade();
                }

                upgrade_select[part_num].sprite = select_sprite;
            }
        }
        else
        {
            upgrade_confirm_panel.SetActive(true);
            upgrade_confirm_price.text = "-" + (800 + (part_num * 100) + (target_index * 300)) + " $";
            // Saved for ConfirmBuyUpgrade, which rebuilds the price from this value and
            // target_index.
            pending_num = part_num;
        }
    }
    
    /// <summary>
    /// A bought part is switched on at once (value 2). The confirm panel closes whether or not the
    /// cash check passes.
    /// </summary>
    public void ConfirmBuyUpgrade()
    {
        if (SingletonScript.CheckCash(800 + (pending_num * 100) + (target_index * 300)))
        {
            SingletonScript.variable_wardrobe[10 * target_index + pending_num] = 2;

            upgrade_price[pending_num].gameObject.SetActive(false);
            upgrade_select[pending_num].gameObject.SetActive(true);
            upgrade_select[pending_num].sprite = select_sprite;

            if(pending_num == 2)
            {
                upgrade_script[target_index].ConsiderationSpring();
            }
            else if(pending_num == 3)
            {
                upgrade_script[target_index].ConsiderationWheel();
            }
            else if(pending_num == 4)
            {
                upgrade_script[target_index].ConsiderationColor();
            }
            else if(pending_num == 7)
            {
                upgrade_script[target_index].ConsiderationUpgrade();
            }
        }
        else
        {
            UnderlyingScript.Instance.warning_cash.SetActive(true);
        }

        upgrade_confirm_panel.SetActive(false);
    }
    /// <summary>
    /// Driver 0 is always available. Driver n is owned when variable_wardrobe[189 + n] is above 0,
    /// so flags start at slot 190. driver_price is shifted down by one because driver 0 has no
    /// price. The marks are refreshed only while CheckF is true.
    /// </summary>
    public void PreparationDriver()
    {
        UnderlyingScript.Instance.ClosePanel();

        driver_panel.SetActive(true);

        if (SingletonScript.CheckF())
        {
            if (SingletonScript.variable_bouquet[122] == 0)
            {
                driver_select[0].sprite = select_sprite;
            }
            else
            {
                driver_select[0].sprite = unselect_sprite;
            }

            index = 1;
            while (index < driver_select.Length)
            {
                if (SingletonScript.variable_wardrobe[189 + index] > 0)
                {
                    driver_price[index - 1].SetActive(false);
                    if (SingletonScript.variable_bouquet[122] == index)
                    {
                        driver_select[index].sprite = select_sprite;
                    }
                    else
                    {
                        driver_select[index].sprite = unselect_sprite;
                    }
                }
                else
                {
                    driver_price[index - 1].SetActive(true);
                    // An unowned driver shows only its price; ConfirmDriver shows the select mark
                    // again after a purchase.
                    driver_select[index].gameObject.SetActive(false);
                }

                ++index;
            }
        }
    }

    /// <summary>
    /// Driver 0 can always be chosen; paid drivers need CheckF, and without it the store panel
    /// opens.
    /// </summary>
    public void ChangeDriver(int driver_num)
    {
        if (driver_num > 0)
        {
            if (SingletonScript.CheckF())
            {
                if (SingletonScript.variable_wardrobe[189 + driver_num] > 0)
                {
                    // The old driver's mark is cleared through slot 122 before that slot is
                    // overwritten.
                    driver_select[SingletonScript.variable_bouquet[122]].sprite = unselect_sprite;
                    driver_select[driver_num].sprite = select_sprite;
                    SingletonScript.variable_bouquet[122] = driver_num;

                    index = 0;
                    while (index < driver_renderer.Length)
                    {
                        driver_renderer[index].sprite = driver_sprite[SingletonScript.variable_bouquet[122]];
                        ++index;
                    }
                }
                else
                {
                    driver_confirm_panel.SetActive(true);
                    // Saved for ConfirmDriver; it shares this field with the upgrade purchase
                    // flow.
                    pending_num = driver_num;
                }
            }
            else
            {
                driver_panel.SetActive(false);
                UnderlyingScript.Instance.store_panel.SetActive(true);
            }
        }
        else
        {
            driver_select[SingletonScript.variable_bouquet[122]].sprite = unselect_sprite;
            driver_select[0].sprite = select_sprite;
            SingletonScript.variable_bouquet[122] = 0;

            index = 0;
            while (index < driver_renderer.Length)
            {
                driver_renderer[index].sprite = driver_sprite[0];
                ++index;
            }
        }
    }

    /// <summary>
    /// Drivers cost a flat 10000 $. Unlike an upgrade purchase, buying a driver also selects it and
    /// updates every renderer; the confirm panel closes either way.
    /// </summary>
    public void ConfirmDriver()
    {
        if (SingletonScript.CheckCash(10000))
        {
            SingletonScript.variable_wardrobe[189 + pending_num] = 1;

            driver_select[SingletonScript.variable_bouquet[122]].sprite = unselect_sprite;
            driver_select[pending_num].gameObject.SetActive(true);
            driver_select[pending_num].sprite = select_sprite;
            // driver_price is shifted down by one, as in PreparationDriver.
            driver_price[pending_num - 1].SetActive(false);

            SingletonScript.variable_bouquet[122] = pending_num;

            index = 0;
            while (index < driver_renderer.Length)
            {
                driver_renderer[index].sprite = driver_sprite[SingletonScript.variable_bouquet[122]];
                ++index;
            }
        }
        else
        {
            UnderlyingScript.Instance.warning_cash.SetActive(true);
        }

        driver_confirm_panel.SetActive(false);
    }
    /// <summary>
    /// The handler is removed from the static event so it is not called on this garage after it has
    /// been destroyed.
    /// </summary>
    private void OnDestroy()
    {
        SingletonScript.CashChange -= CashChange;
    }
}
