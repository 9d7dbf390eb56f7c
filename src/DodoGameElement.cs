/// <summary>
/// Base of the elements that live on the track: enemies, waves, pickable items and projectiles.
/// </summary>
public class DodoGameElement : DodoGameScript
{
}
