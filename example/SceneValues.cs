/// <summary>The plain values that the Level1 scene sets on its scripts.</summary>
static class SceneValues
{
	public const int TotalWaves = 3;
	public const int SlimesPerWave = 3;
	public const float SlimeSpeed = 1;
	public const float SlimeDamage = 20;
	public const float BuildingHealth = 100;
	public const int DamageStages = 3;
	public const float ReloadTimeMax = 3;
	public const float MissileSpeed = 12;
	public const float BlastRadius = 1;
	public const float GoldDelay = 0.5f;
	public const float ExplosionDuration = 1;
	public const float GoldSlimeSpeed = 2;
	public const string EatingSound = "SlimeEat";
	public const float DroneSpeed = 4;
	public const float DroneBlastRadius = 1.5f;
	public const float DroneHeight = 0.4f;
	public const float ShieldTime = 10;

	// pool sizes
	public const int Buildings = 1;
	public const int Silos = 2;
	public const int Missiles = 6;
	public const int Slimes = SlimesPerWave;
	public const int Explosions = 10;
	public const int GoldSlimes = 3;
	public const int DronesAndShields = 3;

	// Infinite results show a slime a wave up to 9, and one a ten waves
	public const int ResultSlimes = 18;
}
