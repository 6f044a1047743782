/*
 * An abstract base for a group of preference modifications that owns a list of modification items,
 * starting as an empty list. The second constructor appends each given item in order after that
 * list exists; a null sequence makes the foreach throw NullReferenceException.
 */
using System.Collections.Generic;
using TORMETO.Model.Shared.Preferences.Modifications.Items;
using TORMETO.Shared;

namespace TORMETO.Model.Shared.Preferences.Modifications
{
    public abstract class BaseModificationModel : ObservableObject, IModificationModel
    {
        public IList<IModificationItemModel> Items { get; set; } = new List<IModificationItemModel>();

        public BaseModificationModel()
        {
        }

        public BaseModificationModel(IEnumerable<IModificationItemModel> modificationItems)
        {
            foreach(var item in modificationItems)
            {
                Items.Add(item);
            }
        }
    }
}
