/*
 * Settings record whose property names match the PlayerPrefs keys that Options and Pausa use.
 */
using UnityEngine;
using UnityEngine.UI;

public class Data {
	public int volumen { get; set; }
    public int soundfx { get; set; }
    public string uicolor { get; set; }
    public string playername { get; set; }
    public int secretitem { get; set; }
}
