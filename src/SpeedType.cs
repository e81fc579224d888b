/// <summary>
/// Speed variant carried by each RoundData; Nothing is the default value 0.
/// </summary>
public enum SpeedType
{
	Nothing,
	ImpulseEaseOut,
}
