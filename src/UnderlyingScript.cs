/*
 * Keeps one controller alive across scene loads; it owns the shared canvases, the sound and music
 * toggles and all scene switching. Start applies the stored sound and music flags from
 * variable_bouquet slots 123 and 124, hooks OnSceneloaded and opens the garage scene. Preparation,
 * Sceneload and SceneLoadGarage then move between the vehicle, area and garage scenes, finishing
 * crane, loader and tow work and closing panels before each load. OnSceneloaded restores the
 * driving view for build indices above 30 and hides the loading panel for some scenes. Sceneload
 * also writes a save once more than 600 seconds have built up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UnderlyingScript : MonoBehaviour
{
    public static UnderlyingScript Instance { get; private set; } //can see instance only, dont alter
    public Image sound_button;
    public Image music_button;
    public Sprite sound_on;
    public Sprite sound_off;
    public Sprite music_on;
    public Sprite music_off;
    public Transform basis_transform;
    public Transform scene_transform;
    public GameObject map_canvas;
    public GameObject transport_canvas;
    public GameObject common_canvas;
    public GameObject economy_go;
    public GameObject music_go;
    public GameObject loading_panel;
    public GameObject garage_panel;
    public GameObject store_panel;
    public GameObject warning_cash;
    public GameObject warning_count;
    public GameObject warning_connect;
    public GameObject switch_button;
    public GameObject look_button;
    public GameObject image_camera_move;
    public MusicScript music_script;
    public CameraScript camera_script;
    public ControlScript control_script;
    public TowScript tow_script;
    public CraneScript crane_script;
    public LoaderScript loader_script;
    /// <summary>
    /// Seconds of scaled game time added up in Update; it is reset only when Sceneload saves.
    /// </summary>
    float save_timer;

    void Awake()
    {
        Instance = this;
        // Survives scene loads, so this one controller serves every scene.
        DontDestroyOnLoad(gameObject);
        //--------------------------------
        SingletonScript.crossway_index = -1;
        Application.targetFrameRate = 30;
    }

    public void Start()
    {
        if (SingletonScript.guide_value[5] == 1)
        {
            image_camera_move.SetActive(true);
        }
        //-------------------------------
        if (SingletonScript.variable_bouquet[124] == 1)
        {
            // Slot 124 holds the music mute flag and slot 123 the sound mute flag, with 0 meaning
            // on; the music object starts only when both are 0, and muted sound sets the global
            // listener volume to 0.
            music_button.sprite = music_off;
        }
        //--------------------------------
        if (SingletonScript.variable_bouquet[123] == 0)
        {
            if (SingletonScript.variable_bouquet[124] == 0)
            {
                music_go.SetActive(true);
            }
        }
        else
        {
            AudioListener.volume = 0;
            sound_button.sprite = sound_off;
        }
        //-----------------------------
        SceneManager.sceneLoaded += OnSceneloaded;
        // The subscription is made before the first load, so OnSceneloaded also runs for this
        // garage scene.
        SceneManager.LoadScene("SceneGarage");
    }

    public void Guide()
    {
        if (SingletonScript.is_load_area)
        {
            GuideScript.Instance.Guide("guide_factory");
        }
        else
        {
            GuideScript.Instance.Guide("guide_road");
        }
    }

    public void Sceneload(string scene_string)
    { 
        // Active crane and loader jobs are finished and the tow is cleared and hidden, so none
        // carry into the next scene; unlike SceneLoadGarage, the vehicle and trailer are kept and
        // only reset along with the camera.
        loading_panel.SetActive(true);
        ClosePanel();
        map_canvas.SetActive(false);
        common_canvas.SetActive(false);
        //-------------------------------
        if (crane_script.gameObject.activeSelf)
        {
            crane_script.Completion();
        }
        //-------------------------------
        if (loader_script.gameObject.activeSelf)
        {
            loader_script.Completion();
        }
        //-------------------------------
        if (tow_script.gameObject.activeSelf)
        {
            tow_script.tow_fix = false;
            tow_script.tow_call = false;
            tow_script.gameObject.SetActive(false);
        }
        //--------------------
        TransportScript.Instance.Preparation();
        camera_script.Preparation();
        Camera.main.orthographicSize = TransportScript.Instance.camera_size;
        // Saves at most once per call, and only after 600 seconds have built up; shorter spans
        // between loads save nothing here.
        if (save_timer > 600f)
        {
            UnitScript.Instance.Save();
            save_timer = 0f;
        }
        SceneManager.LoadScene(scene_string);
    }

    void OnSceneloaded(Scene scene, LoadSceneMode mode)
    {
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        // Build indices above 30 bring back the vehicle root, the driving canvas and the switch
        // button, and reset the trailer.
        if (scene.buildIndex > 30)
        {
            basis_transform.gameObject.SetActive(true);
            transport_canvas.SetActive(true);
            switch_button.SetActive(true);
            TrailerScript.Instance.Preparation();
        }
        //------------------
        if (SingletonScript.variable_bouquet[123] == 0 && SingletonScript.variable_bouquet[124] == 0)
        {
            music_script.Preparation();
        }
        // The loading panel is hidden here only for build index 1, 3 or above 15; for other scenes
        // it stays up.
        if (scene.buildIndex == 1 || scene.buildIndex == 3 || scene.buildIndex > 15)
        {
            loading_panel.SetActive(false);
        }       
    }

    void Update()
    {
        save_timer += Time.deltaTime;
    }

    public void ClickGarage()
    {
        // At -1 the map closes and the camera size returns to 5.5; otherwise the garage panel
        // opens.
        if (SingletonScript.crossway_index == -1)
        {
            Camera.main.orthographicSize = 5.5f;
            map_canvas.SetActive(false);
        }
        else
        {
            garage_panel.SetActive(true);
        }
    }

    public void SceneLoadGarage()
    {
        // Tears down like Sceneload, but also hides the economy UI and switch button and destroys
        // the trailer and vehicle; TransportScript.OnDestroy then clears its Instance. No save is
        // made on this path.
        loading_panel.SetActive(true);
        SingletonScript.crossway_index = -1;
        ClosePanel();
        economy_go.SetActive(false);
        map_canvas.SetActive(false);
        switch_button.SetActive(false);
        //----------------------------------
        if (crane_script.gameObject.activeSelf)
        {
            crane_script.Completion();
        }
        //-------------------------------
        if (loader_script.gameObject.activeSelf)
        {
            loader_script.Completion();
        }
        //-------------------------------------
        if (tow_script.gameObject.activeSelf)
        {
            tow_script.tow_fix = false;
            tow_script.tow_call = false;
            tow_script.gameObject.SetActive(false);
        }
        //--------------------
        Destroy(TrailerScript.Instance.gameObject);
        Destroy(TransportScript.Instance.gameObject);
        //--------------------
        SceneManager.LoadScene("SceneGarage");
    }

    public void Switch(bool is_map)
    {
        ClosePanel();
        // true shows the map at camera size 5 and hides the scene, the vehicle root and the
        // driving canvas; false reverses this and restores the vehicle's own camera size.
        if (is_map)
        {
            transport_canvas.SetActive(false);
            scene_transform.gameObject.SetActive(false);
            basis_transform.gameObject.SetActive(false);
            Camera.main.orthographicSize = 5;
            map_canvas.SetActive(true);
            common_canvas.SetActive(true);
        }
        else
        {
            map_canvas.SetActive(false);
            common_canvas.SetActive(false);
            Camera.main.orthographicSize = TransportScript.Instance.camera_size;
            basis_transform.gameObject.SetActive(true);
            scene_transform.gameObject.SetActive(true);
            transport_canvas.SetActive(true);
        }
    }

    //==============================PREPARE
    public void Preparation()
    {
        loading_panel.SetActive(true);
        // Loads the scene named after the vehicle index in slot 120; for example, index 2 opens
        // Transport_2.
        SingletonScript.crossway_index = 0;
        //Camera transition
        Camera.main.orthographicSize = 5f;
        //--------------------------
        SceneManager.LoadScene("Transport_" + SingletonScript.variable_bouquet[120]);
    }

    //=====================HandleControl
    public void Completion()
    {
        map_canvas.SetActive(true);
        economy_go.SetActive(true);
        if (SingletonScript.trailer_index == 0)
        {
            // The look button is shown only while SingletonScript.trailer_index is 0.
            look_button.SetActive(true);
        }
        else
        {
            look_button.SetActive(false);
        }
        //-----------------------------
        control_script.Preparation();
        camera_script.difference = new Vector3(0f, 0f, -10f);
    }

    public void SwitchSound()
    {
        // Flips slot 123 and mutes or restores all audio through AudioListener.volume; the music
        // object is touched only while slot 124 is 0, so disabled music stays off.
        if (SingletonScript.variable_bouquet[123] > 0)
        {
            if (SingletonScript.variable_bouquet[124] == 0)
            {
                music_go.SetActive(true);
            }
            AudioListener.volume = 1;
            SingletonScript.variable_bouquet[123] = 0;
            sound_button.sprite = sound_on;
        }
        else
        {
            if (SingletonScript.variable_bouquet[124] == 0)
            {
                music_go.SetActive(false);
            }
            AudioListener.volume = 0;
            SingletonScript.variable_bouquet[123] = 1;
            sound_button.sprite = sound_off;
        }
    }

    public void SwitchMusic()
    {
        // Flips slot 124; the music object is toggled only while sound is on, because muting sound
        // already left it inactive.
        if (SingletonScript.variable_bouquet[124] > 0)
        {
            if (SingletonScript.variable_bouquet[123] == 0)
            {
                music_go.SetActive(true);
            }
            SingletonScript.variable_bouquet[124] = 0;
            music_button.sprite = music_on;
        }
        else
        {
            if (SingletonScript.variable_bouquet[123] == 0)
            {
                music_go.SetActive(false);
            }
            SingletonScript.variable_bouquet[124] = 1;
            music_button.sprite = music_off;
        }
    }

    public void Privacy()
    {
        // Opens the privacy policy page in the device browser.
        Application.OpenURL("https://privacy-policy.example/privacy");
    }

    public void GamePage()
    {
        Application.OpenURL("http://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
    }

    public void ClosePanel()
    {
        // FindGameObjectsWithTag returns only active objects, so this closes every open panel
        // tagged tag_panel; the search runs a second time when any is found.
        if (GameObject.FindGameObjectsWithTag("tag_panel").Length > 0)
        {
            GameObject[] panel_go = GameObject.FindGameObjectsWithTag("tag_panel");
            for(int i = 0; i < panel_go.Length; i++)
            {
                panel_go[i].SetActive(false);
            }
        }
    }

    public void OpenPanel(GameObject panel_go)
    {
        // Closing first keeps at most one tagged panel open at a time.
        ClosePanel();
        panel_go.SetActive(true);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
