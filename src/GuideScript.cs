using UnityEngine;

/// <summary>
/// Holds the guide panels as children and shows the one asked for by name.
/// </summary>
public class GuideScript : MonoBehaviour
{
    public static GuideScript Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void Guide(string guide_name)
    {
        transform.Find(guide_name).gameObject.SetActive(true);
    }
}
