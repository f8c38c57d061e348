/// <summary>
/// Seven race kinds, with Normal as the zero default of any unset field.
/// </summary>
public enum raceType
{
	Normal,
	CityRace,
	DragRace,
	DragRace2,
	DragRace3,
	PVPCity,
	PVPDrag
}
