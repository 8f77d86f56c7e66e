/// <summary>
/// Carrier progress stages with explicit values 0 to 3, ending at REACHED.
/// </summary>
public enum CarrierState
{
    FROM = 0,
    ROTATION = 1,
    TO = 2,
    REACHED = 3
}
