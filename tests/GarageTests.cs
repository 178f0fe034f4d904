/*
 * Drives the garage screen through scripted presses and checks two things: what the screen shows,
 * and what it writes into SingletonScript's arrays and Game.Cash. Each test calls Game.Start
 * first. Values written into the arrays before a press are the values the garage reads on that
 * press. Game.Play runs its commands in order, so each command acts on the screen left by the ones
 * before it. A null from Game.Shown is taken as the object being hidden.
 */
using System.Reflection;
using UnityEngine.SceneManagement;
using Xunit;

public class GarageTests
{
    [Fact]
    public void NextShowsFuelPriceLockAndFullVersion()
    {
        Game.Start();
        // The text is read when Next redraws. Both values fit a scale of 240, the start value
        // StartTests checks for indices 130 to 144: 120/240 is 50 %, and 59/240 is 24.6, shown
        // rounded as 25 %.
        SingletonScript.variable_bouquet[130] = 59;
        // A step of 0 keeps the same vehicle but still redraws. The second press proves this by
        // picking up the changed value.
        Game.Play("press garage.Next 0");
        Assert.Equal("fuel_text text \"25 %\"", Game.Shown("fuel_text"));
        SingletonScript.variable_bouquet[130] = 120;
        Game.Play("press garage.Next 0");
        Assert.Equal("fuel_text text \"50 %\"", Game.Shown("fuel_text"));
        // With wardrobe[155] at 0, vehicle 1 offers its price and the buy sprite, and the next
        // step to vehicle 2 shows the lock.
        Game.Play("press garage.Next 1");
        Assert.Equal("button_next sprite get_sprite", Game.Shown("button_next"));
        Assert.Equal("target_price text \"22000 $\"", Game.Shown("target_price"));
        Assert.Null(Game.Shown("specific_panel"));
        Game.Play("press garage.Next 1");
        Assert.Equal("button_next sprite lock_sprite", Game.Shown("button_next"));
        // Raising wardrobe[155] to 3 lets vehicle 3 show its battery fuel icon instead of a lock.
        SingletonScript.variable_wardrobe[155] = 3;
        Game.Play("press garage.Next 1");
        Assert.Equal("fuel_image sprite battery_sprite", Game.Shown("fuel_image"));
        // Vehicle 6 carries the full-version sprite while wardrobe[154] is 0, and NextSwitch there
        // opens the store.
        Game.Play("press garage.Next 3", "press garage.NextSwitch");
        Assert.Equal("button_next sprite full_sprite", Game.Shown("button_next"));
        Assert.NotNull(Game.Shown("store_panel"));
    }

    [Fact]
    public void BuyingAVehicleTakesItsPriceOrWarns()
    {
        Game.Start();
        // NextSwitch on a vehicle not yet owned opens the confirm panel, with the price shown as a
        // negative amount.
        Game.Play("press garage.Next 1", "press garage.NextSwitch");
        Assert.Equal("target_confirm_price text \"-22000 $\"", Game.Shown("target_confirm_price"));
        // 600 $ against 22000 $ is refused with the cash warning, and neither cash nor
        // wardrobe[155] changes.
        Game.Play("press garage.ConfirmBuyTransport");
        Assert.NotNull(Game.Shown("warning_cash"));
        Assert.Equal(0, SingletonScript.variable_wardrobe[155]);
        Assert.Equal(600, Game.Cash);

        // 30000 - 22000 leaves 8000. The purchase raises wardrobe[155] to 1, so the button becomes
        // the plain next sprite.
        Game.Cash = 30000;
        Game.Play("press garage.NextSwitch", "press garage.ConfirmBuyTransport");
        Assert.Equal(1, SingletonScript.variable_wardrobe[155]);
        Assert.Equal(8000, Game.Cash);
        Assert.Equal("button_next sprite next_sprite", Game.Shown("button_next"));
    }

