/*
 * A temperature modification group that adds nothing to the base: it starts empty or copies the
 * given items, and accepts any modification item.
 */
using System.Collections.Generic;
using TORMETO.Model.Shared.Preferences.Modifications.Items;

namespace TORMETO.Model.Shared.Preferences.Modifications
{
    public class TemperatureModificationModel : BaseModificationModel
    {
        public TemperatureModificationModel()
        {
        }

        public TemperatureModificationModel(IEnumerable<IModificationItemModel> modificationItems) : base(modificationItems)
        {
        }
    }
}
