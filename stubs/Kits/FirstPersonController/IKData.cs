// Stand-in for the first-person controller kit's IKData (global).

/// <summary>
/// Hand and look targets a movement type hands to listeners of a status change.
/// </summary>
public class IKData
{
}
