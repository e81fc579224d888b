/// <summary>
/// Ball movement kind carried by each RoundData. Tuner's fixed opening round uses Fast.
/// </summary>
public enum MovementType
{
	Normal,
	Slow,
	Fast,
}
