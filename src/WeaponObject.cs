/*
 * Holds editable weapon stats as an asset: name, description, cost, fire rate, damage and range,
 * each with a default.
 */
using UnityEngine;

/// <summary>
/// Weapon object.
/// </summary>
[System.Serializable]
public class WeaponObject : ScriptableObject {

	public string description;
	public string weaponName = "Weapon Name Here";
	public int cost = 50;
	public float fireRate = 0.5f;
	public int damage = 10;
	public float range = 100f;
}
