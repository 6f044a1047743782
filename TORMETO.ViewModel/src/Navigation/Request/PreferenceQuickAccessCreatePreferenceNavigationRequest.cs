/*
 * Carries a navigation request for creating a preference: a name fixed at construction and a set
 * of preference modifications that callers can assign afterwards.
 */
using TORMETO.ViewModel.Preferences;
using System.Collections.Generic;

namespace TORMETO.ViewModel.Navigation.Request
{
    public class PreferenceQuickAccessCreatePreferenceNavigationRequest : INavigationRequest
    {
        #region Constructors

        public PreferenceQuickAccessCreatePreferenceNavigationRequest(string name = DEFAULT_NAME)
        {
            Name = name;
        }

        #endregion

        #region Properties

        public const string DEFAULT_NAME = "";

        public string Name { get; }

        /// <summary>
        /// Stays null unless a caller assigns it, so code reading this request must handle a null
        /// sequence.
        /// </summary>
        public IEnumerable<PreferenceListItemModificationViewModel> PreferenceModifications { get; set; } = null;

        #endregion
    }
}
