/*
 * Demo device that requires a passcode. The connection goes ahead only when the passcode given
 * matches a fixed constant. Otherwise it throws a connection failure marked as an authentication
 * failure.
 */
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Exceptions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TORMETO.Model.Demo
{
  public class DemoDeviceWithPasscodeModel: DemoDeviceModel
  {
    private const string DUMMY_PASSCODE = "123456";

    /// <inheritdoc/>
    public override async Task<IDeviceConfigurationModel> ConnectAsync(Action<DisconnectionReasonEnum> transientDisconnectionCallback = default, string passcode = null, CancellationToken cancellationToken = default)
    {
      // string.Equals compares ordinally and returns false for a null passcode, so omitting the
      // passcode always fails authentication.
      if (!string.Equals(DUMMY_PASSCODE, passcode)) throw new ConnectionFailedException() { AuthenticationFailed = true };
      return await base.ConnectAsync(transientDisconnectionCallback, passcode, cancellationToken);
    }
  }
}
