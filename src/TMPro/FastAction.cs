using System;
using System.Collections.Generic;

namespace TMPro
{
    /// <summary>
    /// Ordered callback set: Call runs callbacks in the order they were added, and a delegate
    /// already present is not added again. The dictionary keeps Add and Remove O(1).
    /// </summary>
    public class FastAction
    {
        private LinkedList<Action> delegates = new LinkedList<Action>();
        private Dictionary<Action, LinkedListNode<Action>> lookup = new Dictionary<Action, LinkedListNode<Action>>();

        /// <summary>
        /// rhs is a dictionary key, so passing null throws ArgumentNullException.
        /// </summary>
        public void Add(Action rhs)
        {
            // Duplicates are ignored, so one Remove always fully unsubscribes a delegate. Keys
            // match by delegate equality (same method and target).
            if (lookup.ContainsKey(rhs))
            {
                return;
            }

            // This is an O(1) operation
            LinkedListNode<Action> node = delegates.AddLast(rhs);

            // This is also O(1)
            lookup[rhs] = node;
        }

        public void Remove(Action rhs)
        {
            LinkedListNode<Action> node;
            // Removing a delegate that is not present does nothing.
            if (lookup.TryGetValue(rhs, out node))
            {
                // This is an O(1) operation
                lookup.Remove(rhs);

                // This is O(1) too
                delegates.Remove(node);
            }
        }

        public void Call()
        {
            // A callback added during Call is appended after the current node, so it runs in the
            // same call. A callback that removes its own node is detached, so the walk goes on from
            // the node that followed it.
            LinkedListNode<Action> node = delegates.First;
            while (node != null)
            {
                LinkedListNode<Action> next = node.Next;
                node.Value();
                node = node.List != null ? node.Next : next;
            }
        }
    }

    /// <summary>
    /// Same rules as FastAction, with one argument passed to every callback.
    /// </summary>
    public class FastAction<A>
    {
        private LinkedList<Action<A>> delegates = new LinkedList<Action<A>>();
        private Dictionary<Action<A>, LinkedListNode<Action<A>>> lookup = new Dictionary<Action<A>, LinkedListNode<Action<A>>>();

        public void Add(Action<A> rhs)
        {
            if (lookup.ContainsKey(rhs))
            {
                return;
            }

            // This is an O(1) operation
            LinkedListNode<Action<A>> node = delegates.AddLast(rhs);

            // This is also O(1)
            lookup[rhs] = node;
        }

        public void Remove(Action<A> rhs)
        {
            LinkedListNode<Action<A>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                // This is an O(1) operation
                lookup.Remove(rhs);

                // This is O(1) too
                delegates.Remove(node);
            }
        }

        public void Call(A a)
        {
            LinkedListNode<Action<A>> node = delegates.First;
            while (node != null)
            {
                LinkedListNode<Action<A>> next = node.Next;
                node.Value(a);
                node = node.List != null ? node.Next : next;
            }
        }
    }

    /// <summary>
    /// Same rules as FastAction, with two arguments passed to every callback.
    /// </summary>
    public class FastAction<A, B>
    {
        private LinkedList<Action<A, B>> delegates = new LinkedList<Action<A, B>>();
        private Dictionary<Action<A, B>, LinkedListNode<Action<A, B>>> lookup = new Dictionary<Action<A, B>, LinkedListNode<Action<A, B>>>();

        public void Add(Action<A, B> rhs)
        {
            if (lookup.ContainsKey(rhs))
            {
                return;
            }

            // This is an O(1) operation
            LinkedListNode<Action<A, B>> node = delegates.AddLast(rhs);

            // This is also O(1)
            lookup[rhs] = node;
        }

        public void Remove(Action<A, B> rhs)
        {
            LinkedListNode<Action<A, B>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                // This is an O(1) operation
                lookup.Remove(rhs);

                // This is O(1) too
                delegates.Remove(node);
            }
        }

        public void Call(A a, B b)
        {
            LinkedListNode<Action<A, B>> node = delegates.First;
            while (node != null)
            {
                LinkedListNode<Action<A, B>> next = node.Next;
                node.Value(a, b);
                node = node.List != null ? node.Next : next;
            }
        }
    }

    /// <summary>
    /// Same rules as FastAction, with three arguments passed to every callback.
    /// </summary>
    public class FastAction<A, B, C>
    {
        private LinkedList<Action<A, B, C>> delegates = new LinkedList<Action<A, B, C>>();
        private Dictionary<Action<A, B, C>, LinkedListNode<Action<A, B, C>>> lookup = new Dictionary<Action<A, B, C>, LinkedListNode<Action<A, B, C>>>();

        public void Add(Action<A, B, C> rhs)
        {
            if (lookup.ContainsKey(rhs))
            {
                return;
            }

            // This is an O(1) operation
            LinkedListNode<Action<A, B, C>> node = delegates.AddLast(rhs);

            // This is also O(1)
            lookup[rhs] = node;
        }

        public void Remove(Action<A, B, C> rhs)
        {
            LinkedListNode<Action<A, B, C>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                // This is an O(1) operation
                lookup.Remove(rhs);

                // This is O(1) too
                delegates.Remove(node);
            }
        }

        public void Call(A a, B b, C c)
        {
            LinkedListNode<Action<A, B, C>> node = delegates.First;
            while (node != null)
            {
                LinkedListNode<Action<A, B, C>> next = node.Next;
                node.Value(a, b, c);
                node = node.List != null ? node.Next : next;
            }
        }
    }
}
