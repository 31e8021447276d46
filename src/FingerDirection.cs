/// <summary>
/// Four movement directions, plus Null as the first member and so the default value.
/// </summary>
public enum FingerDirection
{
    Null,
    Up,
    Down,
    Left,
    Right,
}
