/*
 * Follows a vehicle from the garage through the map, road and crossways. It checks departure into
 * a Transport scene, wheel motors set by gears and pedals, fuel use and the engine stopping, dust
 * on skids, and the camera. Input goes through Game.Play commands, and results are read straight
 * from the joints and the singleton instances.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class JourneyTests
{
    /// <summary>
    /// Finds a wheel by the index in its name and returns its hinge joint, whose motor the tests
    /// compare with the gear and pedal state.
    /// </summary>
    static HingeJoint2D Wheel(int index) => Game.Find("wheel_" + index).GetComponent<HingeJoint2D>();

    [Fact]
    public void DepartureHandsOverToTheMap()
    {
        Game.Start();
        // These values, written before the presses, let vehicle 3 and then index 1 in the next
        // list be chosen. The camera offset set here is reset to 0,0,-10 by departure.
        SingletonScript.variable_wardrobe[155] = 3;
        SingletonScript.variable_wardrobe[35] = 2;
        SingletonScript.variable_wardrobe[168] = 1;
        UnderlyingScript.Instance.camera_script.difference = new Vector3(4, 1, -10);
        Game.Play("press garage.Next 3", "press garage.NextSwitch", "press garage.Next 1");
        Game.Depart(false);
        Assert.Equal("Transport_3", SceneManager.GetActiveScene().name);
        // The vehicle and the trailer are both parented under basis_transform, and the trailer is
        // placed at the vehicle's coupler.
        Assert.Equal(UnderlyingScript.Instance.basis_transform, TransportScript.Instance.transform.parent);
        Assert.Equal(UnderlyingScript.Instance.basis_transform, TrailerScript.Instance.transform.parent);
        Assert.Equal(TransportScript.Instance.coupler_trailer.position, TrailerScript.Instance.transform.position);
        Assert.NotNull(Game.Shown("map_canvas"));
        Assert.NotNull(Game.Shown("economy_go"));
        Assert.Null(Game.Shown("look_button"));
        Assert.Null(Game.Shown("loading_panel"));
        Assert.Equal(new Vector3(0, 0, -10), UnderlyingScript.Instance.camera_script.difference);
        // Vehicle 3's gear slider has a maximum of 3, and its control icon is the battery sprite.
        Assert.Equal(3, UnderlyingScript.Instance.control_script.transmission_slider.maxValue);
        Assert.Equal("battery_sprite", UnderlyingScript.Instance.control_script.icon_image.sprite.name);
        // An electric vehicle's charge costs 1 $ a unit.
        SingletonScript.variable_bouquet[133] = 200;
        // With 200 stored against a full 240, 40 units are needed, so the price is -40 $.
        Game.Play("press fuel_panel.IsPreparation 0");
        Assert.Equal("price_text text \"-40 $\"", Game.Shown("price_text"));
    }

    [Fact]
    public void TravelBetweenMapRoadCrosswayAndGarage()
    {
        Game.Start();
        Game.Depart();
        // Depart with no argument lands on SceneRoad, with the trailer 2.5 to the left of the
        // vehicle at 0,1.
        Assert.Equal("scene SceneRoad camera 6", Game.Play("show").Split('\n')[0]);
        Assert.Null(Game.Shown("map_canvas"));
        Assert.NotNull(Game.Shown("transport_canvas"));
        Assert.NotNull(Game.Shown("switch_button"));
        Assert.Equal("transport sound 0.6 pos 0,1", Game.Shown("transport"));
        Assert.Equal("trailer pos -2.5,1", Game.Shown("trailer"));

        // Switch true hides the transport, and Switch false shows it again.
        Game.Play("press underlying.Switch true");
        Assert.Null(Game.Shown("transport"));
        Game.Play("press underlying.Switch false");
        Assert.NotNull(Game.Shown("transport"));
        // Entering crossway_1 stores index 1, hides the switch button and brings back the map,
        // from which ClickGarage opens the garage panel.
        Game.Play("enter crossway_1 transport");
        Assert.Equal(1, SingletonScript.crossway_index);
        Assert.Null(Game.Shown("switch_button"));
        Assert.NotNull(Game.Shown("map_canvas"));
        Game.Play("press underlying.ClickGarage");
        Assert.NotNull(Game.Shown("garage_panel"));

        // After SceneLoadGarage and one frame, the vehicle and trailer singletons are gone, and
        // departing again leaves no loading panel.
        Game.Play("press underlying.SceneLoadGarage", "frames 1");
        Assert.Equal("SceneGarage", SceneManager.GetActiveScene().name);
        Assert.Null(TransportScript.Instance);
        Assert.Null(TrailerScript.Instance);
        Assert.Null(Game.Shown("loading_panel"));
        Game.Depart(false);
        Assert.Null(Game.Shown("loading_panel"));
    }

    [Fact]
    public void PedalsAndGearsDriveTheWheels()
    {
        Game.Start();
        Game.Depart();
        // In gear 2 with gas held, only wheel 0 is driven, at speed 1500 and torque 1000, and
        // smoke shows.
        Game.Play("slide transmission_slider 2", "press ControlScript.Gas true");
        Assert.Equal((1500f, 1000f, true), (Wheel(0).motor.motorSpeed, Wheel(0).motor.maxMotorTorque, Wheel(0).useMotor));
        Assert.False(Wheel(1).useMotor);
        Assert.Equal("smoke_particles particles", Game.Shown("smoke_particles"));
        Game.Play("slide transmission_slider 1");
        Assert.Equal(-1500f, Wheel(0).motor.motorSpeed);
        // The brake sets speed 0 and also engages wheel 1's motor.
        Game.Play("press ControlScript.Brake true");
        Assert.Equal((0f, true), (Wheel(0).motor.motorSpeed, Wheel(1).useMotor));
        Game.Play("press ControlScript.Gas false", "press ControlScript.Brake false");
        Assert.False(Wheel(0).useMotor);
        // With no pedal held, gear 0 still turns wheel 0's motor on.
        Game.Play("slide transmission_slider 0");
        Assert.True(Wheel(0).useMotor);
        // Vehicle 0 has no reverse beep and no brake sound.
        Assert.Null(Game.Shown("reverse_sound sound 1"));
        Assert.Null(Game.Shown("brake_sound sound 1"));
    }

    [Fact]
    public void PartsAndLaterVehiclesChangeTheDrive()
    {
        Game.Start();
        // Vehicle 4 with these four parts at 2 drives at 2850 with torque about 420 in gear 3, and
        // wheel 1 turns 1.2 times faster.
        SingletonScript.variable_wardrobe[155] = 4;
        SingletonScript.variable_wardrobe[40] = 2;
        SingletonScript.variable_wardrobe[41] = 2;
        SingletonScript.variable_wardrobe[45] = 2;
        SingletonScript.variable_wardrobe[46] = 2;
        Game.Play("press garage.Next 4");
        Game.Depart();
        Game.Play("slide transmission_slider 3", "press ControlScript.Gas true");
        Assert.Equal(2850f, Wheel(0).motor.motorSpeed);
        Assert.Equal(420f, Wheel(0).motor.maxMotorTorque, 3);
        Assert.Equal(2850f * 1.2f, Wheel(1).motor.motorSpeed);
        // Unlike vehicle 0, this vehicle beeps in gear 1 and stops in gear 2, and a brake press
        // plays the brake sound.
        Game.Play("slide transmission_slider 1");
        Assert.Equal("reverse_sound sound 1", Game.Shown("reverse_sound"));
        Game.Play("slide transmission_slider 2");
        Assert.Equal("reverse_sound", Game.Shown("reverse_sound"));
        Game.Play("press ControlScript.Brake true", "press ControlScript.Brake false");
        Assert.Equal("brake_sound sound 1", Game.Shown("brake_sound"));
        // Vehicle 0 loses a unit within 86 frames in the next test. This vehicle still holds 240
        // after 86 frames and reaches 239 only after 42 more.
        Game.Play("press ControlScript.Gas true", "push transport 8 0", "frames 86");
        Assert.Equal(240, SingletonScript.variable_bouquet[134]);
        Game.Play("frames 42");
        Assert.Equal(239, SingletonScript.variable_bouquet[134]);
    }

    [Fact]
    public void FuelRunsDownUntilTheEngineStops()
    {
        Game.Start();
        Game.Depart();
        // After 86 frames of gas and push, fuel falls from 240 to 239, the sound and the two
        // arrows change, and no warning shows.
        Game.Play("slide transmission_slider 2", "press ControlScript.Gas true", "push transport 8 0", "frames 86");
        Assert.Equal(239, SingletonScript.variable_bouquet[130]);
        Assert.Equal("transport sound 2 pos 0,1", Game.Shown("transport"));
        Assert.Equal("arrow_speed rot -72", Game.Shown("arrow_speed"));
        Assert.Equal("arrow_fuel rot -119", Game.Shown("arrow_fuel"));
        Assert.Null(Game.Shown("attention_image"));

        // With 1 unit left, 90 frames empty the tank and show the attention image. After 85 more
        // frames the engine sound has stopped and the motor is off, and gas cannot turn it back
        // on.
        SingletonScript.variable_bouquet[130] = 1;
        Game.Play("frames 90");
        Assert.Equal(0, SingletonScript.variable_bouquet[130]);
        Assert.NotNull(Game.Shown("attention_image"));
        Game.Play("frames 85");
        Assert.Equal("transport pos 0,1", Game.Shown("transport"));
        Assert.False(Wheel(0).useMotor);
        Game.Play("press ControlScript.Gas true");
        Assert.False(Wheel(0).useMotor);
    }

    [Fact]
    public void SkiddingWheelRaisesDustOfTheRoadSurface()
    {
        Game.Start();
        // Wheels take the surface when they are shown again, as the road does after the map.
        Game.Depart();
        Game.Play("enter crossway_1 transport", "press underlying.Sceneload SceneRoad", "frames 2");
        // A push of 1 and then a push of 6 while touching ground each emit one particle from
        // particles_system_1, at the same rotation and position.
        Game.Play("slide transmission_slider 2", "press ControlScript.Gas true", "push wheel_0 1 1000", "touch wheel_0 ground");
        Assert.Equal("particles_system_1 emitted 1 rot 180 pos -1.5,0.2", Game.Shown("particles_system_1"));
        Game.Play("push wheel_0 6 1000", "touch wheel_0 ground");
        Assert.Equal("particles_system_1 emitted 1 rot 180 pos -1.5,0.2", Game.Shown("particles_system_1"));
    }

    [Fact]
    public void CameraFollowsDragsLooksAndTrailerLoads()
    {
        Game.Start();
        Game.Depart();
        // The offset is 0,0,-10, so moving the vehicle to 7,2 puts the camera at 7,2,-10 after one
        // frame.
        TransportScript.Instance.transform.position = new Vector3(7, 2);
        Game.Play("frames 1");
        Assert.Equal(new Vector3(7, 2, -10), UnderlyingScript.Instance.camera_script.transform.position);
        // Each drag changes the offset: first to -8,1, then to 2,2, with z kept at -10.
        Game.Play("drag 400 -40");
        Assert.Equal(new Vector3(-8, 1, -10), UnderlyingScript.Instance.camera_script.difference);
        Game.Play("drag -400 -400");
        Assert.Equal(new Vector3(2, 2, -10), UnderlyingScript.Instance.camera_script.difference);

        // Look sets the offset's x to -3, and a second press sets it back to 0.
        Game.Play("press ControlScript.Look");
        Assert.Equal(-3, UnderlyingScript.Instance.camera_script.difference.x);
        Game.Play("press ControlScript.Look");
        Assert.Equal(0, UnderlyingScript.Instance.camera_script.difference.x);

        var load_joint = TrailerScript.Instance.load_joint;
        // LoadUnload -1 runs the trailer's load joint at -30, and 0 turns its motor off.
        Game.Play("press ControlScript.LoadUnload -1");
        Assert.Equal((-30f, true), (load_joint.motor.motorSpeed, load_joint.useMotor));
        Game.Play("press ControlScript.LoadUnload 0");
        Assert.False(load_joint.useMotor);
    }
}
