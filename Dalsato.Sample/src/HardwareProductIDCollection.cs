using System;
using System.Collections;

namespace Dalsato.Sample
{
	/// <summary>
	/// Serializable collection class for HardwareProductID
	/// </summary>
	[Serializable]
	public class HardwareProductIDCollection : CollectionBase
	{
		public HardwareProductIDCollection()
		{
		}
		
		/// <summary>
		/// The indexer converts between HardwareProductID and the id strings that Add, Contains,
		/// IndexOf, Insert and Remove store.
		/// </summary>
		public HardwareProductID this[int index]  
		{
			get  
			{
				return List[index] == null ? null : HardwareProductID.Parse((string) List[index]);
			}
			
			set  
			{
				List[index] = value == null ? null : value.Value;
			}
		}

		public int Add(string value)
		{
			return List.Add(value);
		}

		public bool Contains(string value)
		{
			return List.Contains(value);
		}

		public int IndexOf(string value) 
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, string value) 
		{
			List.Insert(index, value);
		}
		
		/// <summary>
		/// This enumerator's Current casts each item to string, which is how the collection
		/// stores its ids.
		/// </summary>
		public HardwareProductIDEnumerator GetEnumerator() 
		{
			return new HardwareProductIDEnumerator(this);
		} 	
		
		public void Remove(string value)
		{
			List.Remove(value);
		}
		
		// Typesafe enumerator returned by GetEnumerator
		public class HardwareProductIDEnumerator : IEnumerator
		{
			private IEnumerator  baseEnumerator;
			private IEnumerable  temp;
			
			public HardwareProductIDEnumerator(HardwareProductIDCollection mappings) 
			{
				temp = mappings;
				baseEnumerator = temp.GetEnumerator();
			}
		
			public string Current  
			{
				get  
				{
					return (string) (baseEnumerator.Current);
				}
			}
		
			object IEnumerator.Current  
			{	
				get
				{
					return baseEnumerator.Current;
				}
			}
			
			public bool MoveNext()  
			{
				return baseEnumerator.MoveNext();
			}

			bool IEnumerator.MoveNext()  
			{
				return baseEnumerator.MoveNext();
			}

			public void Reset()  
			{
				baseEnumerator.Reset();
			}
			
			void IEnumerator.Reset()  
			{
				baseEnumerator.Reset();
			}
		}    
	}
}
