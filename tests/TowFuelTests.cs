/*
 * Checks the paid tow and the fuel panel. The tow test pays, couples the tow to the vehicle,
 * drives it with the same gear and pedal controls and lets its timer run out. The fuel test buys
 * fuel at a crossway, or moves to another crossway first and fills there.
 */
using UnityEngine;
using Xunit;

public class TowFuelTests
{
    [Fact]
    public void TowIsPaidCoupledDrivenAndLeavesWhenTheTimerEnds()
    {
        Game.Start();
        Game.Depart();
        Game.Cash = 50;
        // The tow costs 100 $. With 50 the call is refused with the warning. With 150 it leaves
        // 50, couples to the vehicle's body and keeps the call panel from opening again.
        Game.Play("press ControlScript.TowCallPanel");
        Assert.Equal("tow_price text \"100 $\"", Game.Shown("tow_price"));
        Game.Play("press ControlScript.TowCall");
        Assert.NotNull(Game.Shown("warning_cash"));
        Assert.Null(Game.Shown("tow_script"));

        Game.Cash = 150;
        Game.Play("press ControlScript.TowCall");
        Assert.Equal(50, Game.Cash);
        var tow = UnderlyingScript.Instance.tow_script;
        Assert.True(tow.tow_call && tow.tow_fix);
        Assert.Equal("tow_script sound 0.6 pos 2.5,1", Game.Shown("tow_script"));
        Assert.Equal(TransportScript.Instance.GetComponent<Rigidbody2D>(), tow.coupler_joint.connectedBody);
        Game.Play("press ControlScript.TowCallPanel");
        Assert.Null(Game.Shown("tow_call_panel"));

        // The tow follows the vehicle's controls: gear 1 gives -300 at pitch 1, gear 2 gives 400
        // at 1.2, and the brake gives 0 at 0.6.
        Game.Play("slide transmission_slider 1", "press ControlScript.Gas true");
        Assert.Equal((-300f, 1f), (tow.wheel_joint[0].motor.motorSpeed, tow.GetComponent<AudioSource>().pitch));
        Game.Play("slide transmission_slider 2");
        Assert.Equal((400f, 1.2f), (tow.wheel_joint[1].motor.motorSpeed, tow.GetComponent<AudioSource>().pitch));
        Game.Play("press ControlScript.Brake true");
        Assert.Equal((0f, 0.6f), (tow.wheel_joint[0].motor.motorSpeed, tow.GetComponent<AudioSource>().pitch));
        Game.Play("press ControlScript.Brake false", "press ControlScript.Gas false");
        Assert.False(tow.wheel_joint[0].useMotor);

        // After 300 frames the timer image is half full, and 301 more frames end the tow,
        // uncoupling and hiding it.
        Game.Play("frames 300");
        Assert.Equal("tow_time_image fill 0.5", Game.Shown("tow_time_image"));
        Game.Play("frames 301");
        Assert.False(tow.tow_call || tow.tow_fix);
        Assert.Null(tow.coupler_joint.connectedBody);
        Assert.Null(Game.Shown("tow_script"));
        Assert.Null(Game.Shown("tow_timer_panel"));

        // A call made just before a scene load is ended by the load.
        Game.Play("press ControlScript.TowCall", "press underlying.Sceneload SceneRoad");
        Assert.False(tow.tow_call);
        Assert.Null(Game.Shown("tow_script"));
    }

    [Fact]
    public void RefuelAtTheStationOrMoveThereFirst()
    {
        Game.Start();
        // Vehicle 0 starts full at 240, so the garage panel asks 0 $ and hides the add button.
        Game.Play("press garage.BackSwitch", "press fuel_panel.IsPreparation 1");
        Assert.Equal("price_text text \"0 $\"", Game.Shown("price_text"));
        Assert.Null(Game.Shown("button_add"));

        SingletonScript.variable_wardrobe[155] = 1;
        Game.Play("press underlying.ClickGarage", "press garage.Next 1");
        Game.Depart();
        // Vehicle 1 at 100 of 240 needs 140 units at 2 $ each, which is -280 $. A step of 1 cannot
        // exceed that amount, and -10 lowers the price to -200 $.
        SingletonScript.variable_bouquet[131] = 100;
        Game.Play("enter crossway_1 transport", "press fuel_panel.IsPreparation 1");
        Assert.Equal("arrow_image rot 20", Game.Shown("arrow_image"));
        Assert.Equal("price_text text \"-280 $\"", Game.Shown("price_text"));
        Game.Play("press fuel_panel.ChangeAmount 1");
        Assert.Equal("price_text text \"-280 $\"", Game.Shown("price_text"));
        Game.Play("press fuel_panel.ChangeAmount -10");
        Assert.Equal("price_text text \"-200 $\"", Game.Shown("price_text"));
        // 150 is short of 200. With 250, 100 units are bought, leaving 50 cash and 200 fuel, and
        // the panel then offers the remaining 40 units for 80 $.
        Game.Cash = 150;
        Game.Play("press fuel_panel.AddFuel");
        Assert.NotNull(Game.Shown("warning_cash"));
        Game.Cash = 250;
        Game.Play("press fuel_panel.AddFuel");
        Assert.Equal((200, 50), (SingletonScript.variable_bouquet[131], Game.Cash));
        Assert.Equal("price_text text \"-80 $\"", Game.Shown("price_text"));

        // Crossway 2 asks to move there first. With wardrobe[152] at 0 the move is refused with
        // the count warning. With one unit and 100 cash it moves to crossway 2 and fills 40 units
        // for 80 $, leaving 20.
        Game.Play("press fuel_panel.IsPreparation 2", "press fuel_panel.AddFuel");
        Assert.NotNull(Game.Shown("panel_move"));
        SingletonScript.variable_wardrobe[152] = 0;
        Game.Play("press fuel_panel.ConfirmMove");
        Assert.NotNull(Game.Shown("warning_count"));
        Assert.Equal(1, SingletonScript.crossway_index);

        SingletonScript.variable_wardrobe[152] = SingletonScript.variable_wardrobe[156];
        Game.Cash = 100;
        Game.Play("press fuel_panel.ConfirmMove");
        Assert.Equal((2, 240, 20), (SingletonScript.crossway_index, SingletonScript.variable_bouquet[131], Game.Cash));
        Assert.Equal("marker_transform pos 4,2", Game.Shown("marker_transform"));
        Assert.Null(Game.Shown("panel_move"));
    }
}
