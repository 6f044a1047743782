/*
 * Holds the state of a light section's intensity control while it is being dragged. A start
 * command raises Changing, and each live value lands in LiveIntensity. The end command clears
 * Changing and then hands the final value to HandleIntensityChanged. The commands only route their
 * arguments into the virtual Handle methods, so subclasses change behaviour by overriding those
 * methods. Nothing here writes Intensity; it is a separate settled value.
 */
using System.Threading.Tasks;
using TORMETO.Model;
using TORMETO.Model.Shared;
using System.Windows.Input;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Sections.Lights
{
    public abstract class BaseLightSectionViewModel<TModel> : BaseSectionViewModel<TModel> where TModel: class, ISectionModel
    {

        /// <summary>
        /// Backing fields for the properties below, which write them only through the base class
        /// SetProperty.
        /// </summary>
        private bool _changing;
        private double _liveIntensity;
        private double _intensity;

        public virtual bool Changing
        {
            get { return _changing; }
            set { SetProperty(ref _changing, value); }
        }

        public virtual double LiveIntensity
        {
            get { return _liveIntensity; }
            set{ SetProperty(ref _liveIntensity, value); }
        }

        public virtual double Intensity
        {
            get { return _intensity; }
            set { SetProperty(ref _intensity, value); }
        }

        /// <summary>
        /// Each read of a command property builds a new Command, so a binding that reads it twice
        /// gets two distinct instances; none of them keeps state of its own.
        /// </summary>
        public virtual ICommand ChangingCommand => new Command(() =>
                                                                  {
                                                                      HandleChanging(true);
                                                                  });

        public virtual ICommand IntensityChangingCommand => new Command<double>((intensity) =>
                                                                          {
                                                                              HandleIntensityChanging(intensity);
                                                                          });
        /// <summary>
        /// Changing is cleared synchronously before the handler is awaited, so views bound to
        /// Changing leave the live display while the handler is still running.
        /// </summary>
        public virtual ICommand IntensityChangedCommand => new Command<double>(async (intensity) =>
                                                                               {
                                                                                   HandleChanging(false);
                                                                                    await HandleIntensityChanged(intensity);
                                                                               });

        protected virtual void HandleChanging(bool changing)
        {
            Changing = changing;
        }
        
        protected virtual void HandleIntensityChanging(double liveIntensity)
        {
            LiveIntensity = liveIntensity;
        }

        /// <summary>
        /// Virtual so a subclass can act on the final intensity; this version ignores its argument.
        /// </summary>
        protected virtual Task HandleIntensityChanged(double intensity)
        {
            return new Task(() => { });
        }
    }
}
