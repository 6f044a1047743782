namespace TORMETO.ViewModel.Sections.Lights.Devices
{
    using Model.Shared;
    using Model.Shared.Preferences.Modifications;
    using Shared.Enums;
    using System.Windows.Input;

    /// <summary>
    /// Represents a device light section view model.
    /// </summary>
    /// <typeparam name="TModel">The type of the t model.</typeparam>
    public abstract class DeviceLightSectionViewModel<TModel> : BaseLightSectionViewModel<TModel> where TModel : class, ISectionModel
    {
        #region Attributes

        /// <summary>
        /// Holds the automatic-mode state of the light section; derived classes change it through
        /// ToggleAutoCommand.
        /// </summary>
        private AutoModeEnum _auto;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the auto mode.
        /// </summary>
        /// <value>
        /// The auto mode.
        /// </value>
        public virtual AutoModeEnum Auto
        {
            get { return this._auto; }
            set { this.SetProperty(ref this._auto, value); }
        }

        #endregion

        #region Abstract Properties

        /// <summary>
        /// Gets the toggle automatic command.
        /// </summary>
        /// <value>
        /// The toggle automatic command.
        /// </value>
        public abstract ICommand ToggleAutoCommand { get; }

        #endregion
    }
}
