using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TORMETO.ViewModel
{
    /// <summary>
    /// ViewModel for the Passcode Entry view that allows the user to enter a passcode.
    /// </summary>
    public class PasscodeEntryViewmodel : BaseViewModel
    {
        /// <summary>
        /// Governs both the number of entry indicators and the point at which the completion source
        /// is set.
        /// </summary>
        private const int PASSCODE_LENGTH = 6;
        private string _passcode = string.Empty;
        /// <summary>
        /// A task completion source that will be completed when the passcode is entered and ready for use.
        /// The result of the task will be the six digit passcode as a string.
        /// </summary>
        private readonly TaskCompletionSource<string> _inputCompletionSource;

        /// <summary>
        /// Observable collection that represents the state of the passcode entry fields. 
        /// </summary>
        public ObservableCollection<bool> PasscodeEntryState { get; private set; } = new ObservableCollection<bool>();

        /// <summary>
        /// Command that will be executed when the user presses a digit button with a string digit (e.g. "1", "2", or "3").
        /// </summary>
        public ICommand DigitCommand { get; }

        /// <summary>
        /// Command that will be executed when the user presses the clear button to clear the entered passcode.
        /// </summary>
        public ICommand ClearCommand { get; }

        /// <summary>
        /// Command that will be executed when the user presses the delete button to delete the last entered digit.
        /// </summary>
        public ICommand DeleteCommand { get; }

        /// <summary>
        /// Create a new ViewModel for the Passcode Entry view.
        /// </summary>
        /// <param name="inputCompletionSource">
        /// A task completion source that will be completed when the passcode is entered and ready for use.
        /// The result of the task will be the six digit passcode as a string.
        /// </param>
        public PasscodeEntryViewmodel(TaskCompletionSource<string> inputCompletionSource)
        {
            _inputCompletionSource = inputCompletionSource;

            // Digits beyond six are ignored, and the argument is appended as given, so one press
            // may add more than one character.
            DigitCommand = new Command<string>(arg =>
            {
                if (_passcode.Length < PASSCODE_LENGTH)
                {
                    _passcode += arg;
                    UpdatePasscodeEntryState();
                }

                // Checked on every press; TrySetResult completes the task only once, so later
                // presses and edits after completion do not change the result.
                if (_passcode.Length == PASSCODE_LENGTH)
                {
                    _inputCompletionSource.TrySetResult(_passcode);
                }
            });

            ClearCommand = new Command(() =>
            {
                // Clearing does not reset the completion source, so a passcode already delivered
                // stays delivered.
                _passcode = string.Empty;
                UpdatePasscodeEntryState();
            });

            DeleteCommand = new Command(() =>
            {
                // Deleting on an empty passcode does nothing, so the length never goes below zero.
                if (!string.IsNullOrEmpty(_passcode))
                {
                    _passcode = _passcode.Substring(0, _passcode.Length - 1);
                    UpdatePasscodeEntryState();
                }
            });

            // Filled once with six false entries, so UpdatePasscodeEntryState can index every
            // position from 0 to 5.
            for (int i = 0; i < PASSCODE_LENGTH; ++i)
            {
                PasscodeEntryState.Add(false);
            }
        }

        /// <summary>
        /// Update passcode entry state display based on the current passcode entered.
        /// </summary>
        private void UpdatePasscodeEntryState()
        {
            for (int i = 0; i < PASSCODE_LENGTH; ++i)
            {
                // Each dot is filled when its index is below the entered length; with 3 digits,
                // indices 0 to 2 are true and 3 to 5 false.
                PasscodeEntryState[i] = i < _passcode.Length;
            }

            // Raised in addition to the collection's own item change notifications so bindings on
            // the whole property refresh as well.
            NotifyPropertyChanged(nameof(PasscodeEntryState));
        }
    }
}
