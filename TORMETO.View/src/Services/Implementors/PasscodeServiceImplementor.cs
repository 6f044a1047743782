/*
 * Gets a passcode by opening a passcode-entry popup and awaiting a TaskCompletionSource that is
 * handed to that popup. The popup is closed both after a result arrives and after cancellation.
 * Cancellation is rethrown as PasscodeCanceledException.
 */
using System;
using System.Threading.Tasks;
using TORMETO.Shared.Exceptions;
using TORMETO.Shared.Services.Passcode;
using TORMETO.View.Navigation;
using TORMETO.View.Pages.General;

namespace TORMETO.View.Services.Implementors
{
    public class PasscodeServiceImplementor : IPasscodeService
    {

        public async Task<string> GetPasscodeAsync()
        {
            string passcode = string.Empty;
            PasscodeEntryPage passcodeEntryPage = null;

            try
            {
                // The popup receives this source, and the method stays suspended until the source
                // is completed or cancelled.
                var inputCompletionSource = new TaskCompletionSource<string>();
                passcodeEntryPage = await MasterDetailNavigationManager.
                    Instance.
                    NavigateToPasscodeEntryPopupPageAsync(inputCompletionSource);

                // If the source is cancelled, this await throws a TaskCanceledException, which is
                // handled below.
                passcode = await inputCompletionSource.Task;

                await MasterDetailNavigationManager.
                    Instance.
                    ClosePopupPageAsync(passcodeEntryPage, true);
            }
            catch (TaskCanceledException)
            {
                await MasterDetailNavigationManager.
                    Instance.
                    ClosePopupPageAsync(passcodeEntryPage, true);
                // Callers see cancellation as this domain exception instead of a task-cancellation
                // error.
                throw new PasscodeCanceledException();
            }

            return passcode;
        }
    }
}
