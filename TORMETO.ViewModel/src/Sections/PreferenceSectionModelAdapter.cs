/*
 * Adapter that reads one modification of a given type from the preference with a given id, and
 * falls back to a new default instance.
 */
using System;
using System.ComponentModel;
using System.Linq;
using TORMETO.Model;
using TORMETO.Model.Shared.Preferences.Modifications;

namespace TORMETO.ViewModel.Sections
{
    public class PreferenceSectionModelAdapter<TModificationModel> : BaseSectionModelAdapter<TModificationModel> where TModificationModel : class, IModificationModel, new()
    {

        #region Properties

        Guid PreferenceId { get; }

        #endregion


        #region Constructors

        /// <summary>
        /// The handler is a no-op, so attaching it has no effect and updates reach the view model
        /// only through the refresh action.
        /// </summary>
        public PreferenceSectionModelAdapter(Guid preferenceId, Action<TModificationModel> refreshAction) : base((object s, PropertyChangedEventArgs e) => { }, refreshAction)
        {
            PreferenceId = preferenceId;
        }

        #endregion


        #region Public Methods

        public override void RegisterEvents()
        {
            base.RegisterEvents();
            RestoreModel();
        }

        public override TModificationModel GetModel()
        {
            var sectionPreferenceModel = ModelManager.Instance.Preferences.FirstOrDefault(p => p.Id == PreferenceId);
            var model = sectionPreferenceModel?.Modifications.OfType<TModificationModel>().FirstOrDefault();

            // When nothing matches, each call builds another instance, so RestoreModel's reference
            // comparison always differs and it swaps every time.
            return model ?? new TModificationModel(); ;
        }

        #endregion
    }
}
