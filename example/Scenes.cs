/*
 * Builds every scene of the game in code rather than from assets. Register pairs each scene name
 * and build index with a builder, which runs when that scene is loaded. Each builder creates
 * GameObjects with their components and sets the fields that need a special parent, position,
 * count or value first. Fill then gives every field still unset a plain object named after it.
 * Last, Panel tags the dialog panels and closes them, and Hide turns off whatever must wait to be
 * shown. The root scene holds the shared interface, camera and tools, the garage holds one set per
 * transport, and each transport, road and factory scene builds its own vehicles or area.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code under their build indices. Objects are named after the field that
/// holds them; dialog panels that ClosePanel closes carry tag_panel.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The number of transports, which sets how many Transport_ scenes exist and the size of the
    /// garage's per-transport arrays.
    /// </summary>
    public const int transport_count = 12;

    public static void Register()
    {
        SceneManager.Register("SceneRoot", 0, BuildRoot);
        SceneManager.Register("SceneGarage", 1, BuildGarage);
        // The prize scene builds no objects.
        SceneManager.Register("ScenePrize", 3, () => { });
        for (int index = 0; index < transport_count; index++)
        {
            // A copy per pass is needed because a for loop's variable is shared across passes;
            // without it every lambda would build with the final value, 12.
            int transport_index = index;
            // Build indices run from 4 for Transport_0 to 15 for Transport_11, just below
            // SceneFactory at 16.
            SceneManager.Register("Transport_" + index, 4 + index, () => BuildTransport(transport_index));
        }
        SceneManager.Register("SceneFactory", 16, BuildFactory);
        SceneManager.Register("SceneRoad", 31, BuildRoad);
    }

    // Every fourth vehicle runs on a battery.
    static bool IsElectric(int transport_index) => transport_index % 4 == 3;

    //----------------------------------------------------------------------------------- helpers
    static GameObject Make(string name, GameObject parent, params Type[] types)
    {
        // The object is created with all the given component types already attached.
        var go = new GameObject(name, types);
        if (parent != null)
        {
            // The parent is set first and the local position reset after, so a child always starts
            // at its parent's origin.
            go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(0, 0);
        }
        return go;
    }

    /// <summary>
    /// The one-component form, which returns the component itself rather than its object.
    /// </summary>
    static T Make<T>(string name, GameObject parent) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>
    /// Names take a suffix from _0 to _count-1, e.g. count 2 with "wheel_joint" gives wheel_joint_0
    /// and wheel_joint_1.
    /// </summary>
    static T[] MakeArray<T>(string name, GameObject parent, int count) where T : Component =>
        Enumerable.Range(0, count).Select(index => Make<T>(name + "_" + index, parent)).ToArray();

    /// <summary>
    /// The sprites are made from names alone, following the same _0, _1 suffix rule.
    /// </summary>
    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(index => new Sprite(name + "_" + index)).ToArray();

    /// <summary>Gives every unset public field of the component an object named after it, under parent.</summary>
    static void Fill(Component owner, GameObject parent = null)
    {
        // Only public fields that are still null are touched, so anything a builder set before
        // Fill is kept. Fields of other types, such as arrays, strings or value types, are left as
        // they are.
        foreach (var field in owner.GetType().GetFields().Where(f => f.GetValue(owner) == null))
        {
            var type = field.FieldType;
            if (type == typeof(Sprite))
            {
                field.SetValue(owner, new Sprite(field.Name));
            }
            else if (type == typeof(GameObject))
            {
                // The new object goes under the given parent, or under the owner's own object when
                // none is given.
                field.SetValue(owner, Make(field.Name, parent ?? owner.gameObject));
            }
            else if (typeof(Transform).IsAssignableFrom(type))
            {
                // A RectTransform field gets an object made with a RectTransform, and any other
                // Transform field gets a plain object's transform.
                field.SetValue(owner, Make(field.Name, parent ?? owner.gameObject, type == typeof(RectTransform) ? new[] { type } : new Type[0]).transform);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                // Any other component type is added to a new object named after the field.
                field.SetValue(owner, Make(field.Name, parent ?? owner.gameObject).AddComponent(type));
            }
        }
    }

    static void Panel(params GameObject[] panels)
    {
        foreach (var panel in panels)
        {
            // The panel is tagged so that ClosePanel can find it, and it starts closed.
            panel.tag = "tag_panel";
            panel.SetActive(false);
        }
    }

    static void Hide(params GameObject[] objects)
    {
        foreach (var go in objects)
        {
            go.SetActive(false);
        }
    }

    //----------------------------------------------------------------------------------- root
    static void BuildRoot()
    {
        // "unit" is a separate root object, not a child of "underlying".
        Make("unit", null, typeof(UnitScript));
        var root = Make("underlying", null);
        var underlying = root.AddComponent<UnderlyingScript>();

        var camera = Make("camera_script", root, typeof(Camera), typeof(CameraScript));
        // The MainCamera tag lets Camera.main find this camera, which Host.Show reads.
        camera.tag = "MainCamera";
        underlying.camera_script = camera.GetComponent<CameraScript>();

        underlying.music_go = Make("music_go", root, typeof(AudioSource), typeof(MusicScript));
        underlying.music_script = underlying.music_go.GetComponent<MusicScript>();

        underlying.common_canvas = Make("common_canvas", root);
        underlying.sound_button = Make<Image>("sound_button", underlying.common_canvas);
        underlying.music_button = Make<Image>("music_button", underlying.common_canvas);

        // The controls of the truck, with the camera-drag area.
        underlying.transport_canvas = Make("transport_canvas", root, typeof(AudioSource), typeof(ControlScript));
        var control = underlying.control_script = underlying.transport_canvas.GetComponent<ControlScript>();
        control.tow_call_panel = Make("tow_call_panel", underlying.transport_canvas);
        control.tow_timer_panel = Make("tow_timer_panel", underlying.transport_canvas);
        control.tow_price = Make<Text>("tow_price", control.tow_call_panel);
        control.tow_time_image = Make<Image>("tow_time_image", control.tow_timer_panel);
        // Fill runs after the panels above are made, so they keep their own parents, and the
        // remaining fields get objects under transport_canvas.
        Fill(control);
        // The listener runs on every change of value, so the command "slide transmission_slider 2"
        // also calls Transmission.
        control.transmission_slider.onValueChanged.AddListener(value => control.Transmission());
        Make("camera_drag", underlying.transport_canvas, typeof(DifferenceScript));
        Panel(control.tow_call_panel);
        // The canvas is hidden last, and its children keep their own flags while they are hidden
        // along with it.
        Hide(control.tow_timer_panel, control.attention_image, underlying.transport_canvas);

        // The map, with the truck marker, the crossway points and the fuel panel.
        underlying.map_canvas = Make("map_canvas", root, typeof(MapScript));
        var map = underlying.map_canvas.GetComponent<MapScript>();
        map.marker_transform = Make("marker_transform", underlying.map_canvas).transform;
        map.crossway_transform = MakeArray<Transform>("crossway_transform", underlying.map_canvas, 3);
        for (int index = 0; index < 3; index++)
        {
            // The three crossway points sit at local (0,0), (2,1) and (4,2).
            map.crossway_transform[index].localPosition = new Vector3(2 * index, index);
        }
        var fuel_panel = Make("fuel_panel", underlying.map_canvas, typeof(FuelPanelScript));
        var fuel = fuel_panel.GetComponent<FuelPanelScript>();
        // The map is set before Fill, so Fill leaves it and does not make a new object for it.
        fuel.map_script = map;
        Fill(fuel);
        // An Image is added onto the object that Fill made for add_image.
        fuel.add_image.gameObject.AddComponent<Image>();
        // The fuel panel and its panel_move both start closed and tagged.
        Panel(fuel_panel, fuel.panel_move);

        // Tow truck, crane and loader start hidden until they are called.
        var tow = underlying.tow_script = Make("tow_script", root, typeof(AudioSource), typeof(TowScript)).GetComponent<TowScript>();
        // The two wheel joints are set before Fill, so the array stays as made here.
        tow.wheel_joint = MakeArray<HingeJoint2D>("wheel_joint", tow.gameObject, 2);
        Fill(tow);

        var crane = underlying.crane_script = Make("crane_script", root, typeof(CraneScript)).GetComponent<CraneScript>();
        // The crane stands 10 units to the right of the root.
        crane.transform.localPosition = new Vector3(10, 0);
        // The joints form a chain: the vertical slider is a child of the horizontal one, and the
        // coupler hinge with its body and renderer is a child of the vertical one.
        crane.horizontal_slider = Make<SliderJoint2D>("horizontal_slider", crane.gameObject);
        crane.vertical_slider = Make<SliderJoint2D>("vertical_slider", crane.horizontal_slider.gameObject);
        crane.coupler_hinge = Make("coupler_hinge", crane.vertical_slider.gameObject, typeof(HingeJoint2D), typeof(Rigidbody2D), typeof(SpriteRenderer)).GetComponent<HingeJoint2D>();
        crane.coupler_rb = crane.coupler_hinge.GetComponent<Rigidbody2D>();
        crane.coupler_renderer = crane.coupler_hinge.GetComponent<SpriteRenderer>();
        crane.collider_transform = Make("collider_transform", crane.coupler_hinge.gameObject).transform;
        // The collider point sits one unit below the coupler hinge.
        crane.collider_transform.localPosition = new Vector3(0, -1);
        Fill(crane);

        underlying.loader_script = Make<LoaderScript>("loader_script", root);
        // The tow truck, crane and loader start hidden.
        Hide(tow.gameObject, crane.gameObject, underlying.loader_script.gameObject);

        var guide = Make("guide", root, typeof(GuideScript));
        // GuideScript.Guide shows a guide by looking up its child by name, so these three names
        // must match the names passed to it.
        Hide(Make("guide_garage", guide), Make("guide_factory", guide), Make("guide_road", guide));

        // One dust system per road surface.
        var particles = Make<ParticlesScript>("particles", root);
        // The road area passes 2 and the factory passes 3 as particles_index.
        particles.particles_system = MakeArray<ParticleSystem>("particles_system", particles.gameObject, 4);
        // The transforms line up with the systems, index by index.
        particles.particles_transform = particles.particles_system.Select(system => system.transform).ToArray();

        underlying.warning_cash = Make("warning_cash", root, typeof(WarningScript));
        underlying.warning_count = Make("warning_count", root, typeof(WarningScript));
        underlying.warning_connect = Make("warning_connect", root, typeof(WarningScript));
        // Fill gets root as its parent here, so the leftover objects hang directly under
        // "underlying".
        Fill(underlying, root);
        // sound_on and music_on are sprites that Fill just made, named after their fields.
        underlying.sound_button.sprite = underlying.sound_on;
        underlying.music_button.sprite = underlying.music_on;
        Panel(underlying.garage_panel, underlying.store_panel);
        Hide(underlying.music_go, underlying.map_canvas, underlying.economy_go, underlying.switch_button, underlying.look_button, underlying.image_camera_move,
            underlying.warning_cash, underlying.warning_count, underlying.warning_connect);
    }

    //----------------------------------------------------------------------------------- garage
    static void BuildGarage()
    {
        var go = Make("garage", null);
        var garage = go.AddComponent<GarageScript>();
        garage.transport_set = Make("transport_set", go);
        // Both arrays have one slot per transport and are filled in the loop below.
        garage.upgrade_script = new UpgradeScript[transport_count];
        garage.driver_renderer = new SpriteRenderer[transport_count];
        for (int index = 0; index < transport_count; index++)
        {
            var transport = Make("transport_" + index, garage.transport_set);
            // The transports stand 20 units apart, e.g. transport_3 at x 60.
            transport.transform.localPosition = new Vector3(20 * index, 0);
            var upgrade = garage.upgrade_script[index] = transport.AddComponent<UpgradeScript>();
            upgrade.target_num = index;
            upgrade.is_electric = IsElectric(index);
            // Integer division maps the 12 transports onto trailers 0 to 4, e.g. index 5 gives
            // 25/12 = 2 and index 11 gives 55/12 = 4.
            upgrade.trailer_index = index * 5 / transport_count;
            upgrade.suspension_difference = 0.2f;
            upgrade.spiring_transform = MakeArray<Transform>("spiring_transform", transport, 2);
            upgrade.wheel_renderer = MakeArray<SpriteRenderer>("wheel_renderer", transport, 2);
            upgrade.part_renderer = MakeArray<SpriteRenderer>("part_renderer", transport, 1);
            // The sprite arrays are set before Fill, which would leave arrays null anyway.
            upgrade.wheel_0 = Sprites("wheel_0", 2);
            upgrade.wheel_1 = Sprites("wheel_1", 2);
            upgrade.color_0 = Sprites("color_0", 1);
            upgrade.color_1 = Sprites("color_1", 1);
            Fill(upgrade);
            // The starting sprites are the first wheel set and the first color.
            upgrade.wheel_renderer[0].sprite = upgrade.wheel_0[0];
            upgrade.wheel_renderer[1].sprite = upgrade.wheel_0[1];
            upgrade.part_renderer[0].sprite = upgrade.color_0[0];
            // Every transport's renderer has the same name, "driver_renderer", so Find by that
            // name returns only the first one it meets.
            garage.driver_renderer[index] = Make<SpriteRenderer>("driver_renderer", transport);
        }
        garage.trailer_set = Make("trailer_set", go);
        // Fifteen trailers, 20 units apart, in a set that starts hidden.
        for (int index = 0; index < 15; index++)
        {
            Make("trailer_" + index, garage.trailer_set).transform.localPosition = new Vector3(20 * index, 0);
        }
        garage.category_sprite = Sprites("category_sprite", 3);
        garage.driver_sprite = Sprites("driver_sprite", 4);

        garage.specific_panel = Make("specific_panel", go);
        garage.fuel_image = Make<Image>("fuel_image", garage.specific_panel);
        garage.fuel_text = Make<Text>("fuel_text", garage.specific_panel);
        garage.target_confirm_panel = Make("target_confirm_panel", go);
        garage.target_confirm_price = Make<Text>("target_confirm_price", garage.target_confirm_panel);
        garage.upgrade_panel = Make("upgrade_panel", go);
        garage.upgrade_select = MakeArray<Image>("upgrade_select", garage.upgrade_panel, 8);
        garage.upgrade_price = MakeArray<Text>("upgrade_price", garage.upgrade_panel, 8);
        garage.upgrade_confirm_panel = Make("upgrade_confirm_panel", go);
        garage.upgrade_confirm_price = Make<Text>("upgrade_confirm_price", garage.upgrade_confirm_panel);
        garage.driver_panel = Make("driver_panel", go);
        garage.driver_select = MakeArray<Image>("driver_select", garage.driver_panel, 4);
        // The three price objects are numbered from 1, while there are four driver_select images
        // numbered from 0.
        garage.driver_price = Enumerable.Range(1, 3).Select(index => Make("driver_price_" + index, garage.driver_panel)).ToArray();
        // With no parent given, leftover fields go under the "garage" object.
        Fill(garage);
        // Both sprites come from Fill, named after their fields.
        garage.button_back.sprite = garage.map_sprite;
        // driver_confirm_panel was made by Fill just above.
        Panel(garage.target_confirm_panel, garage.upgrade_panel, garage.upgrade_confirm_panel, garage.driver_panel, garage.driver_confirm_panel);
        Hide(garage.trailer_set, garage.category_image.gameObject);
    }

    //----------------------------------------------------------------------------------- transport
    static void BuildTransport(int transport_index)
    {
        // Every transport scene names its truck "transport", whatever its index.
        var truck = Make("transport", null, typeof(Rigidbody2D), typeof(Collider2D), typeof(AudioSource));
        var transport = truck.AddComponent<TransportScript>();
        transport.is_electric = IsElectric(transport_index);
        transport.inital_position = 1;
        transport.motor_power = 1000;
        // The speed rises by 100 per index, e.g. transport 3 gets 1800.
        transport.motor_speed = 1500 + 100 * transport_index;
        transport.camera_size = 6;
        transport.wheel_ratio = 1.2f;
        for (int index = 0; index < 2; index++)
        {
            var wheel = Make("wheel_" + index, truck, typeof(Rigidbody2D), typeof(Collider2D), typeof(HingeJoint2D), typeof(WheelScript));
            // The wheels sit at x -1.5 and 1.5, 0.8 below the body, and index 1, the one at +1.5,
            // is marked front_front.
            wheel.transform.localPosition = new Vector3(3 * index - 1.5f, -0.8f);
            wheel.GetComponent<WheelScript>().front_front = index == 1;
        }
        Fill(transport);
        // The couplers are Transforms made by Fill, so they can only be placed after it: the tow
        // coupler 2.5 in front and the trailer coupler 2.5 behind.
        transport.tow_coupler.localPosition = new Vector3(2.5f, 0);
        transport.coupler_trailer.localPosition = new Vector3(-2.5f, 0);

        var trailer_go = Make("trailer", null, typeof(Rigidbody2D), typeof(Collider2D));
        var trailer = trailer_go.AddComponent<TrailerScript>();
        trailer.camera_difference = 3;
        trailer.load_speed = 30;
        Fill(trailer);
        // The platform is a child of the trailer, tagged tag_platform.
        Make("platform", trailer_go, typeof(Collider2D)).tag = "tag_platform";
    }

    //----------------------------------------------------------------------------------- areas
    static AreaScript BuildArea(bool is_load_area, int particles_index)
    {
        var area = Make<AreaScript>("area", null);
        area.is_load_area = is_load_area;
        area.particles_index = particles_index;
        // The ground is its own root object, not a child of the area.
        Make("ground", null, typeof(Collider2D));
        return area;
    }

    static void BuildRoad()
    {
        BuildArea(false, 2);
        var crossway = Make("crossway_1", null, typeof(Collider2D), typeof(CrosswayScript));
        // The road holds one crossway, index 1, at x 40.
        crossway.transform.position = new Vector3(40, 0);
        crossway.GetComponent<CrosswayScript>().crossway_index = 1;
    }

    static void BuildFactory()
    {
        // The exported indices match the cargo made below: cargo_0 has 2, cargo_1 has 4, and car_0
        // has 51.
        BuildArea(true, 3).cargo_export = new[] { 2, 4, 51 };
        // Under the crane's hook in its start pose.
        for (int index = 0; index < 2; index++)
        {
            var cargo = Make("cargo_" + index, null, typeof(Collider2D), typeof(Rigidbody2D), typeof(CargoScript));
            // The cargo pieces sit at (8.58, 8.25) and (9.18, 8.25).
            cargo.transform.position = new Vector3(8.58f + 0.6f * index, 8.25f);
            cargo.GetComponent<CargoScript>().cargo_index = 2 + 2 * index;
            // Worth 10 for cargo_0 and 15 for cargo_1.
            cargo.GetComponent<CargoScript>().worth_value = 10 + 5 * index;
        }
        var car = Make("car_0", null, typeof(Collider2D), typeof(Rigidbody2D), typeof(AudioSource));
        car.transform.position = new Vector3(-10, 0);
        var car_script = car.AddComponent<CargoTransportScript>();
        car_script.cargo_index = 51;
        car_script.worth_value = 30;
        car_script.speed_ratio = new[] { 1f, 1.2f };
        car_script.spring_transform = MakeArray<Transform>("spring_transform", car, 2);
        car_script.wheel_joint = MakeArray<HingeJoint2D>("wheel_joint", car, 2);
        Fill(car_script);
    }
}
