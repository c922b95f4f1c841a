/// <summary>
/// Racer subclass that adds no members of its own.
/// </summary>
public class PlayerRacer : Racer
{
}
