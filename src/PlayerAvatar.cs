/// <summary>
/// The playable characters; the value indexes GameManager's PlayerPrefabs and RemotePrefabs.
/// Spartan is Tako under its other name.
/// </summary>
public enum PlayerAvatar
{
	Foca,
	Perro,
	Tako,
	Spartan = Tako
}
