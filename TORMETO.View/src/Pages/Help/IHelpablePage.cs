/*
 * Empty marker interface; it adds no members to the types that implement it.
 */
namespace TORMETO.View.Pages.Help
{
    public interface IHelpablePage
    {
    }
}
