/*
 * Fills a shared red, green and blue palette, indexed by ItemColors value.
 */
using UnityEngine;

public class ItemGeneric : MonoBehaviour 
{
	public static Color[] colors = new Color[3];

	void Awake ()
	{
		colors[0] = Color.red;
		colors[1] = Color.green;
		colors[2] = Color.blue;
	}
}
