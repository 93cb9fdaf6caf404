// Stand-in for the Android platform API: Android.Widget (widgets, adapters and the list views that
// draw their items through them) and Android.Webkit. Written from the app's callers.
//
// Lists lay out on the UI thread after their adapter is set or reports a change (as on the device):
// a ListView's children are the adapter's item views, an ExpandableListView's the group views each
// followed, when expanded, by its child views, a Spinner's the selected item's view.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;
using Stubs.Platform;
using Activity = Android.App.Activity;

namespace Android.Widget
{
    public class TextView : View
    {
        string _text = "";
        readonly List<ITextWatcher> _watchers = new();
        IInputFilter[] _filters = System.Array.Empty<IInputFilter>();

        public TextView(Context context) : base(context) { }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        /// <summary>Setting it is what typing does: filters apply, watchers and events run.</summary>
        public string Text { get => _text; set => SetText(value, BufferType.Normal); }
        public ICharSequence TextFormatted { get => new CharSequence(_text); set => Text = value?.ToString(); }
        public string Hint { get; set; }
        public InputTypes InputType { get; set; }

        public void SetText(string text, BufferType type)
        {
            text ??= "";
            foreach (var f in _filters.OfType<InputFilterLengthFilter>()) if (text.Length > f.Max) text = text[..f.Max];
            var old = _text;
            foreach (var w in _watchers.ToList()) w.BeforeTextChanged(new CharSequence(old), 0, old.Length, text.Length);
            _text = text;
            var now = new CharSequence(text);
            foreach (var w in _watchers.ToList()) w.OnTextChanged(now, 0, old.Length, text.Length);
            TextChanged?.Invoke(this, new TextChangedEventArgs(now, 0, old.Length, text.Length));
            foreach (var w in _watchers.ToList()) w.AfterTextChanged(now);
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(now));
        }

        /// <summary>The user types <paramref name="text"/> in place of the text, on the keyboard of the
        /// InputType: a number keyboard lets through digits, a leading sign if signed, one point if decimal.</summary>
        public void Type(string text)
        {
            if ((InputType & (InputTypes)0xf) != InputTypes.ClassNumber) { Text = text; return; }
            var kept = "";
            foreach (var c in text)
                if (char.IsAsciiDigit(c) || c is '-' or '+' && InputType.HasFlag(InputTypes.NumberFlagSigned) && kept == ""
                    || c == '.' && InputType.HasFlag(InputTypes.NumberFlagDecimal) && !kept.Contains('.'))
                    kept += c;
            Text = kept;
        }

        public void Append(string text) => Text = _text + text;
        public void AddTextChangedListener(ITextWatcher watcher) => _watchers.Add(watcher);
        public void SetFilters(IInputFilter[] filters) => _filters = filters;
        public void SetTextColor(Color color) { }

