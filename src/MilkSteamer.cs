/// <summary>
/// Subclass of BaseMachine that adds no members of its own.
/// </summary>
public class MilkSteamer : BaseMachine
{
}
