using System.Windows.Input;

namespace TORMETO.Shared.Interfaces
{
    /// <summary>
    /// A section with unsaved changes that the user can throw away.
    /// </summary>
    public interface IDiscardable
    {
        bool HasChange { get; }
        ICommand DiscardChangeCommand { get; }
    }
}
