/*
 * Hides this object 1.5 seconds after each enable, through a delayed Invoke of Completion by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningScript : MonoBehaviour
{
    float close_time;

    private void OnEnable()
    {
        Invoke("Completion", 1.5f);
    }

    //==============CLOSE PANEL AFTER TIMER
    void Completion()
    {
        gameObject.SetActive(false);
    }

}
