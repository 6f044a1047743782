/*
 * Outcome of a validation: Valid (0, the default), Empty or Duplicate.
 */
namespace TORMETO.Shared.Enums
{
    public enum ValidationEnum
    {
        Valid,
        Empty,
        Duplicate,
    }
}
