using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Wrapped read-only collection.
    /// </summary>
    /// <typeparam name="WrapperT">A wrapper class type for the objects contained in the collection.</typeparam>
    /// <typeparam name="ContainedT">Class type contained in the collection.</typeparam>
    public class WrappedReadOnlyCollection<WrapperT, ContainedT>
        :
        ReadOnlyObservableCollection<WrapperT>,
        IDisposable
    {
        /// <summary>
        /// Function to instantiate the ReadOnlyObservableCollection, in between it will instantiate the ObservableCollection to pass to the
        /// base constructor, while allowing containedCollection, factoryMethod and itself to be locals.
        /// </summary>
        /// <typeparam name="U">Type of the collection that contains the original objects.</typeparam>
        /// <param name="containedCollection">Collection containing the objects to be wrapped.</param>
        /// <param name="factoryMethod">
        /// Function to use to wrap objects in containedCollection; 
        /// must accept an object in containedCollection and return 
        /// a wrapper.
        /// </param>
        /// <returns>The instantiated class of type WrappedReadonlyCollection.</returns>
        public static WrappedReadOnlyCollection<WrapperT, ContainedT> CreateInstance<U>(U containedCollection, Func<ContainedT, WrapperT> factoryMethod)
            where U : INotifyCollectionChanged, IEnumerable<ContainedT>
        {
            if (containedCollection == null) { throw new ArgumentNullException("containedCollection"); }
            if (factoryMethod == null) { throw new ArgumentNullException("factoryMethod"); }

            ObservableCollection<WrapperT> oCollection = new ObservableCollection<WrapperT>();

            WrappedReadOnlyCollection<WrapperT, ContainedT> rv = null;
            WrappedReadOnlyCollection<WrapperT, ContainedT> returnObject = null;
            try
            {
                rv = new WrappedReadOnlyCollection<WrapperT, ContainedT>(oCollection, factoryMethod);
                // The same object is stored under both interfaces: one view is enumerated for
                // refills, the other is subscribed to for changes.
                rv.m_containedCollectionEnumerable = containedCollection;
                rv.m_containedCollectionICollectionChanged = containedCollection;
                // Filled before subscribing, so incremental changes always start from a full copy
                // of the source.
                rv.RefillCollection();
                rv.m_containedCollectionICollectionChanged.CollectionChanged += rv.ContainedCollectionChangedHandler;
                returnObject = rv;
                // Cleared on success so the finally block disposes the instance only when the
                // factory, the refill or the subscription threw.
                rv = null;
            }
            finally
            {
                if (rv != null)
                {
                    rv.Dispose();
                }
            }
            return returnObject;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="wrappingCollection">Collection containing the wrapped objects.</param>
        /// <param name="factoryMethod">
        /// Function to use to wrap objects in containedCollection; 
        /// must accept an object in containedCollection and return 
        /// a wrapper. 
        /// </param>
        protected WrappedReadOnlyCollection(ObservableCollection<WrapperT> wrappingCollection, Func<ContainedT, WrapperT> factoryMethod)
            : base(wrappingCollection)
        {
            if (wrappingCollection == null) { throw new ArgumentNullException("ContatinedCollection"); }
            // The base read-only view wraps this same list, so every edit to m_wrappingCollection
            // is what readers and bindings see.
            m_wrappingCollection = wrappingCollection;
            m_factoryMethod = factoryMethod;
        }

        private void RefillCollection()
        {
            m_wrappingCollection.Clear();
            foreach (ContainedT t in m_containedCollectionEnumerable)
            {
                m_wrappingCollection.Add(m_factoryMethod(t));
            }
        }

        private void ContainedCollectionChangedHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            int i;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                    if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace)
                    {
                        // All old items are removed at the same index, because each RemoveAt
                        // shifts the following items down: removing three items from index 2 calls
                        // RemoveAt(2) three times.
                        i = e.OldStartingIndex;
                        foreach (object ci in e.OldItems)
                        {
                            m_wrappingCollection.RemoveAt(i);
                        }
                    }

                    // Replace removes the old wrappers first, then inserts the new ones from
                    // NewStartingIndex, each one after the previous.
                    if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
                    {
                        i = e.NewStartingIndex;
                        foreach (ContainedT contained in e.NewItems)
                        {
                            m_wrappingCollection.Insert(i, m_factoryMethod(contained));
                            i++;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    // With a single moved item, both branches reduce to Move(OldStartingIndex,
                    // NewStartingIndex). Backwards, each item sits right after the ones already
                    // moved; forwards, each one in turn is taken from OldStartingIndex to the
                    // block's last index.
                    int j = e.NewItems.Count;
                    if (e.NewStartingIndex < e.OldStartingIndex) //items are moving down (backwards/left) in the list
                    {
                        for (int k = 0; k < j; k++)
                        {
                            m_wrappingCollection.Move(e.OldStartingIndex + k, e.NewStartingIndex + k);
                        }
                    }
                    else //moving up the list (forward)
                    {
                        for (int k = 0; k < j; k++)
                        {
                            m_wrappingCollection.Move(e.OldStartingIndex, e.NewStartingIndex + j - 1);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset carries no item lists, so the wrappers are rebuilt from the whole
                    // source.
                    RefillCollection();
                    break;
                default:
                    //ignore
                    break;
            }
        }

        /// <summary>
        /// Releases resources.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribing first stops source changes reaching a list that is being torn down.
            m_containedCollectionICollectionChanged.CollectionChanged -= ContainedCollectionChangedHandler;
            m_containedCollectionICollectionChanged = null;
            m_containedCollectionEnumerable = null;
            // Wrappers are disposed only when WrapperT itself implements IDisposable; the check is
            // on the type, not on each item.
            if (typeof(IDisposable).IsAssignableFrom(typeof(WrapperT)))
            {
                foreach (IDisposable d in m_wrappingCollection)
                {
                    d.Dispose();
                }
            }
            // The read-only view still wraps this list, so it reads as empty after Dispose.
            m_wrappingCollection.Clear();
            m_wrappingCollection = null;
            m_factoryMethod = null;

        }

        private Func<ContainedT, WrapperT> m_factoryMethod;
        private INotifyCollectionChanged m_containedCollectionICollectionChanged;
        private IEnumerable<ContainedT> m_containedCollectionEnumerable;
        private ObservableCollection<WrapperT> m_wrappingCollection;
    }
}
