/*
 * Lists Unity's Update, LateUpdate and FixedUpdate loops as timing choices.
 */
namespace FIMSpace.Basics
{
    public enum EFUpdateClock { Update, LateUpdate,FixedUpdate }
}