    [Fact]
    public void TrailersAreBoughtChosenAndDepartFromTheGarage()
    {
        Game.Start();
        Game.Cash = 5000;
        // bouquet[121] chooses which category NextSwitch opens. With 2 the category image is
        // category_sprite_2, and the prices listed are trailer prices.
        SingletonScript.variable_bouquet[121] = 2;
        Game.Play("press garage.NextSwitch");
        Assert.Equal("category_image sprite category_sprite_2", Game.Shown("category_image"));
        Game.Play("press garage.Next 2");
        Assert.Equal("target_price text \"4000 $\"", Game.Shown("target_price"));
        Assert.Null(Game.Shown("button_next"));
        // Buying index 2 takes 4000 of the 5000, leaving 1000, and stores 1 in wardrobe[171].
        Game.Play("press garage.NextSwitch", "press garage.ConfirmBuyTransport");
        Assert.Equal(1, SingletonScript.variable_wardrobe[171]);
        Assert.Equal(1000, Game.Cash);
        Game.Play("press garage.Next 3");
        Assert.Equal("target_price text \"8000 $\"", Game.Shown("target_price"));

        // The first BackSwitch sets bouquet[121] to 7 and hides the trailer set, and the second
        // one brings up the map.
        Game.Play("press garage.BackSwitch");
        Assert.Equal(7, SingletonScript.variable_bouquet[121]);
        Assert.Null(Game.Shown("trailer_set"));
        Game.Play("press garage.BackSwitch");
        Assert.NotNull(Game.Shown("map_canvas"));

        // From 7, a step of -7 reaches 0, and NextSwitch there departs. Two frames later
        // Transport_0 is the active scene and both indices are 0.
        Game.Play("press garage.NextSwitch", "press garage.Next -7", "press garage.NextSwitch", "frames 2");
        Assert.Equal(0, SingletonScript.variable_bouquet[121]);
        Assert.Equal(0, SingletonScript.crossway_index);
        Assert.Equal("Transport_0", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void UpgradesAreBoughtSwitchedAndShown()
    {
        Game.Start();
        SingletonScript.variable_wardrobe[155] = 1;
        SingletonScript.variable_wardrobe[13] = 2;
        // With wardrobe[13] at 2, slot 3 is marked as selected, and choosing slot 3 stores 1 and
        // changes the wheel sprite on transport_1.
        Game.Play("press garage.Next 1", "press garage.PreparationUpgrade");
        Assert.Equal("upgrade_price_2 text \"1300 $\"", Game.Shown("upgrade_price_2"));
        Assert.Equal("upgrade_select_3 sprite select_sprite", Game.Shown("upgrade_select_3"));
        Game.Play("press garage.ChangeUpgrade 3");
        Assert.Equal("wheel_renderer_0 sprite wheel_0_0", Game.Shown("wheel_renderer_0", "transport_1"));
        Assert.Equal(1, SingletonScript.variable_wardrobe[13]);

        // Slot 7 costs 1800 $. The starting 600 is refused and wardrobe[17] stays 0. With 2000 the
        // purchase leaves 200, stores 2 and shows upgrade_1 on transport_1.
        Game.Play("press garage.ChangeUpgrade 7", "press garage.ConfirmBuyUpgrade");
        Assert.NotNull(Game.Shown("warning_cash"));
        Assert.Equal(0, SingletonScript.variable_wardrobe[17]);
        Game.Cash = 2000;
        Game.Play("press garage.ChangeUpgrade 7");
        Assert.Equal("upgrade_confirm_price text \"-1800 $\"", Game.Shown("upgrade_confirm_price"));
        Game.Play("press garage.ConfirmBuyUpgrade");
        Assert.Equal(2, SingletonScript.variable_wardrobe[17]);
        Assert.Equal(200, Game.Cash);
        Assert.Equal("upgrade_1", Game.Shown("upgrade_1", "transport_1"));
    }

    [Fact]
    public void UpgradeScriptShowsSavedPartsAtStart()
    {
        Game.Start();
        // The values are written before pause so that they go through the saved prefs. The second
        // Game.Start reads them back, and the vehicle shown at start draws those parts.
        SingletonScript.variable_wardrobe[2] = 2;
        SingletonScript.variable_wardrobe[4] = 2;
        SingletonScript.variable_wardrobe[7] = 2;
        Game.Play("pause");
        Game.Start(Game.Prefs);
        Assert.Equal("spiring_transform_0 pos 0,-0.2", Game.Shown("spiring_transform_0"));
        Assert.Equal("part_renderer_0 sprite color_1_0", Game.Shown("part_renderer_0"));
        Assert.NotNull(Game.Shown("upgrade_1"));
    }

    [Fact]
    public void DriversNeedTheFullVersion()
    {
        Game.Start();
        // Without the full version, choosing driver 1 opens the store instead of the driver panel.
        Game.Play("press garage.PreparationDriver", "press garage.ChangeDriver 1");
        Assert.NotNull(Game.Shown("store_panel"));
        Assert.Null(Game.Shown("driver_panel"));

        // Only a test sets the full version; the store would raise a cash event with it.
        SingletonScript.variable_wardrobe[154] = 1;
        Game.Cash = 10000;
        // CashUpdate raises the cash event so the garage redraws with the new cash and full
        // version.
        SingletonScript.CashUpdate();
        Game.Play("press garage.PreparationDriver");
        Assert.NotNull(Game.Shown("driver_price_2"));
        // Driver 2 costs the whole 10000 and is stored in bouquet[122]. Going back to driver 0
        // needs no confirm and stores 0 directly.
        Game.Play("press garage.ChangeDriver 2", "press garage.ConfirmDriver");
        Assert.Equal(0, Game.Cash);
        Assert.Equal(2, SingletonScript.variable_bouquet[122]);
        Assert.Equal("driver_renderer sprite driver_sprite_2", Game.Shown("driver_renderer"));
        Assert.Equal("driver_select_2 sprite select_sprite", Game.Shown("driver_select_2"));
        Game.Play("press garage.ChangeDriver 0");
        Assert.Equal(0, SingletonScript.variable_bouquet[122]);
        Assert.Equal("driver_renderer sprite driver_sprite_0", Game.Shown("driver_renderer"));
    }

    [Fact]
    public void PrizeSlotNeedsTheFullVersion()
    {
        Game.Start();
        SingletonScript.variable_wardrobe[155] = 12;
        // Slot 12 opens the store until wardrobe[154] is set. After that, NextSwitch loads
        // ScenePrize within one frame and leaves no loading panel.
        Game.Play("press garage.Next 12", "press garage.NextSwitch", "frames 1");
        Assert.NotNull(Game.Shown("store_panel"));

        SingletonScript.variable_wardrobe[154] = 1;
        Game.Play("press garage.NextSwitch", "frames 1");
        Assert.StartsWith("scene ScenePrize camera 5", Game.Play("show"));
        Assert.Null(Game.Shown("loading_panel"));
    }

    [Fact]
    public void GarageFollowsCashEventsUntilDestroyed()
    {
        Game.Start();
        Game.Play("press garage.Next 6");
        Assert.Equal("button_next sprite full_sprite", Game.Shown("button_next"));
        SingletonScript.variable_wardrobe[154] = 1;
        // The garage handles SingletonScript's cash event: raising it redraws vehicle 6 from the
        // full-version sprite to the lock sprite.
        SingletonScript.CashUpdate();
        Assert.Equal("button_next sprite lock_sprite", Game.Shown("button_next"));

        // After the garage scene is left, the event's private backing field is null, so no handler
        // remains subscribed.
        Game.Play("press garage.Next -6", "press garage.NextSwitch", "press garage.NextSwitch", "frames 1");
        Assert.Null(typeof(SingletonScript).GetField("CashChange", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
    }
}
