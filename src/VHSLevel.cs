/// <summary>
/// VHS effect strength; 0 switches the effect off.
/// </summary>
public enum VHSLevel
{
    Off, Low, Medium, High, Extreme
}
