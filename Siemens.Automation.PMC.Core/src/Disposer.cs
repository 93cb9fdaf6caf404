/*
 * Provides disposal helpers. Disposer runs an action on Dispose while attached. Disposer<T>
 * disposes a held value and runs an optional action, and either part can be detached.
 * TimeoutDisposer<T> adds cancel and timeout flags that ThrowIf turns into exceptions. The static
 * helpers dispose anything that implements IDisposable and skip everything else, including null.
 */
using Siemens.Automation.PMC.Core.Logging;
using System;
using System.Collections;



namespace Siemens.Automation.PMC.Core
{
    public class Disposer: IDisposable
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(Disposer));

        private readonly Action _onDisposeAction;

        private bool _isAttached;



        public Disposer(Action onDisposeAction)
        {
            _onDisposeAction = onDisposeAction;
            _isAttached = true;
        }



        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// While attached, the action runs on each Dispose call; Detach turns that off.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(disposing && _isAttached)
            {
                _onDisposeAction?.Invoke();
            }
        }

        public static Disposer<T> Create<T>(T value)
        {
            return new Disposer<T>(value);
        }
        public static void Dispose<T>(T disposable)
        {
            Dispose(disposable as IDisposable);
        }

        public static void Dispose(IDisposable disposable)
        {
            disposable?.Dispose();
        }

        public static void DisposeAll(IEnumerable disposables)
        {
            if(disposables != null)
            {
                // Each item is disposed inside its own try, so a failure is logged and the
                // remaining items are still disposed. A null collection does nothing.
                foreach(var item in disposables)
                {
                    try
                    {
                        Dispose(item);
                    }
                    catch(Exception ex)
                    {
                        _logger.Error($"Ignoring exception while disposing '{item}': {ex}");
                    }
                }
            }
        }

        public static void DisposeAll(params IDisposable[] disposables)
        {
            // The cast selects the IEnumerable overload. Without it the call would bind back to
            // this params overload and recurse.
            DisposeAll((IEnumerable)disposables);
        }

        public void Detach()
        {
            _isAttached = false;
        }
    }



    public class TimeoutDisposer<T> : Disposer<T>
    {
        public bool IsCanceled { get; internal set; }

        public bool IsTimeout { get; internal set; }

        public TimeoutDisposer(T valueToDispose, Action disposeAction = null) :
            base(valueToDispose, disposeAction)
        {

        }

        /// <summary>
        /// Cancellation is checked first, so when both flags are set OperationCanceledException
        /// wins. With neither flag set the method returns normally.
        /// </summary>
        public void ThrowIf()
        {
            if(IsCanceled)
            {
                throw new OperationCanceledException();
            }

            if(IsTimeout)
            {
                throw new TimeoutException();
            }

            return;
        }
    }



    public class Disposer<T>: IDisposable
    {
        public bool IsDisposed { get; private set; }

        public T Value { get;  }


        private readonly Action _disposeAction;

        private bool            _isActionAttached;

        private bool            _isValueAttached;



        public Disposer(T valueToDispose, Action disposeAction = null)
        {
            Value                           = valueToDispose;
            _isValueAttached          = true;
            _disposeAction                 = disposeAction;
            // The action counts as attached only when one is given.
            _isActionAttached         = disposeAction != null;
        }



        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The value is disposed before the action runs. IsDisposed becomes true only if at least
        /// one of the two is still attached.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_isValueAttached)
                {
                    IsDisposed = true;
                    Disposer.Dispose(Value);
                }

                if (_isActionAttached)
                {
                    IsDisposed = true;
                    _disposeAction?.Invoke();
                }
            }
        }

        public Disposer<T> DetachAction()
        {
            _isActionAttached = false;
            return this;
        }

        /// <summary>
        /// Hands ownership of Value back to the caller: Dispose no longer disposes it, though an
        /// attached action still runs.
        /// </summary>
        public T DetachValue()
        {
            _isValueAttached = false;
            return Value;
        }
    }

}
