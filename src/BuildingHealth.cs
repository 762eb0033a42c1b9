/*
 * Holds a building's current and maximum health as two plain values, with no logic of its own.
 */
using UnityEngine;

public class BuildingHealth : MonoBehaviour
{
	public float Value;
	public float MaxValue;
}
