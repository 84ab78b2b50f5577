/*
 * Extends List<T> so its main mutators raise CollectionChanged after editing the list. Single-item
 * edits send Add, Remove or Replace, while bulk edits and swaps send Reset. IsNotifyDisabled mutes
 * both events, and clearing it sends one Reset so listeners resync after a batch.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Toolbox.Collections
{
    public class ObservableList<T> : List<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {

        bool isNotifyDisabled;
        public bool IsNotifyDisabled
        {
            get { return isNotifyDisabled; }
            // Acts only on a real change; going from true to false sends one Reset.
            set
            {
                if (value != isNotifyDisabled)
                {
                    isNotifyDisabled = value;
                    if (!value)
                    {
                        this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    }
                }
            }
        }

        public void InvokeCollectionChanged()
        {
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Hides List&lt;T&gt;.Add, as the other new members here do, so calls through a
        /// List&lt;T&gt; or IList&lt;T&gt; reference raise no event.
        /// </summary>
        public new void Add(T newItem)
        {
            base.Add(newItem);
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem));
        }

        /// <summary>
        /// Sends Reset, not a multi-item Add, even for empty input.
        /// </summary>
        public void AddRange(IEnumerable<T> newItem)
        {
            base.AddRange(newItem);
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Only the first match is replaced; if oldItem is absent, newItem is appended with an Add
        /// at Count - 1, e.g. index 3 on a three-item list.
        /// </summary>
        public void Replace(T newItem, T oldItem)
        {
            int index = IndexOf(oldItem);
            if (index < 0)
            {
                base.Add(newItem);
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem, Count - 1));
                return;
            }
            this[index] = newItem;
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, index));
        }

        public new void Clear()
        {
            // Count is taken before clearing, so clearing an empty list raises nothing.
            bool isEmpty = Count == 0;
            base.Clear();
            if (!isEmpty)
            {
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public new void Insert(int index, T newItem)
        {
            base.Insert(index, newItem);
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem, index));
        }

        public new void RemoveAt(int index)
        {
            // Read before removal since the slot is gone afterwards; the event carries the item
            // but no index.
            T oldItem = this[index];
            base.RemoveAt(index);
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, oldItem));
        }

        public new void Remove(T removedItem)
        {
            // Raises Remove only when a matching item was actually removed.
            if (base.Remove(removedItem)) this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItem));
        }

        /// <summary>
        /// E.g. a = 0, b = 2 on [x, y, z] gives [z, y, x]; a == b changes nothing yet still sends
        /// Reset.
        /// </summary>
        public void Swap(int a, int b){
            T temp = this[a];
            T otherTemp = this[b];
            this[b] = temp;
            this[a] = otherTemp;
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Listeners run synchronously after the edit; a NotSupportedException from one is
        /// swallowed, while other exceptions reach the caller with the list already changed.
        /// </summary>
        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (IsNotifyDisabled) return;
            if (CollectionChanged != null)
            {
                try { CollectionChanged(this, e); }
                catch(System.NotSupportedException){}
            }
        }

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (IsNotifyDisabled) return;
            if (PropertyChanged != null)
            {
                try{ PropertyChanged(this, e); }
                catch(System.NotSupportedException){}
            }
        }

        #region NotifyCollectionChanged Members
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        #endregion

        #region NotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
