/// <summary>
/// Serializable holder for a single mission name.
/// </summary>
[System.Serializable]
public class MissionType
{
	public string name;
}
