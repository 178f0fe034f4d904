/*
 * Hides its own object when Completion is called.
 */
using UnityEngine;

public class LoaderScript : MonoBehaviour
{
    public void Completion()
    {
        gameObject.SetActive(false);
    }
}
