/*
 * Wraps an optional action so that it runs when the object is disposed.
 */
using System;

namespace TORMETO.Model.Shared.Logging.LogProviders
{
    internal class DisposableAction : IDisposable
    {
        private readonly Action _onDispose;

        public DisposableAction(Action onDispose = null)
        {
            _onDispose = onDispose;
        }

        /// <summary>
        /// Does nothing when no action was given; each call runs the action again.
        /// </summary>
        public void Dispose()
        {
            if (_onDispose != null)
            {
                _onDispose();
            }
        }
    }
}
