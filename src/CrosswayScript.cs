/*
 * When a transport, cargo vehicle or trailer enters this trigger, stores crossway_index globally,
 * hides the switch button and calls UnderlyingScript.Switch(true).
 */
using UnityEngine;

public class CrosswayScript : MonoBehaviour
{
	public int crossway_index;

	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.GetComponent<TransportScript>() != null || 
            collider.GetComponent<CargoTransportScript>() != null || 
            collider.GetComponent<TrailerScript>() != null)
		{
			SingletonScript.crossway_index = crossway_index;
			UnderlyingScript.Instance.switch_button.SetActive(false);
			UnderlyingScript.Instance.Switch(true);
		}
	}
}
