/*
 * The three task states: Completed, Failed or Standby.
 */
namespace StaffAI
{
    public enum TaskStatus
    {
        Completed,
        Failed,
        Standby
    }
}
