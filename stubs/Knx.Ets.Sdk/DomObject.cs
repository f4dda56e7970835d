// Stand-in for the KNX ETS SDK (ETS is a host program this machine lacks): the base of the objects of
// an in-memory ETS project and their collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Knx.Ets.Common.Types.Strategies;

namespace Knx.Ets.Sdk
{
    /// <summary>An object of an ETS project.</summary>
    public abstract class DomObject
    {
        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>The address of the object in its parent (area, line, device, group range or address).</summary>
        public ushort Address { get; set; }
    }

    /// <summary>The children of an ETS object.</summary>
    public class DomCollection<T> : IEnumerable<T> where T : DomObject
    {
        private readonly List<T> m_items = new List<T>();

        public int Count => m_items.Count;

        public T this[int index] => m_items[index];

        public void Delete(IEnumerable<T> items)
        {
            foreach (T item in items.ToList())
            {
                m_items.Remove(item);
            }
        }

        /// <summary>Adds <paramref name="count"/> new objects at the first free addresses from <paramref name="startAddress"/> on.</summary>
        protected IList<T> Add(string name, int count, AddressAllocations allocation, ushort startAddress, Func<T> create)
        {
            var added = new List<T>();
            ushort address = startAddress;
            for (int i = 0; i < count; i++)
            {
                while (m_items.Any(o => o.Address == address))
                {
                    address++;
                }
                T item = create();
                item.Name = name;
                item.Address = address;
                m_items.Add(item);
                added.Add(item);
            }
            return added;
        }

        protected IList<T> Add(T item)
        {
            m_items.Add(item);
            return new List<T> { item };
        }

        public IEnumerator<T> GetEnumerator() => m_items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
