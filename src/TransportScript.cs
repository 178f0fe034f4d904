/*
 * Drives a player vehicle built from hinge-jointed wheels. Awake reads the selected vehicle's
 * upgrade flags and fuel from SingletonScript's shared arrays, and Start gathers every WheelScript
 * in the scene and splits motor torque among the driven wheels. Move, Brake and Loose then set the
 * joint motors for one of three gears, a hold or free roll. While the vehicle is the controlled
 * target and has fuel, FixedUpdate bends engine pitch toward ground speed and spends fuel per
 * block of moving physics steps, releasing the wheels through Loose when fuel reaches zero. A
 * static Instance lets other scripts reach the vehicle.
 */
using UnityEngine;

public class TransportScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null between destroying one vehicle and
    /// waking the next.
    /// </summary>
    public static TransportScript Instance { get; private set; }   //can see instance only, dont alter
    private Rigidbody2D transport_rb;
    private WheelScript[] wheel_script;
    /// <summary>
    /// Starts empty so Brake or Loose called before Start loops over nothing; Start fills it in the
    /// same order as wheel_script, so one index addresses both a wheel's script and its joint.
    /// </summary>
    private HingeJoint2D[] wheel_joint = new HingeJoint2D[0];
    public bool is_electric;
    public float speed_value;
    public float inital_position;
    public float motor_power;
    public float motor_speed;
    public float camera_size;
    public float wheel_ratio;
    public Transform tow_coupler;
    public Transform coupler_trailer;
    public ParticleSystem smoke_particles;
    private AudioSource engine_sound;
    private bool is_move;
    private bool is_fuel;
    /// <summary>
    /// While false, Move and FixedUpdate do nothing and SwitchTarget has stopped the engine sound.
    /// </summary>
    private bool is_target;
    private bool full_drive;
    int index;
    /// <summary>
    /// Counts moving physics steps; once it passes consumption_cycle one fuel unit is spent and the
    /// count restarts, so 140 spends a unit every 141 moving steps and 210 every 211.
    /// </summary>
    private int cycle_count;
    private int consumption_cycle;
    private float pitch_value;
    /// <summary>
    /// Divisor that maps ground speed to engine pitch; Move sets 4 for gears 1 and 2 and 6 for gear
    /// 3.
    /// </summary>
    private float pitch_ratio = 4f;

    void Awake()
    {
        Instance = this;
        transport_rb = GetComponent<Rigidbody2D>();
        engine_sound = GetComponent<AudioSource>();
        //------------------------------------------------
        if (SingletonScript.variable_wardrobe[SingletonScript.variable_bouquet[120] * 10] > 1)
        {
            // Each vehicle owns ten consecutive wardrobe slots starting at ten times
            // variable_bouquet[120]; for vehicle 2 these checks read slots 20, 26 and 21, and a
            // value above 1 counts as set.
            consumption_cycle = 210;
        }
        else
        {
            consumption_cycle = 140;
        }
        //----------------------------------------------
        if (SingletonScript.variable_wardrobe[SingletonScript.variable_bouquet[120] * 10 + 6] > 1)
        {
            // Offset 6 makes Move power the front_front wheels too, and makes Start count them in
            // the torque split.
            full_drive = true;
        }
        //----------------------------------------------
        if (SingletonScript.variable_wardrobe[SingletonScript.variable_bouquet[120] * 10 + 1] > 1)
        {
            // Offset 1 raises total torque by 40 percent before Start divides it among the driven
            // wheels.
            motor_power = motor_power * 1.4f;
        }
        //----------------------------------------------
        if (SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]] < 60)
        {
            // The vehicle's fuel slot is 130 plus its index; any level below 60 is raised to 60,
            // so the vehicle starts with at least that much.
            SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]] = 60;
        }
        is_target = true;
        // Needs UnderlyingScript.Instance to exist already; parenting under its basis transform
        // lets UnderlyingScript show and hide the vehicle together with that object.
        transform.parent = UnderlyingScript.Instance.basis_transform;
    }

    void OnEnable()
    {
        // Runs after Awake, so on the first enable is_target is already true; with fuel left the
        // engine sound starts at idle pitch and input is accepted.
        if (SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]] > 0 && is_target)
        {
            pitch_value = 0.6f;
            engine_sound.pitch = 0.6f;
            engine_sound.Play();
            is_fuel = true;
        }
    }

    void Start()
    { 
        // Collects every active WheelScript in the scene, not only this object's children.
        wheel_script = FindObjectsOfType<WheelScript>();
        wheel_joint = new HingeJoint2D[wheel_script.Length];
        int motor_count = 0;
        for (index = 0; index < wheel_script.Length; index++)
        {
            wheel_joint[index] = wheel_script[index].GetComponent<HingeJoint2D>();
            if (full_drive)
            {
                motor_count++;
            }
            else if (!wheel_script[index].front_front)
            {
                motor_count++;
            }
        }
        // Total torque is shared evenly: with 4 wheels of which the 2 without front_front are
        // driven, a motor_power of 100 gives 50 per wheel; with full_drive all 4 get 25.
        motor_power = motor_power / motor_count;
        // Leaves the wheels held still until Move is called.
        Brake();
    }

    public void Preparation()
    {
        //glitch avoidance defore scene changing
        transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
        // Called by UnderlyingScript.Sceneload just before a new scene loads; it puts the vehicle
        // back at x 0 and height inital_position.
        transform.position = new Vector3(0f, inital_position, 0f);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void SwitchTarget(bool is_target_transform)
    {
        // Only a fueled vehicle restarts its engine sound, and Play is skipped on an inactive
        // object because a disabled AudioSource cannot play.
        is_target = is_target_transform;
        if (is_target)
        {
            if (is_fuel)
            {
                pitch_value = 0.6f;
                engine_sound.pitch = pitch_value;
                if(gameObject.activeInHierarchy)
                {
                   engine_sound.Play();
                }
            }
        }
        else
        {
            engine_sound.Stop();
        }
    }

    void FixedUpdate()
    {
        if (is_target && is_fuel)
        {
            // Only horizontal speed is used, so climbing or falling does not raise pitch.
            speed_value = Mathf.Abs(transport_rb.velocity.x);

            if (is_move)
            {
                // Pitch moves 10 percent per step toward speed over pitch_ratio, clamped between
                // 4/pitch_ratio and 3: with ratio 4, a speed of 8 aims at 2 and a speed of 2 is
                // lifted to 1; with ratio 6 the floor is about 0.67.
                pitch_value = Mathf.Lerp(pitch_value, Mathf.Clamp(speed_value / pitch_ratio, 4f/pitch_ratio, 3f), 0.1f);
                engine_sound.pitch = pitch_value;
                //-----------------------------------------
                cycle_count++;
                if (cycle_count > consumption_cycle)
                {
                    if (SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]] > 0)
                    {
                        SingletonScript.variable_bouquet[130 + SingletonScript.variable_bouquet[120]]--;
                    }
                    else
                    {
                        // With the tank empty the engine sound stops, Move refuses input and Loose
                        // frees the wheels, so the vehicle rolls without drive.
                        engine_sound.Stop();
                        is_move = false;
                        is_fuel = false;
                        Loose();
                    }
                    cycle_count = 0;
                }
            }
            else
            {
                // When not driving, the pitch drifts 6 percent per step back toward the idle 0.6.
                pitch_value = Mathf.Lerp(pitch_value, 0.6f, 0.06f);
                engine_sound.pitch = pitch_value;
            }
        }
    }

    public void Move(int transmission_value)
    {
        // Gear 1 spins the wheels at negative motor speed with particle direction 1; gears 2 and 3
        // use positive speed and direction -1, and gear 3 runs at 1.5 times the speed with 0.6
        // times the torque. Wheels without front_front are driven in every gear; front_front
        // wheels are driven only with full_drive, at a speed scaled by wheel_ratio, and otherwise
        // have their motor off so they roll freely.
        if (is_fuel)
        {
            if (is_target)
            {
                if (transmission_value == 1)
                {
                    pitch_ratio = 4f;
                    //------------------------------------------
                    ParticlesScript.particles_script.ChangeDirection(1);
                    for (index = 0; index < wheel_joint.Length; index++)
                    {
                        if (!wheel_script[index].front_front)
                        {
                            // JointMotor2D is a struct, so a copy is edited and then assigned back
                            // to the joint for the change to take effect.
                            JointMotor2D motor_2d = wheel_joint[index].motor;
                            motor_2d.maxMotorTorque = motor_power;
                            motor_2d.motorSpeed = -motor_speed;
                            wheel_joint[index].motor = motor_2d;
                            wheel_joint[index].useMotor = true;
                        }
                        else if (full_drive && wheel_script[index].front_front)
                        {
                            JointMotor2D motor_2d = wheel_joint[index].motor;
                            motor_2d.maxMotorTorque = motor_power;
                            motor_2d.motorSpeed = -motor_speed * wheel_ratio;
                            wheel_joint[index].motor = motor_2d;
                            wheel_joint[index].useMotor = true;
                        }
                        else
                        {
                            wheel_joint[index].useMotor = false;
                        }
                    }
                }
                else if (transmission_value == 2)
                {
                    pitch_ratio = 4f;
                    //--------------------------
                    ParticlesScript.particles_script.ChangeDirection(-1);
                    for (index = 0; index < wheel_joint.Length; index++)
                    {
                        if (!wheel_script[index].front_front)
                        {
                            JointMotor2D motor_2d = wheel_joint[index].motor;
                            motor_2d.maxMotorTorque = motor_power;
                            motor_2d.motorSpeed = motor_speed;
                            wheel_joint[index].motor = motor_2d;
                            wheel_joint[index].useMotor = true;
                        }
                        else if (full_drive && wheel_script[index].front_front)
                        {
                            JointMotor2D motor_2d = wheel_joint[index].motor;
                            motor_2d.maxMotorTorque = motor_power;
                            motor_2d.motorSpeed = motor_speed * wheel_ratio;
                            wheel_joint[index].motor = motor_2d;
                            wheel_joint[index].useMotor = true;
                        }
                        else
                        {
                            wheel_joint[index].useMotor = false;
                        }
                    }
                }
                else if (transmission_value == 3)
                {
                    pitch_ratio = 6f;
                    //--------------------------
                    ParticlesScript.particles_script.ChangeDirection(-1);
                    for (index = 0; index < wheel_joint.Length; index++)
                    {
                        if (!wheel_script[index].front_front)
                        {
                            JointMotor2D motor_2d = wheel_joint[index].motor;  //get the motor properties
                            motor_2d.maxMotorTorque = motor_power * 0.6f;  //set the required torque
                            motor_2d.motorSpeed = motor_speed * 1.5f; //set the required speed
                            wheel_joint[index].motor = motor_2d;  //set the motor properties on the jount
                            wheel_joint[index].useMotor = true; //to turn on the motor after it has been adjusted
                        }
                        else if (full_drive && wheel_script[index].front_front)
                        {
                            JointMotor2D motor_2d = wheel_joint[index].motor;  //get the motor properties
                            motor_2d.maxMotorTorque = motor_power * 0.6f;  //set the required torque
                            motor_2d.motorSpeed = motor_speed * 1.5f * wheel_ratio; //set the required speed
                            wheel_joint[index].motor = motor_2d;  //set the motor properties on the jount
                            wheel_joint[index].useMotor = true; //to turn on the motor after it has been adjusted
                        }
                        else
                        {
                            wheel_joint[index].useMotor = false;
                        }
                    }
                }
                // Electric vehicles show no smoke; setting is_move starts pitch tracking and fuel
                // use in FixedUpdate.
                if (!is_electric)
                {
                    smoke_particles.Play();
                }
                is_move = true;
            }
        }
    }

    public void Brake()
    {
        // Holds every wheel, front_front ones included, by running each motor at speed 0 with the
        // per-wheel torque; this does not depend on fuel or target.
        for (index = 0; index < wheel_joint.Length; index++)
        {
            JointMotor2D motor_2d = wheel_joint[index].motor;
            motor_2d.maxMotorTorque = motor_power;
            motor_2d.motorSpeed = 0f;
            wheel_joint[index].motor = motor_2d;
            wheel_joint[index].useMotor = true;
        }
        if (!is_electric)
        {
            smoke_particles.Stop();
        }
        is_move = false;
    }

    public void Loose()
    {
        // Turns every motor off so the wheels spin freely, as FixedUpdate does when fuel runs out.
        for (index = 0; index < wheel_joint.Length; index++)  
        {
            wheel_joint[index].useMotor = false;
        }
        if (!is_electric)
        {  
            smoke_particles.Stop();
        }
        is_move = false;
    }
}
