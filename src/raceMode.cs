/// <summary>
/// In trainingRace only the player's laps are reported; the other modes report every car's laps.
/// </summary>
public enum raceMode
{
	trainingRace,
	normalRace,
	PVPRace
}