        public enum BufferType { Normal }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public void SetSelection(int index) { }
    }

    public class Button : TextView { public Button(Context context) : base(context) { } }

    public class CompoundButton : Button
    {
        bool _checked;
        public CompoundButton(Context context) : base(context) { }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get => _checked;
            set { if (_checked == value) return; _checked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); }
        }

        internal override bool HandleClick() { Checked = !Checked; base.HandleClick(); return true; }

        public sealed class CheckedChangeEventArgs(bool isChecked) : EventArgs { public bool IsChecked { get; } = isChecked; }
    }

    public class CheckBox : CompoundButton { public CheckBox(Context context) : base(context) { } }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public Drawable Drawable { get; private set; }
        public void SetImageResource(int resId) => Drawable = Drawable.For(resId);
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
        public void ClearColorFilter() { }
    }

    public class ImageButton : ImageView { public ImageButton(Context context) : base(context) { } }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public int Max { get; set; } = 100;
        public int Progress { get; set; }
        public void IncrementProgressBy(int diff) => Progress = System.Math.Min(Max, Progress + diff);
        public void SetProgress(int progress, bool animate) => Progress = progress;
    }

    public class FrameLayout : ViewGroup { public FrameLayout(Context context) : base(context) { } }
    public class RelativeLayout : ViewGroup { public RelativeLayout(Context context) : base(context) { } }
    public class DatePicker : FrameLayout { public DatePicker(Context context) : base(context) { } }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public new class LayoutParams(int width, int height, float weight) : ViewGroup.LayoutParams(width, height) { }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public bool FullScroll(FocusSearchDirection direction) => true;
    }

    public enum ToastLength { Short = 0, Long = 1 }

    /// <summary>A shown toast is on the screen until the host takes it (AndroidRuntime.TakeToasts).</summary>
    public class Toast : Java.Lang.Object
    {
        readonly string _text;
        Toast(string text) => _text = text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new(text);
        public void Show() => AndroidRuntime.AddToast(_text);
    }

    // ---- adapters ----
    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }
    public interface ISpinnerAdapter : IAdapter { }

    public interface IExpandableListAdapter
    {
        int GroupCount { get; }
        int GetChildrenCount(int groupPosition);
        long GetGroupId(int groupPosition);
        long GetChildId(int groupPosition, int childPosition);
        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
    }

    public interface IFilterable { Filter Filter { get; } }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal readonly List<AdapterView> Observers = new();
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual void NotifyDataSetChanged() { lock (Observers) foreach (var o in Observers) o.RequestLayoutPass(); }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        /// <summary>The item itself if it is a platform object, else the item wrapped in one (its
        /// public Instance property is the item).</summary>
        public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object ?? new ValueObject(this[position]);
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly Context _context;
        readonly string[] _items;
        ArrayAdapter(Context context, string[] items) { _context = context; _items = items; }

        public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId) => new(context, ResourceFiles.Array(textArrayResId));
        public void SetDropDownViewResource(int resource) { }
        public override int Count => _items.Length;
        public override Java.Lang.Object GetItem(int position) => _items[position];
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView as TextView ?? new TextView(_context);
            view.Text = _items[position];
            return view;
        }
    }

    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        internal readonly List<AdapterView> Observers = new();
        public abstract int GroupCount { get; }
        public abstract bool HasStableIds { get; }
        public abstract Java.Lang.Object GetGroup(int groupPosition);
        public abstract long GetGroupId(int groupPosition);
        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
        public abstract long GetChildId(int groupPosition, int childPosition);
        public abstract int GetChildrenCount(int groupPosition);
        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        public abstract bool IsChildSelectable(int groupPosition, int childPosition);
        public virtual void NotifyDataSetChanged() { lock (Observers) foreach (var o in Observers) o.RequestLayoutPass(); }
    }

    public abstract class Filter : Java.Lang.Object
    {
        protected abstract FilterResults PerformFiltering(ICharSequence constraint);
        protected abstract void PublishResults(ICharSequence constraint, FilterResults results);

        /// <summary>Filters on a worker thread and publishes on the UI thread.</summary>
        public void InvokeFilter(string constraint)
        {
            var text = constraint == null ? null : new CharSequence(constraint);
            Task.Run(() =>
            {
                try { var results = PerformFiltering(text); AndroidRuntime.Post(() => PublishResults(text, results)); }
                catch (System.Exception e) { AndroidRuntime.Report(e); }
            });
        }

        public class FilterResults : Java.Lang.Object
        {
            public int Count { get; set; }
            public Java.Lang.Object Values { get; set; }
        }
    }

    // ---- list views ----
    public abstract class AdapterView : ViewGroup
    {
        internal IAdapter RawAdapter;
        internal int Selected = -1;
        int _layoutPending;

        protected AdapterView(Context context) : base(context) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public virtual int Count => RawAdapter?.Count ?? 0;
        public int FirstVisiblePosition => 0;
        public int SelectedItemPosition => Selected;
        public Java.Lang.Object SelectedItem => Selected >= 0 && Selected < Count ? RawAdapter.GetItem(Selected) : null;
        public long SelectedItemId => Selected >= 0 && Selected < Count ? RawAdapter.GetItemId(Selected) : long.MinValue;

        /// <summary>Selects an item (a spinner reports it through ItemSelected on its next layout).</summary>
        public void SetSelection(int position) => SetSelection(position, false);
        public void SetSelection(int position, bool animate)
        {
            if (position < 0 || position >= Count) return;
            Selected = position;
            RequestLayoutPass();
        }

        /// <summary>The user taps item <paramref name="position"/> (a child of this view).</summary>
        public virtual bool PerformItemClick(int position)
        {
            if (position < 0 || position >= Count || ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, GetChildAt(position), position, RawAdapter.GetItemId(position)));
            return true;
        }

        internal void SetRawAdapter(IAdapter adapter)
        {
            if (RawAdapter is BaseAdapter old) lock (old.Observers) old.Observers.Remove(this);
            RawAdapter = adapter;
            if (adapter is BaseAdapter b) lock (b.Observers) b.Observers.Add(this);
            RequestLayoutPass();
        }

        internal void RaiseItemSelected(int position) => ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(0), position, RawAdapter.GetItemId(position)));

        internal void RequestLayoutPass()
        {
            if (System.Threading.Interlocked.Exchange(ref _layoutPending, 1) == 0)
                AndroidRuntime.Post(() => { _layoutPending = 0; Layout(); });
        }

        internal virtual void Layout()
        {
            var old = Children.ToList();
            RemoveAllViews();
            for (int i = 0; i < Count; i++) AddView(RawAdapter.GetView(i, i < old.Count ? old[i] : null, this));
        }

        public sealed class ItemClickEventArgs(AdapterView parent, View view, int position, long id) : EventArgs
        {
            public int Position { get; } = position;
        }

        public sealed class ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : EventArgs
        {
            public int Position { get; } = position;
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        public abstract T Adapter { get; set; }
    }

    public enum ChoiceMode { None = 0, MultipleModal = 3 }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        IMultiChoiceModeListener _listener;
        ActionMode _mode;

        protected AbsListView(Context context) : base(context) { }

        public event EventHandler<ScrollEventArgs> Scroll;
        public ChoiceMode ChoiceMode { get; set; }
        public SparseBooleanArray CheckedItemPositions { get; } = new();
        public int CheckedItemCount => CheckedItemPositions.Values.Count(v => v.Value);
        public void SetMultiChoiceModeListener(IMultiChoiceModeListener listener) => _listener = listener;

        /// <summary>Checks or unchecks an item; in MultipleModal mode the first check opens the
        /// contextual action bar and the last uncheck closes it.</summary>
        public void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.MultipleModal && value && _mode == null && _listener != null)
            {
                var mode = new ActionMode(Context as Activity, _listener);
                if (!_listener.OnCreateActionMode(mode, mode.Menu)) return;
                _listener.OnPrepareActionMode(mode, mode.Menu);
                AndroidRuntime.ActionMode?.Finish();
                AndroidRuntime.ActionMode = _mode = mode;
                mode.Finished = () => { _mode = null; CheckedItemPositions.Values.Clear(); };
            }
            CheckedItemPositions.Values[position] = value;
            if (_mode == null) return;
            _listener.OnItemCheckedStateChanged(_mode, position, RawAdapter?.GetItemId(position) ?? position, value);
            if (CheckedItemCount == 0) _mode?.Finish();
        }

        /// <summary>The user presses and holds item <paramref name="position"/>.</summary>
        public bool PerformItemLongClick(int position)
        {
            if (ChoiceMode != ChoiceMode.MultipleModal || position < 0 || position >= Count) return false;
            SetItemChecked(position, true);
            return true;
        }

        public override bool PerformItemClick(int position)
        {
            if (_mode == null) return base.PerformItemClick(position);
            SetItemChecked(position, !CheckedItemPositions.Get(position));
            return true;
        }

        public interface IMultiChoiceModeListener : ActionMode.ICallback
        {
            void OnItemCheckedStateChanged(ActionMode mode, int position, long id, bool @checked);
        }

        public sealed class ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) : EventArgs
        {
            public int FirstVisibleItem { get; } = firstVisibleItem;
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public override IListAdapter Adapter { get => (IListAdapter)RawAdapter; set => SetRawAdapter(value); }
        public int DividerHeight { get; set; }
    }

    public class ExpandableListView : ListView
    {
        IExpandableListAdapter _adapter;
        IOnGroupClickListener _groupListener;
        IOnChildClickListener _childListener;
        readonly HashSet<int> _expanded = new();
        readonly List<(int Group, int Child)> _flat = new();

        public ExpandableListView(Context context) : base(context) { }

        public IExpandableListAdapter ExpandableListAdapter => _adapter;
        public override int Count => _flat.Count;

        public void SetAdapter(IExpandableListAdapter adapter)
        {
            if (_adapter is BaseExpandableListAdapter old) lock (old.Observers) old.Observers.Remove(this);
            _adapter = adapter;
            if (adapter is BaseExpandableListAdapter b) lock (b.Observers) b.Observers.Add(this);
            RequestLayoutPass();
        }

        public void SetOnGroupClickListener(IOnGroupClickListener listener) => _groupListener = listener;
        public void SetOnChildClickListener(IOnChildClickListener listener) => _childListener = listener;
        public bool IsGroupExpanded(int groupPosition) => _expanded.Contains(groupPosition);
        public bool ExpandGroup(int groupPosition) => ExpandGroup(groupPosition, false);
        public bool ExpandGroup(int groupPosition, bool animate) { var added = _expanded.Add(groupPosition); RequestLayoutPass(); return added; }

        internal override void Layout()
        {
            var old = Children.Zip(_flat).ToDictionary(p => p.Second, p => p.First);
            RemoveAllViews();
            _flat.Clear();
            for (int g = 0; g < (_adapter?.GroupCount ?? 0); g++)
            {
                bool open = _expanded.Contains(g);
                Add((g, -1), _adapter.GetGroupView(g, open, old.GetValueOrDefault((g, -1)), this));
                if (!open) continue;
                int n = _adapter.GetChildrenCount(g);
                for (int c = 0; c < n; c++) Add((g, c), _adapter.GetChildView(g, c, c == n - 1, old.GetValueOrDefault((g, c)), this));
            }
            void Add((int, int) key, View view) { _flat.Add(key); AddView(view); }
        }

        /// <summary>Position counts the group and child rows as laid out.</summary>
        public override bool PerformItemClick(int position)
        {
            if (position < 0 || position >= _flat.Count) return false;
            var (g, c) = _flat[position];
            var view = GetChildAt(position);
            if (c >= 0) return _childListener?.OnChildClick(this, view, g, c, _adapter.GetChildId(g, c)) ?? false;
            if (_groupListener?.OnGroupClick(this, view, g, _adapter.GetGroupId(g)) == true) return true;
            if (!_expanded.Remove(g)) _expanded.Add(g);
            RequestLayoutPass();
            return true;
        }

        public interface IOnGroupClickListener { bool OnGroupClick(ExpandableListView parent, View clickedView, int groupPosition, long id); }
        public interface IOnChildClickListener { bool OnChildClick(ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id); }
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        int _reported = -1;
        protected AbsSpinner(Context context) : base(context) { }

        public override ISpinnerAdapter Adapter
        {
            get => (ISpinnerAdapter)RawAdapter;
            set { SetRawAdapter(value); Selected = Count > 0 ? 0 : -1; _reported = -1; }
        }

        internal override void Layout()
        {
            int n = Count;
            Selected = n == 0 ? -1 : System.Math.Clamp(Selected, 0, n - 1);
            var old = GetChildAt(0);
            RemoveAllViews();
            if (Selected < 0) return;
            AddView(RawAdapter.GetView(Selected, old, this));
            if (Selected != _reported && IsLaidOut) { _reported = Selected; RaiseItemSelected(Selected); }
        }

        /// <summary>The user picks entry <paramref name="position"/> from the drop-down.</summary>
        public override bool PerformItemClick(int position)
        {
            if (position < 0 || position >= Count) return false;
            SetSelection(position);
            return true;
        }
    }

    public class Spinner : AbsSpinner { public Spinner(Context context) : base(context) { } }
}

namespace Android.Webkit
{
    public class WebView : View
    {
        public WebView(Context context) : base(context) { }
        const string Assets = "file:///android_asset/";
        /// <summary>The page shown (file:///android_asset/... for the app's assets).</summary>
        public string Url { get; private set; }
        /// <summary>The text of the page's body; Android's error page where the asset is missing.</summary>
        public string Text { get; private set; }

        public void LoadUrl(string url)
        {
            Url = url;
            var path = System.IO.Path.Combine(AndroidRuntime.AssetsRoot, url.StartsWith(Assets) ? url[Assets.Length..] : "");
            Text = System.IO.File.Exists(path)
                ? Android.Text.Html.FromHtml(Regex.Match(System.IO.File.ReadAllText(path), "(?s)<body[^>]*>(.*)</body>").Groups[1].Value).ToString().Trim()
                : $"Webpage not available\nThe webpage at {url} could not be loaded because:\nnet::ERR_FILE_NOT_FOUND";
        }
    }
}
