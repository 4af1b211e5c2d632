/// <summary>
/// A player's state; the first six follow PlayerController.animNames.
/// </summary>
public enum PlayerState
{
	Reposo,
	Caminando,
	Salto_Up,
	Salto_Down,
	Asustado,
	Caminata_Asustado,
	Apuntando,
	Sacando,
	Freefall,
	Hit
}
