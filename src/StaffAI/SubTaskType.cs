/*
 * The values IAISubTask.SubTaskType can take: machine steps, MoveTo, ConsumeResource and
 * ConsumeFood.
 */
namespace StaffAI
{
    public enum SubTaskType
    {
        Grinder,
        EspressoMachine,
        ConsumeResource,
        FrotherMachine,
        IceMaker,
        WhipCreamer,
        FilterCoffeeMachine,
        Blender,
        Shaker,
        MoveTo,
        ConsumeFood,
        Kettle
    }
}
