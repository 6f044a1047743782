using System.ComponentModel;

namespace TORMETO.Model.Shared
{
    /// <summary>
    /// A section of a device (lights, blinds, fan, ...) or of a preference, observed for changes.
    /// </summary>
    public interface ISectionModel : INotifyPropertyChanged
    {
    }
}
