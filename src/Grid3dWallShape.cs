/// <summary>
/// The shape of the wall generated for a grid cell.
/// </summary>
public enum Grid3dWallShape
{
    None
}
