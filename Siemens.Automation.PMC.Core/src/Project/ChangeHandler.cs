/*
 * Collects value changes made during a transaction and, when the last open level of the
 * transaction ends, evaluates parameter dependencies for each changed item's container. Begin
 * opens or joins one shared ChangeTransaction and counts nesting. Add queues changes and requires
 * an open transaction. Disposing the transaction calls EndAsync, which drains the queue only when
 * the nesting count is one, repeats until evaluation leaves no new changes, and then decrements
 * the count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class ChangeHandler : IChangeHandler
    {
        /// <summary>
        /// May be null; queued changes are then still drained, but no dependencies are evaluated.
        /// </summary>
        private readonly IParameterDependenciesFactory _factory;
        
        public ChangeHandler(IParameterDependenciesFactory factory = null)
        {
            _factory = factory;
        }

        private ChangeTransaction _currentTransaction;
        /// <summary>
        /// Nesting depth of Begin calls; the shared transaction is dropped when it returns to zero.
        /// </summary>
        private int _currentTransactionCounter = 0;
        
        private readonly object _lock = new object();
        /// <summary>
        /// Keeps dependency evaluations from overlapping when drain passes run at the same time.
        /// </summary>
        private readonly SemaphoreSlim _evaluateLock = new SemaphoreSlim(1);

        IAsyncDisposable IChangeHandler.Begin()
        {
            lock (_lock)
            {
                // While a transaction is open, nested Begin calls return the same object, so each
                // disposal of it ends one nesting level.
                if (_currentTransaction == null)
                    _currentTransaction = new ChangeTransaction(this);
                _currentTransactionCounter++;
                return _currentTransaction;
            }
        }
        
        /// <summary>
        /// Pending changes as (item value, old value, new value); only the item value is read when
        /// evaluating.
        /// </summary>
        private readonly List<Tuple<IParameterSetItemValue, object, object>> _changes = new List<Tuple<IParameterSetItemValue, object, object>>();

        void IChangeHandler.Add(IParameterSetItemValue itemValue, object oldValue, object newValue)
        {
            lock (_lock)
            {
                if (_currentTransaction == null)
                    throw new InvalidOperationException($"{nameof(IChangeHandler)}.Begin() has to be called up-front");

                var t = Tuple.Create(itemValue, oldValue, newValue);
                _changes.Add(t);
            }
        }
        
        internal async Task EndAsync()
        {
            Tuple<IParameterSetItemValue, object, object>[] changes = null;
            var hasChange = true;

            try
            {
                // Evaluating dependencies may record further changes through Add, so the queue is
                // drained again until a pass finds it empty.
                while (hasChange)
                {
                    lock (_lock)
                    {
                        // Only the last open level drains. For example, after two Begin calls the
                        // first disposal sees 2, skips evaluation and decrements to 1; the second
                        // disposal sees 1 and evaluates.
                        if (_currentTransactionCounter == 1)
                        {
                            changes = _changes.ToArray();
                            _changes.Clear();
                        }
                        else
                        {
                            changes = null;
                        }
                    }

                    hasChange = changes?.Length > 0;
                    if (!hasChange) continue;
                    
                    await _evaluateLock.WaitAsync().ConfigureAwait(false);
                    try
                    {
                        foreach (var c in changes.Where(x => x != null))
                        {
                            var itemValue = c.Item1;
                            var container = itemValue.Context?.ProjectItem as IParameterSetContainer;
                            if (container != null && _factory != null)
                            {
                                var dependencies = await _factory.GetAsync(container.TypeId).ConfigureAwait(false);
                                if (dependencies != null)
                                    await dependencies.EvaluateSetValueAsync(container, itemValue.Context.Name).ConfigureAwait(false);
                            }
                        }
                    }
                    finally
                    {
                        _evaluateLock.Release();
                    }
                }
            }
            finally
            {
                lock (_lock)
                {
                    _currentTransactionCounter--;
                        
                    if (_currentTransactionCounter == 0)
                        _currentTransaction = null;
                }
            }
        }
    }
}
