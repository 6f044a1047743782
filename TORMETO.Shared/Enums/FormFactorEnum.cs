/*
 * Three size classes in rising order; Small is 0, the default.
 */
namespace TORMETO.Shared.Enums
{
    public enum FormFactorEnum
    {
        Small,
        Medium,
        Large,
    }
}
