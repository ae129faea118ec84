/*
 * The two staff roles: Barista and Cleaner.
 */
namespace StaffAI
{
    public enum StaffType
    {
        Barista,
        Cleaner
    }
}
