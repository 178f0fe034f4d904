/*
 * Loads and saves the two shared integer arrays, SingletonScript.variable_bouquet and
 * variable_wardrobe. Awake restores both from PlayerPrefs, where each is stored as its values
 * joined with '|', UTF-8 encoded and written as hex; when a key is missing it seeds defaults
 * instead. Start signs in through GPGSManager and, on success, ReadSave may replace the wardrobe
 * with a cloud copy whose slot 150 is higher. Save writes both arrays locally, and writes the
 * wardrobe to the cloud as plain ASCII once a cloud read has succeeded. It runs on pause, on quit
 * and from UnderlyingScript.Sceneload.
 */
using UnityEngine;
using System;
using GooglePlayGames.BasicApi.SavedGame;

public class UnitScript : MonoBehaviour
{
    public static UnitScript Instance { get; private set; }  //can see instance only, dont alter

    /// <summary>
    /// Set once sign-in fails or a cloud read has been requested.
    /// </summary>
    public bool is_completed;
    /// <summary>
    /// Stays false until a cloud read succeeds, and Save writes to the cloud only while it is true.
    /// </summary>
    private bool is_cloud_loaded;
    private int index;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);

        if (PlayerPrefs.HasKey("BOUQUETLOCAL"))
        {
            var encoded_string = PlayerPrefs.GetString("BOUQUETLOCAL");
            // Two hex digits make one byte: an 8-character string gives 4 bytes, each parsed in
            // base 16.
            byte[] decoded_bytes = new byte[encoded_string.Length / 2];
            for (index = 0; index < encoded_string.Length; index += 2)
                decoded_bytes[index / 2] = Convert.ToByte(encoded_string.Substring(index, 2), 16);
            encoded_string = System.Text.Encoding.UTF8.GetString(decoded_bytes, 0, decoded_bytes.Length);
            //-------------------------------
            var data = encoded_string.Split('|');
            // Each '|' field fills the slot with the same index; slots beyond the stored count
            // keep their current values.
            for (index = 0; index < data.Length; index++)
            {
                SingletonScript.variable_bouquet[index] = int.Parse(data[index]);
            }
        }
        else
        {
            // First-run defaults: fixed starting values in a few slots and 240 in each of slots
            // 130 to 144, the fuel slots TransportScript uses for vehicle indices 0 to 14.
            SingletonScript.variable_bouquet[0] = 10;
            SingletonScript.variable_bouquet[2] = 40;
            SingletonScript.variable_bouquet[4] = 40;
            SingletonScript.variable_bouquet[6] = 40;
            SingletonScript.variable_bouquet[51] = 20;
            for (index = 130; index < 145; index++)
            {
                SingletonScript.variable_bouquet[index] = 240;
            }
        }
        //------------------------------------------------------------------------------
        if (PlayerPrefs.HasKey("WARDROBELOCAL"))
        {
            var encoded_string = PlayerPrefs.GetString("WARDROBELOCAL");
            byte[] decoded_bytes = new byte[encoded_string.Length / 2];
            for (index = 0; index < encoded_string.Length; index += 2)
                decoded_bytes[index / 2] = Convert.ToByte(encoded_string.Substring(index, 2), 16);
            encoded_string = System.Text.Encoding.UTF8.GetString(decoded_bytes, 0, decoded_bytes.Length);
            //---------------------------------------------------------------------------------------------
            var data = encoded_string.Split('|');
            for (index = 0; index < data.Length; index++)
            {
                SingletonScript.variable_wardrobe[index] = int.Parse(data[index]);
            }
        }
        else
        {
            // Integer Random.Range excludes its upper bound, so slot 156 gets 3 to 9 and slot 151
            // becomes 600 times that; for example, 5 gives 3000.
            SingletonScript.variable_wardrobe[156] = UnityEngine.Random.Range(3, 10);
            SingletonScript.variable_wardrobe[151] = 600 * SingletonScript.variable_wardrobe[156];
            SingletonScript.variable_wardrobe[152] = SingletonScript.variable_wardrobe[156];
            SingletonScript.variable_wardrobe[157] = 100;
        }
    }

    void Start()
    {
        GPGSManager.Initialize(true);
        // Without sign-in, is_completed is set at once and is_cloud_loaded stays false, so Save
        // writes nothing to the cloud.
        GPGSManager.Auth((success) =>
        {
            if (success)
            {
                ReadSave();
            }
            else
            {
                is_completed = true;
            }
        });
    }

    void ReadSave()
    {
        // The cloud copy is adopted only when its slot 150 is larger than the local one, and it
        // overwrites only as many slots as it holds.
        GPGSManager.ReadSaveData("WARDROBECLOUD", (status, data) =>
        {
            if (status == SavedGameRequestStatus.Success)
            {
                if (data.Length > 0)
                {
                    // The cloud holds plain ASCII text rather than the hex form used for
                    // PlayerPrefs, matching what Save writes.
                    var cloud_string = System.Text.Encoding.ASCII.GetString(data);
                    var cloud_data = cloud_string.Split('|');
                    int[] cloud_wardrobe = new int[cloud_data.Length];
                    for (index = 0; index < cloud_data.Length; index++)
                    {
                        cloud_wardrobe[index] = int.Parse(cloud_data[index]);
                    }
                    // apply cloud save if better
                    if (cloud_wardrobe[150] > SingletonScript.variable_wardrobe[150])
                    {
                        for (index = 0; index < cloud_wardrobe.Length; index++)
                        {
                            SingletonScript.variable_wardrobe[index] = cloud_wardrobe[index];
                        }
                    }
                }
                // Marked as loaded after any successful read, even an empty one, which lets Save
                // start writing the cloud copy.
                is_cloud_loaded = true;
            }
        });
        // Set as soon as the request is issued, not from inside the callback.
        is_completed = true;
    }

    public void Save()
    {
        //LOCAL BOUQUET SAVE
        //------------------------------
        var bouquet_strings = new string[SingletonScript.variable_bouquet.Length];
        for (index = 0; index < SingletonScript.variable_bouquet.Length; index++)
        {
            bouquet_strings[index] = SingletonScript.variable_bouquet[index].ToString();
        }
        var bouquet_string = string.Join("|", bouquet_strings);
        //--------------
        byte[] encoded_bytes = System.Text.Encoding.UTF8.GetBytes(bouquet_string);
        // For example, values 12 and 5 join to "12|5", whose UTF-8 bytes 0x31 0x32 0x7C 0x35
        // become "31-32-7C-35" from BitConverter and "31327C35" once the dashes are removed; Awake
        // reverses these steps.
        bouquet_string = BitConverter.ToString(encoded_bytes).Replace("-", string.Empty);
        //--------------------------
        PlayerPrefs.SetString("BOUQUETLOCAL", bouquet_string);


        //LOCAL WARDROBE SAVE
        //-----------------------------
        var wardrobe_strings = new string[SingletonScript.variable_wardrobe.Length];
        for (index = 0; index < SingletonScript.variable_wardrobe.Length; index++)
        {
            wardrobe_strings[index] = SingletonScript.variable_wardrobe[index].ToString();
        }
        var wardrobe_string = string.Join("|", wardrobe_strings);
        //---------------------
        byte[] wardrobe_bytes = System.Text.Encoding.UTF8.GetBytes(wardrobe_string);
        var wardrobe_encoded = BitConverter.ToString(wardrobe_bytes).Replace("-", string.Empty);
        //----------------------
        PlayerPrefs.SetString("WARDROBELOCAL", wardrobe_encoded);


        //GPGS SAVE
        //--------------------
        if (is_cloud_loaded)
        {
            // Uses the joined string before hex encoding, so the cloud holds '|'-separated text.
            byte[] saved_data = System.Text.Encoding.ASCII.GetBytes(wardrobe_string);
            GPGSManager.WriteSaveData(saved_data);
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Saves when the app goes to the background; resuming, with pause false, does nothing.
        if (pause)
        {
            Save();
        }
    }

    void OnApplicationQuit()
    {
        Save();
    }
}
