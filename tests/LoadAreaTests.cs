/*
 * Checks the factory load area reached from the map. It covers the values each scene sets on
 * SingletonScript, the crane's motors and grip, how cargo on the trailer platform changes the
 * counts and the rating, and a carried car the player can drive. Every test starts through
 * ToFactory, which starts a game, departs and loads SceneFactory over two frames.
 */
using UnityEngine;
using Xunit;

public class LoadAreaTests
{
    static CargoScript Cargo(int index) => Game.Find("cargo_" + index).GetComponent<CargoScript>();

    static void ToFactory()
    {
        Game.Start();
        Game.Depart(false);
        Game.Play("press underlying.Sceneload SceneFactory", "frames 2");
    }

    [Fact]
    public void AreasSetTheirValuesAndGuides()
    {
        ToFactory();
        // SceneFactory sets the load-area flag, the export list and particles index 3. SceneRoad
        // then clears the flag and sets 2, and Guide opens the current scene's guide.
        Assert.True(SingletonScript.is_load_area);
        Assert.Equal(new[] { 2, 4, 51 }, SingletonScript.cargo_export);
        Assert.Equal(3, SingletonScript.particles_index);
        Game.Play("press underlying.Guide");
        Assert.NotNull(Game.Shown("guide_factory"));
        Game.Play("press underlying.Sceneload SceneRoad", "frames 2", "press underlying.Guide");
        Assert.False(SingletonScript.is_load_area);
        Assert.Equal(2, SingletonScript.particles_index);
        Assert.NotNull(Game.Shown("guide_road"));
    }

    [Fact]
    public void CraneMovesGrabsAndReleasesCargo()
    {
        ToFactory();
        var crane = UnderlyingScript.Instance.crane_script;
        // Preparation places the collider and shows the unfix sprite. Each move press sets its
        // motor: 1 gives 2.5, -1 gives -2, and hinge 1 gives 60 with a sound that stops at 0.
        Game.Play("press crane_script.Preparation");
        Assert.Equal("collider_transform pos 8.58,8.25", Game.Shown("collider_transform"));
        Assert.Equal("coupler_hinge sprite unfix_sprite", Game.Shown("coupler_hinge"));
        Game.Play("press crane_script.MoveHorizontal 1", "press crane_script.MoveVertical -1", "press crane_script.MoveHinge 1");
        Assert.Equal((2.5f, -2f, 60f), (crane.horizontal_slider.motor.motorSpeed, crane.vertical_slider.motor.motorSpeed, crane.coupler_hinge.motor.motorSpeed));
        Assert.Equal("hinge_sound sound 1", Game.Shown("hinge_sound"));
        Game.Play("press crane_script.MoveHinge 0");
        Assert.Equal("hinge_sound", Game.Shown("hinge_sound"));

        // After the grip, both cargos are marked used, cargo_1 is joined to coupler_rb and
        // bouquet[2] reads 40. A second FixCargo clears the mark and removes the joint.
        Game.Play("enter platform cargo_0", "press crane_script.FixCargo");
        Assert.Equal(40, SingletonScript.variable_bouquet[2]);
        Assert.True(Cargo(0).is_used && Cargo(1).is_used);
        Assert.Equal(crane.coupler_rb, Cargo(1).GetComponent<FixedJoint2D>().connectedBody);
        Assert.Equal("coupler_hinge sprite fix_sprite", Game.Shown("coupler_hinge"));
        Game.Play("press crane_script.FixCargo");
        Assert.False(Cargo(0).is_used);
        Assert.Null(Cargo(0).GetComponent<FixedJoint2D>());

        // Loading the road hides the crane.
        Game.Play("press underlying.Sceneload SceneRoad");
        Assert.Null(Game.Shown("crane_script"));
    }

    [Fact]
    public void CargoCountsOnThePlatformAndCostsRatingWhenLost()
    {
        ToFactory();
        int cash_events = 0;
        // Counts raises of the cash event, so the test can check that losing cargo on the road
        // raises it exactly once.
        SingletonScript.CashChange += (cash, count, rating) => cash_events++;
        // Each cargo entering the platform takes its count from 40 to 39 and is parented to the
        // trailer. Leaving restores 40 and parents it back to scene_transform.
        Game.Play("enter platform cargo_0", "enter platform cargo_1");
        Assert.Equal((39, 39), (SingletonScript.variable_bouquet[2], SingletonScript.variable_bouquet[4]));
        Assert.Equal(TrailerScript.Instance.transform, Cargo(0).transform.parent);
        Game.Play("leave platform cargo_1");
        Assert.Equal(40, SingletonScript.variable_bouquet[4]);
        Assert.Equal(UnderlyingScript.Instance.scene_transform, Cargo(1).transform.parent);

        // On the road, losing cargo_0 lowers wardrobe[157] from 100 to 80 while bouquet[2] stays
        // 39, and moves the cargo to layer 9. Destroying it lowers the value to 60.
        Game.Play("press underlying.Sceneload SceneRoad", "frames 2", "leave platform cargo_0");
        Assert.Equal((80, 1, 39), (SingletonScript.variable_wardrobe[157], cash_events, SingletonScript.variable_bouquet[2]));
        Assert.Equal(9, Cargo(0).gameObject.layer);
        Object.Destroy(Cargo(0).gameObject);
        Assert.Equal(60, SingletonScript.variable_wardrobe[157]);
    }

    [Fact]
    public void CarriedVehicleTakesControlRidesAndCounts()
    {
        ToFactory();
        var car = Game.Find("car_0");
        // Handing control to car_0 resets the gear slider to 0, stops the transport's sound and
        // moves the camera to the car. Move 300 gives the car's wheel 1 a speed of 360.
        Game.Play("slide transmission_slider 2", "press CameraScript.SwitchTarget", "press car_0.Move 300", "frames 10");
        Assert.Equal(0, UnderlyingScript.Instance.control_script.transmission_slider.value);
        Assert.False(TransportScript.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(new Vector3(-10, 0, -10), UnderlyingScript.Instance.camera_script.transform.position);
        Assert.Equal(360f, car.GetComponent<CargoTransportScript>().wheel_joint[1].motor.motorSpeed);
        Assert.Contains("smoke_particles particles", Game.Play("show").Split("car_0")[1]);

        // Driving the car onto the platform counts it in bouquet[51] and parents it to the
        // trailer. Switching back silences the car and restarts the transport's sound.
        Game.Play("enter platform car_0", "press CameraScript.SwitchTarget", "frames 1");
        Assert.Equal(19, SingletonScript.variable_bouquet[51]);
        Assert.Equal(TrailerScript.Instance.transform, car.transform.parent);
        Assert.False(car.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("transport sound 0.6 pos 0,1", Game.Shown("transport"));

        // Going to the garage from the road stores 30 in wardrobe[158].
        Game.Play("press underlying.Sceneload SceneRoad", "frames 2", "press underlying.SceneLoadGarage");
        Assert.Equal(30, SingletonScript.variable_wardrobe[158]);
    }

    [Fact]
    public void SceneLoadsEndAnActiveLoader()
    {
        ToFactory();
        // A scene load deactivates a loader that was left active.
        Game.Play("press loader_script.SetActive true", "press underlying.SceneLoadGarage");
        Assert.False(UnderlyingScript.Instance.loader_script.gameObject.activeSelf);
    }
}
