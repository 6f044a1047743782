/*
 * Base view model for a fan speed control that follows a drag as it happens. ChangingCommand sets
 * Changing when the drag starts. ChangingFanSpeedCommand updates LiveSpeed at each step and raises
 * a change notice for LiveSpeedGreaterThanZero. ChangeFanSpeedCommand clears Changing, then passes
 * the final speed to HandleSpeedChanged, which subclasses override. Speed is kept apart from
 * LiveSpeed, and none of these commands write to it.
 */
using System.Threading.Tasks;
using TORMETO.Model.Shared;
using System.Windows.Input;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Sections.Fan
{
    public abstract class BaseFanSectionViewModel<TModel> : BaseSectionViewModel<TModel> where TModel : class, ISectionModel
    {
        private bool _changing;
        private double _liveSpeed;
        private double _speed;

        #region Properties

        /// <summary>
        /// This property has no backing field here, so HandleSpeedChanging raises its change notice
        /// by hand after LiveSpeed changes.
        /// </summary>
        public abstract bool LiveSpeedGreaterThanZero { get; }

        public virtual bool Changing
        {
            get { return _changing; }
            set
            {
                SetProperty(ref _changing, value);
            }
        }

        public double LiveSpeed
        {
            get { return _liveSpeed; }
            set
            {
                SetProperty(ref _liveSpeed, value);
            }
        }

        public double Speed
        {
            get { return _speed; }
            set
            {
                SetProperty(ref _speed, value);
            }
        }

        #endregion

        #region Commands

        public virtual ICommand ChangingCommand
        {
            get
            {
                // Each read of a command property builds a new Command instance around the same
                // handler.
                return new Command(() => HandleChanging(true));
            }
        }

        public virtual ICommand ChangingFanSpeedCommand
        {
            get
            {
                return new Command<double>(speed =>
                {
                    LiveSpeed = speed;
                    HandleSpeedChanging(speed);
                });
            }
        }

        public virtual ICommand ChangeFanSpeedCommand
        {
            get
            {
                return new Command<double>(async speed =>
                {
                    // Changing is cleared before the await, so the drag state ends even while
                    // HandleSpeedChanged is still running.
                    HandleChanging(false);
                    await HandleSpeedChanged(speed);

                });
            }
        }

        #endregion

        protected virtual void HandleChanging(bool changing)
        {
            Changing = changing;
        }

        protected virtual void HandleSpeedChanging(double speed)
        {
            LiveSpeed = speed;
            NotifyPropertyChanged("LiveSpeedGreaterThanZero");
        }

        /// <summary>
        /// By default this does nothing and returns a task that has already completed, so
        /// committing a speed has no effect unless a subclass overrides it.
        /// </summary>
        protected virtual Task HandleSpeedChanged(double speed)
        {
            return Task.CompletedTask;
        }
    }
}
