/*
 * Stores the widget views of a parameter set container and the widgets inside them. One flat list
 * holds both views and widgets, and names are made unique across that whole list. Each view also
 * keeps its own ordered list of widgets. Adds and removes update both the flat list and the view's
 * list. Widget definitions are resolved from trees, either the container's own trees or those of
 * another type's parameter set. Each edit marks the container's widgets as modified. Access to the
 * flat list goes through one lock. Public methods take that lock and may call helpers that take it
 * again, which the re-entrant C# lock allows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class WidgetInstances : IWidgetInstances, IParameterSetItemInstancesEdit
    {
        private readonly IParameterSetContainer _container;
        /// <summary>
        /// Combines the container's widget tree and custom widget tree; AddTree can add more later.
        /// </summary>
        private readonly ParameterSetItemTrees _widgetTrees;
        /// <summary>
        /// Lists the default views and their widgets, which ResetToDefaultsAsync rebuilds.
        /// </summary>
        private readonly ParameterSetItemTree _defaultWidgetViewTree;

        /// <summary>
        /// Not readonly because RearrangeWidgetViews replaces the whole list; read or write it only
        /// while holding _instancesLock.
        /// </summary>
        private List<IParameterSetItem> _instances = new List<IParameterSetItem>();
        private readonly object _instancesLock = new object();

        public WidgetInstances(IParameterSetContainer container, ParameterSetItemTree widgetTree, ParameterSetItemTree customWidgetTree, ParameterSetItemTree defaultWidgetViewTree)
        {
            _container = container;
            _widgetTrees = new ParameterSetItemTrees(widgetTree, customWidgetTree);
            _defaultWidgetViewTree = defaultWidgetViewTree;
        }

        #region IParameterSetItemInstances

        IParameterSetContainer IParameterSetItemInstances.Container => _container;

        IEnumerable<T> IParameterSetItemInstances.GetAllItems<T>()
        {
            lock (_instancesLock)
            {
                // ToArray copies under the lock, so the caller can enumerate after the lock is
                // released while other threads edit the list.
                return _instances.OfType<T>().ToArray();
            }
        }

        IEnumerable<T> IParameterSetItemInstances.GetRootItems<T>()
        {
            lock (_instancesLock)
            {
                // Only widget views count as roots; widgets are reached through their views.
                return _instances.OfType<IWidgetView>().OfType<T>().ToArray();
            }
        }

        T IParameterSetItemInstances.Get<T>(string name)
        {
            // Get, GetByCompareId and GetByMnemonic all match the item's Name, comparing case by
            // case; only GetByUniformNameAsync ignores case.
            return GetItem<T>(name, false);
        }

        T IParameterSetItemInstances.GetByCompareId<T>(string compareId)
        {
            return GetItem<T>(compareId, false);
        }

        Task<T> IParameterSetItemInstances.GetByUniformNameAsync<T>(string name)
        {
            // The lookup is synchronous; the result is returned as an already completed task.
            return Task.FromResult(GetItem<T>(name, true));
        }

        T IParameterSetItemInstances.GetByMnemonic<T>(string mnemonic)
        {
            return GetItem<T>(mnemonic, false);
        }

        T IParameterSetItemInstances.GetBySourceId<T>(int sourceId)
        {
            throw new NotSupportedException();
        }
        #endregion // IParameterSetItemInstances

        #region IParameterSetItemInstancesEdit

        void IParameterSetItemInstancesEdit.AddTree(ParameterSetItemTree tree)
        {
            _widgetTrees.Add(tree);
        }

        #endregion // IParameterSetItemInstancesEdit

        #region IWidgetInstances

        IParameterSetItemTrees IWidgetInstances.Trees => _widgetTrees;

        IWidgetView IWidgetInstances.AddWidgetView(string name)
        {
            // Returns null when the created instance is not an IWidgetView.
            if (!(ParameterSetItemInstance.Create(new WidgetView { Name = name }, this) is IWidgetView widgetView)) { return null; }
            widgetView.Text = "";

            lock (_instancesLock)
            {
                // The unique name is chosen and the view added under one lock, so two concurrent
                // adds cannot get the same name.
                var nameFactory = NameFactory.Create(_instances, true);
                widgetView.Name = nameFactory.MakeUnique(name);
                _instances.Add(widgetView);
                SetModified();
            }

            return widgetView;
        }

        bool IWidgetInstances.RearrangeWidgetViews<T>(IEnumerable<T> rearrangeList, Func<IWidgetView, T, bool> equalsPredicate)
        {
            var result = false;
            lock (_instancesLock)
            {
                var views = _instances.OfType<IWidgetView>().ToList();
                result = rearrangeList.Rearrange(ref views, equalsPredicate);
                // The list is rebuilt with all views first, in their new order, followed by the
                // widgets, so rearranging also moves every widget after every view.
                _instances = views.Cast<IParameterSetItem>().Concat(_instances.OfType<IWidget>()).ToList();
            }
            // Called even when Rearrange returns false.
            SetModified();

            return result;
        }

        bool IWidgetInstances.RemoveWidgetView(string name)
        {
            var widgetView = GetItem<IWidgetView>(name, true);
            if (widgetView == null) { return false; }

            bool result;
            lock (_instancesLock)
            {
                // The result reflects only removal of the view; its widgets are then removed from
                // the flat list as well.
                result = _instances.Remove(widgetView);
                foreach (var item in widgetView.Widgets)
                {
                    _instances.Remove(item);
                }
            }
            SetModified();

            return result;
        }

        async Task<IWidget> IWidgetInstances.AddWidgetAsync(string widgetViewName, TypeId typeId, string typeName, string name)
        {
            // Position -1 appends the widget at the end of the view.
            return await ((IWidgetInstances)this).InsertWidgetAsync(widgetViewName, -1, typeId, typeName, name ?? typeName).ConfigureAwait(false);
        }

        async Task<IWidget> IWidgetInstances.InsertWidgetAsync(string widgetViewName, int position, TypeId typeId, string typeName, string name)
        {
            var trees = await GetWidgetTreesAsync(typeId).ConfigureAwait(false);
            // InsertWidget registers the widget and places it in the view before InitAsync runs,
            // so the failure path below has to undo both.
            var widget = InsertWidget(widgetViewName, position, typeId, trees, typeName, name ?? typeName);
            if (widget == null) { return null; }
            try
            {
                await widget.InitAsync().ConfigureAwait(false);
            }
            catch
            {
                lock (_instancesLock)
                {
                    // If initialisation fails, the widget is removed from the flat list and from
                    // the view before the exception is rethrown.
                    RemoveWidget(widgetViewName, widget);
                }
                throw;
            }

            return widget;
        }

        bool IWidgetInstances.RearrangeWidgets<T>(string widgetViewName, IEnumerable<T> rearrangeList, Func<IWidget, T, bool> equalsPredicate)
        {
            var widgetView = GetItem<IWidgetView>(widgetViewName, true);
            if (widgetView == null) { return false; }

            var result = widgetView.Rearrange(rearrangeList, equalsPredicate);
            // Called even when Rearrange returns false.
            SetModified();

            return result;
        }

        bool IWidgetInstances.RemoveWidget(string widgetViewName, string name)
        {
            bool result;
            lock (_instancesLock)
            {
                // A name that matches nothing, or that matches a view, gives null here, and
                // RemoveWidget then returns false.
                var widget = GetItem<IWidget>(name, true);
                result = RemoveWidget(widgetViewName, widget);
            }
            // Unlike the other edits, this one marks the container modified only when something
            // was removed.
            if (result)
            {
                SetModified();
            }

            return result;
        }

        void IWidgetInstances.Clear()
        {
            lock (_instancesLock)
            {
                // Removes the views and all their widgets at once, since both live in this list.
                _instances.Clear();
                SetModified();
            }
        }

        async Task IWidgetInstances.ResetToDefaultsAsync()
        {
            var instances = this as IWidgetInstances;
            var typeId = _container.TypeId;
            // The container's own type id makes GetWidgetTreesAsync return _widgetTrees.
            var trees = await GetWidgetTreesAsync(typeId).ConfigureAwait(false);

            // The lock is held for the whole rebuild; the AddWidgetView and InsertWidget calls
            // re-enter it on the same thread.
            lock (_instancesLock)
            {
                _instances.Clear();
                foreach (var widgetViewItem in _defaultWidgetViewTree.GetAllItems<DefaultWidgetView>())
                {
                    var widgetView = instances.AddWidgetView(widgetViewItem.Name);

                    foreach (var widgetItem in widgetViewItem.Widgets)
                    {
                        // The view's unique name is used, since AddWidgetView may rename it; the
                        // default entry's NameRef serves as both tree name and widget name.
                        var widget = InsertWidget(widgetView.Name, -1, typeId, trees, widgetItem.NameRef, widgetItem.NameRef);
                        // Properties come from the default entry, and the lock is held while this
                        // blocks on Wait.
                        widget?.SetPropertiesAsync(widgetItem.Properties).Wait();
                    }
                }
                SetModified();
            }
        }

        void IWidgetInstances.SetModified()
        {
            SetModified();
        }

        #endregion // IWidgetInstances

        #region private
        private T GetItem<T>(string name, bool isIgnoreCase = false) where T : class
        {
            lock (_instancesLock)
            {
                var comp = isIgnoreCase ? CompareOptions.IgnoreCase : CompareOptions.None;
                // Takes the first item in list order whose name matches and then casts it, so if
                // that item has a different type, the result is null even when a later item of
                // type T has the same name.
                var result = _instances.FirstOrDefault(x => string.Compare(x.Name, name, CultureInfo.InvariantCulture, comp) == 0) as T;
                return result;
            }
        }

        private async Task<ParameterSetItemTrees> GetWidgetTreesAsync(TypeId typeId)
        {
            var trees = _widgetTrees;
            // For example, when the type is Empty or the container's own, the container's trees
            // are used, custom and added trees included; any other type uses only its parameter
            // set's WidgetTree.
            if (typeId != TypeId.Empty && typeId != _container.TypeId)
            {
                var parameterSet = await typeId.GetParameterSetAsync().ConfigureAwait(false);
                trees = new ParameterSetItemTrees(parameterSet.WidgetTree);
            }

            return trees;
        }

        private IWidget InsertWidget(string widgetViewName, int position, TypeId typeId, ParameterSetItemTrees widgetTrees, string typeName, string name)
        {
            var widgetView = GetItem<IWidgetView>(widgetViewName, true);
            if (widgetView == null) { return null; }

            // First throws InvalidOperationException when no tree item has this uniform name.
            var item = widgetTrees.GetByUniformName(typeName).First();

            if (!(ParameterSetItemInstance.Create(item, this) is IWidget widget)) { return null; }

            // An unknown type id falls back to the container's type id.
            widget.TypeId = typeId.IsUnknown ? _container.TypeId : typeId;

            lock (_instancesLock)
            {
                // Naming, adding to the flat list and inserting into the view happen under one
                // lock, so other threads never see the widget in only one of the two lists.
                var nameFactory = NameFactory.Create(_instances, true);
                widget.Name = nameFactory.MakeUnique(name);
                _instances.Add(widget);
                widgetView.InsertWidget(position, widget);
                SetModified();
            }

            return widget;
        }

        /// <summary>
        /// Callers hold _instancesLock while calling this, since it reads and edits _instances
        /// directly.
        /// </summary>
        private bool RemoveWidget(string widgetViewName, IWidget widget)
        {
            IWidgetView widgetView;
            // Without a view name, the owner is found as the first view whose widget list contains
            // this widget.
            if (widgetViewName.IsNullOrEmpty())
            {
                widgetView = _instances.OfType<IWidgetView>().FirstOrDefault(x => x.Widgets.Any(w => w == widget));
            }
            else
            {
                widgetView = GetItem<IWidgetView>(widgetViewName, true);
            }
            if (widgetView == null) { return false; }

            // The result reflects removal from the flat list; removal from the view happens either
            // way.
            var result = _instances.Remove(widget);
            widgetView.RemoveWidget(widget);

            return result;
        }

        private void SetModified()
        {
            // Sets the container's modified flag for widgets; none of these code paths clear it.
            _container.Flags.IsModifiedWidgets = true;
        }
        #endregion // private
    }
}
