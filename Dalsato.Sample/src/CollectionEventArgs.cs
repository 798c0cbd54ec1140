/*
 * Event data carrying a collection operation kind and its object.
 */
using System;
namespace Dalsato.Sample
{
	public class CollectionEventArgs : EventArgs
	{
		public CollectionOperationType optyp;
		public object data;
	}
}
