/*
 * Base for preference list rows. It holds an id, a name and a list of modifications, and offers a
 * selection command that does nothing unless a subclass overrides it. It can also turn the
 * modifications into type and value string pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Preferences
{
    public abstract class BasePreferenceListItemViewModel : BaseViewModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public IEnumerable<PreferenceListItemModificationViewModel> PreferenceModifications { get; set; }

        public virtual ICommand SelectedCommand => new Command(() => { });

        /// <summary>
        /// Throws if PreferenceModifications is null. Each pair keys the enum name to StringValue,
        /// and duplicate types are kept.
        /// </summary>
        protected List<KeyValuePair<string, string>> GetKeyedModificationStringList()
        {
            return PreferenceModifications
                .Select(pm => new KeyValuePair<string, string>(pm.ModificationType.ToString(), pm.StringValue))
                .ToList();
        }
    }
}
