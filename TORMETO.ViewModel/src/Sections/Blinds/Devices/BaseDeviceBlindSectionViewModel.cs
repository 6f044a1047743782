/*
 * Adds automatic-mode state to blind sections backed by a device model. It keeps separate modes
 * for level and rotation and combines them into one Auto value; each setter notifies Auto again
 * when its part changes. Subclasses supply Refresh, HandlePropertyChanged and the working toggle
 * command.
 */
using System;
using System.ComponentModel;
using TORMETO.Model.Shared.Interfaces.Sections;
using System.Windows.Input;
using Xamarin.Forms;
using TORMETO.Model.Shared;

namespace TORMETO.ViewModel.Sections.Blinds.Devices
{
    public abstract class BaseDeviceBlindSectionViewModel<TModel> : BaseBlindSectionViewModel<TModel> where TModel : class, IDeviceBlindModel
    {
        private TORMETO.Shared.Enums.AutoModeEnum _levelAuto;
        // Off until a rotation view model sets it, so a blind without rotation shows its level's mode.
        private TORMETO.Shared.Enums.AutoModeEnum _rotationAuto = TORMETO.Shared.Enums.AutoModeEnum.Off;

        protected abstract void Refresh(TModel blindModel);
        protected abstract void HandlePropertyChanged(object sender, PropertyChangedEventArgs e);
        
        public virtual TORMETO.Shared.Enums.AutoModeEnum LevelAuto
        {
            get => _levelAuto;
            set => SetProperty(ref _levelAuto, value, () => NotifyPropertyChanged(nameof(Auto)));
        }
        
        public virtual TORMETO.Shared.Enums.AutoModeEnum RotationAuto 
        {
            get => _rotationAuto;
            set => SetProperty(ref _rotationAuto, value, () => NotifyPropertyChanged(nameof(Auto)));
        }
        
        /// <summary>
        /// If one side is Off, the other side's mode is used, so both Off gives Off. If both are
        /// set, the one with the smaller underlying integer value wins.
        /// </summary>
        public TORMETO.Shared.Enums.AutoModeEnum Auto => RotationAuto == TORMETO.Shared.Enums.AutoModeEnum.Off ? LevelAuto : LevelAuto == TORMETO.Shared.Enums.AutoModeEnum.Off ? RotationAuto : (TORMETO.Shared.Enums.AutoModeEnum) Math.Min((int) LevelAuto, (int) RotationAuto);
        
        /// <summary>
        /// Does nothing by default; subclasses override it to switch modes.
        /// </summary>
        public virtual ICommand ToggleAutoCommand => new Xamarin.Forms.Command(() => { });
    }
}
