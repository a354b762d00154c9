/// <summary>
/// Declares an internal class with no state and a constructor that does nothing.
/// </summary>
internal class Marker
{
    public Marker()
    {
    }
}
