/*
 * A Frame that keeps rotating itself in small relative steps on a thread-pool task while
 * IsAnimating is true. Animate starts a loop that calls RelRotateTo with RotationIncrement
 * degrees, negated when IsIncrementingClockwise is false, over IncrementAnimationLength
 * milliseconds. The loop re-reads IsAnimating before each step, so setting it to false ends the
 * loop once the current step finishes. _animationTask holds the latest loop, and the IsAnimating
 * setter starts a new loop only when that task has completed.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TORMETO.View.Controls
{
    public class AnimatedRotatableFrame : Frame
    {
        #region BindableProperties
        /// <summary>
        /// Degrees added per step. The default of 1.0 with the default length of 20 turns the frame
        /// one degree every 20 milliseconds.
        /// </summary>
        public static BindableProperty RotationIncrementProperty = BindableProperty.Create(nameof(RotationIncrement),
                                                                               typeof(double),
                                                                               typeof(AnimatedRotatableFrame),
                                                                               1.0d, 
                                                                               BindingMode.OneWay);

        /// <summary>
        /// Direction of each step. True keeps the increment positive; false negates it, so an
        /// increment of 1.0 becomes -1.0.
        /// </summary>
        public static BindableProperty IsIncrementingClockwiseProperty = BindableProperty.Create(nameof(IsIncrementingClockwise),
                                                                               typeof(bool),
                                                                               typeof(AnimatedRotatableFrame),
                                                                               true, 
                                                                               BindingMode.OneWay);

        /// <summary>
        /// Duration of each RelRotateTo step in milliseconds. It is cast to uint, so a negative
        /// value wraps around in the unchecked cast.
        /// </summary>
        public static BindableProperty IncrementAnimationLengthProperty = BindableProperty.Create(nameof(IncrementAnimationLength),
                                                                               typeof(int),
                                                                               typeof(AnimatedRotatableFrame),
                                                                               20,
                                                                               BindingMode.OneWay);

        /// <summary>
        /// This is the only property with a change callback. Bindings write through SetValue
        /// directly and so bypass the CLR setter, which holds the restart logic.
        /// </summary>
        public static BindableProperty IsAnimatingProperty = BindableProperty.Create(nameof(IsAnimating),
                                                                               typeof(bool),
                                                                               typeof(AnimatedRotatableFrame),
                                                                               false,
                                                                               BindingMode.TwoWay,
                                                                               propertyChanged: IsAnimatingPropertyChanged);
        #endregion

        #region Constants
        private const int MAX_ROTATION = 360;

        private const int MIN_ROTATION = 0;
        #endregion        

        #region Fields
        /// <summary>
        /// Loop started by the most recent Animate call. Its IsCompleted state decides whether the
        /// IsAnimating setter must start another loop.
        /// </summary>
        private Task _animationTask;
        #endregion

        #region Constructor
        /// <summary>
        /// IsAnimating defaults to false, so this first loop normally ends at once. That leaves a
        /// completed task for the setter's IsCompleted check; without it, _animationTask would be
        /// null when IsAnimating is first set.
        /// </summary>
        public AnimatedRotatableFrame()
        {
            // first animation cycle
            this._animationTask = this.Animate();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Handles the changed event of the IsAnimating bindable property
        /// </summary>
        /// <param name="bindable">Bindable.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        private static void IsAnimatingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The value is written again through the IsAnimating property so the setter's restart
            // check runs. SetValue with an unchanged value does not raise this callback again,
            // which stops the recursion.
            var rotatableBorder = bindable as AnimatedRotatableFrame;
            if(rotatableBorder != null && newValue is bool)
            {
                // update local
                bool isAnimating = (bool)newValue;
                rotatableBorder.IsAnimating = isAnimating;
            }
        }

        /// <summary>
        /// Animate a cyclic element
        /// </summary>
        /// <returns>The animate.</returns>
        private Task Animate()
        {
            // create task with anonymous method
            return Task.Run(async () => {
                // animation cycle
                while(this.IsAnimating)
                {
                    // Each await lets one step finish before IsAnimating is read again. For
                    // example, an increment of 2.0 counterclockwise with a length of 50 turns the
                    // frame by -2 degrees over 50 ms on each pass. RelRotateTo adds to the current
                    // Rotation, so the angle keeps growing past 360.
                    await this.RelRotateTo(this.RotationIncrement * ((this.IsIncrementingClockwise) ? 1 : -1), (uint)this.IncrementAnimationLength);
                }
            });  
        }
        #endregion       

        #region Properties
        public double RotationIncrement
        {
            get
            {
                return (double)this.GetValue(RotationIncrementProperty);
            }
            set
            {
                this.SetValue(RotationIncrementProperty, value);
            }
        }

        public bool IsIncrementingClockwise
        {
            get
            {
                return (bool)this.GetValue(IsIncrementingClockwiseProperty);
            }
            set
            {
                this.SetValue(IsIncrementingClockwiseProperty, value);
            }
        }

        public int IncrementAnimationLength
        {
            get
            {
                return (int)this.GetValue(IncrementAnimationLengthProperty);
            }
            set
            {
                this.SetValue(IncrementAnimationLengthProperty, value);
            }
        }

        public bool IsAnimating
        {
            get
            {
                return (bool)this.GetValue(IsAnimatingProperty);
            }
            set
            {
                this.SetValue(IsAnimatingProperty, value);
                // A new loop starts only on true with no running loop. Setting false just lets the
                // running loop see the new value and exit.
                if(value && _animationTask.IsCompleted)
                {
                    // reinitialize task to start new animation cycle
                    _animationTask = Animate();
                }
            }
        }
        #endregion
    }
}
