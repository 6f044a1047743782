/*
 * Section holding a settable, replaceable list of modification items.
 */
using System.Collections.Generic;

namespace TORMETO.Model.Shared.Preferences.Modifications
{
    public interface IModificationModel : ISectionModel
    {
        IList<IModificationItemModel> Items { get; set; }
    }
}
