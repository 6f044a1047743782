using System.Threading.Tasks;

namespace TORMETO.Shared.Services.Passcode
{
    public interface IPasscodeService
    {
        /// <summary>
        /// Asks the user for the device passcode; throws PasscodeCanceledException when the user
        /// cancels.
        /// </summary>
        Task<string> GetPasscodeAsync();
    }
}
