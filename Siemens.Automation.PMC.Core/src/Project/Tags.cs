/*
 * Keeps a set of trimmed, non-empty tag strings for a parameter-set container and answers
 * tag-expression lookups through ITagEvaluator. Add, Remove and Reset snapshot the set with Clone
 * before changing it and hand the snapshot to TriggerTagsChanged, which returns early without a
 * container or while a BeginUpdate scope is open. Each scope keeps its own snapshot, so
 * GetChangedTags can report what differs since the scope began.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;

namespace Siemens.Automation.PMC.Core.Project
{
    public class Tags : IEnumerable<string>, ITagEvaluator
    {
        [Flags]
        public enum TagsType
        {
            Invalid          = 0x0,
            /// <summary>
            /// The tag can be changed by external code.
            /// </summary>
            Tags             = 0x1,
            /// <summary>
            /// The tag can only be changed by the item itself.
            /// </summary>
            ReadOnlyTags     = 0x2,
        }

        private readonly TagsType _tagsType;
        private readonly IParameterSetContainer? _container;
        private readonly HashSet<string> _tags = new HashSet<string>();
        /// <summary>
        /// Nesting depth of open BeginUpdate scopes; TriggerTagsChanged does nothing while it is
        /// above zero.
        /// </summary>
        private int _beginUpdateCount;
        
        public int Count => _tags.Count;

        protected IParameterSetContainer Container => _container!;

        public Tags()
        {
        }

        public Tags(IParameterSetContainer container, TagsType tagsType)
        {
            _container = container;
            _tagsType = tagsType;
        }
        
        public IEnumerator<string> GetEnumerator() => _tags.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// A tag in an expression is true only when the set holds it exactly, since lookup goes
        /// through the HashSet's default ordinal string comparison.
        /// </summary>
        bool ITagEvaluator.GetValue(string tag) => ContainsAny(tag);

        public Tags Add(params string[] tags)
        {
            bool changed = false;
            
            var self = Clone();
            // Entries are trimmed and blank ones dropped, so " a " and "a" count as the same tag
            // and "  " adds nothing.
            foreach (var tag in tags.Select(x => x.Trim()).Where(x => x.IsNotNullOrEmpty()))
            {
                if (!_tags.Contains(tag))
                {
                    _tags.Add(tag);
                    changed = true;
                }
            }

            if (changed)
            {
                TriggerTagsChanged(self);
            }

            return this;
        }

        public bool Contains(string tag) => _tags.Contains(tag);

        public void Remove(params string[] tags)
        {
            var changed = false;
            var self = Clone();
            foreach (var tag in tags)
            {
                // The |= keeps changed true once any removal succeeds; names are matched as given,
                // without the trimming Add applies.
                changed |= _tags.Remove(tag);
            }
            // Subclasses can drop further entries here; a true result also counts as a change.
            changed |= RemoveInDerived(tags);
            if (changed) TriggerTagsChanged(self);
        }

        public void Update(bool isAdd, params string[] tags)
        {
            if (isAdd)
            {
                Add(tags);
            }
            else
            {
                Remove(tags);
            }
        }

        internal BeginUpdateDisposer BeginUpdate() => new BeginUpdateDisposer(this);

        internal Tags Clone()
        {
            // The copy shares container and type but fills its own HashSet, so later edits to this
            // set leave the snapshot untouched.
            var tags = new Tags(_container!, _tagsType);
            foreach (var tag in _tags)
            {
                tags._tags.Add(tag);
            }

            return tags;
        }

        public bool ContainsAny(params string[] tags) => tags.Any(x => _tags.Contains(x));

        internal void Reset(Tags tags)
        {
            var oldTags = Clone();
            _tags.Clear();
            Add(tags._tags.ToArray());
         
            TriggerTagsChanged(oldTags);
        }

        protected virtual bool RemoveInDerived(string[] tags) => false;

        private IEnumerable<string> GetChangedTags(Tags oldTags)
        {
            // Empty without a container or when both sets are equal; otherwise added tags first,
            // then removed ones, e.g. old {a,b} and current {b,c} give c, a.
            return _container is null || _tags.SetEquals(oldTags) 
                ? Array.Empty<string>() 
                : _tags.Except(oldTags).Concat(oldTags.Except(_tags));
        }

        private void TriggerTagsChanged(Tags oldTags)
        {
            if (_container is null || _beginUpdateCount != 0) 
                return;
            var changed = _tags.SetEquals(oldTags);
        }

        internal class BeginUpdateDisposer : IDisposable
        {
            private readonly Tags _tags;
            private readonly Tags _tagsMemento;

            internal BeginUpdateDisposer(Tags tags)
            {
                _tags = tags;
                // The snapshot is taken before the count rises, so it holds the state at the
                // moment the scope opened.
                _tagsMemento = _tags.Clone();
                _tags._beginUpdateCount++;
            }

            public void Dispose()
            {
                _tags._beginUpdateCount--;
                // The count is lowered first so that the outermost Dispose reaches
                // TriggerTagsChanged with a zero count.
                _tags.TriggerTagsChanged(_tagsMemento);
            }

            internal IEnumerable<string> GetChangedTags() => _tags.GetChangedTags(_tagsMemento);
        }
    }
}
