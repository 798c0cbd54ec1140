/*
 * Holds a changeable reference to an OrderLine as an id plus an optional cached object, and reads
 * the object lazily through a DataAccessTransaction. A second id/object pair keeps the value as of
 * the last UpdateOriginal, so Changed can tell whether the id has moved since then. UpdateOriginal
 * saves the earlier originals into the transaction once per transaction and subscribes to
 * TransactionComplete, which puts them back on rollback. Read-only instances refuse Set, Clear and
 * UpdateOriginal.
 */
using System;
using System.Data.SqlClient;
using Dalsato.DataAccess;

namespace Dalsato.Sample
{
	public class OrderLineReference
    {


        /// <summary>
        /// Cached object for id; null means it has not been loaded yet or there is no target, and
        /// Get(t) fills it on demand.
        /// </summary>
        OrderLine _OrderLine; //Cached

		
        OrderLineID id;

		//Transaction trick
        OrderLine original_OrderLine;
        /// <summary>
        /// Value as of construction or the last UpdateOriginal; Changed compares id against this.
        /// </summary>
        OrderLineID original_id;
        bool _ReadOnly = false;
        /// <summary>
        /// Numbers returned by trn.SaveData for the saved originals; -1 in both means nothing is
        /// saved for a pending transaction.
        /// </summary>
        int tdata1 = -1;
        int tdata2 = -1;
        
        internal OrderLineReference(bool ReadOnly)
        {
            _ReadOnly = ReadOnly;
        }

        /// <summary>
        /// Current and original both come from v, so a fresh reference starts with equal ids; v
        /// must not be null because v._ID is read.
        /// </summary>
        public OrderLineReference(OrderLine v, bool ReadOnly)
        {
            _OrderLine = v;
            id = v._ID;
            original_OrderLine = v;
            original_id = v._ID;
            _ReadOnly = ReadOnly;
        }

        public OrderLineReference(OrderLineID i, bool ReadOnly)
        {
            id = i;
            original_id = i;
            _ReadOnly = ReadOnly;
        }

        /// <summary>
        /// Copies only the current pair; the original pair stays null.
        /// </summary>
        public OrderLineReference(OrderLineReference c, bool ReadOnly)
        {
            id = c.id;
            _OrderLine = c._OrderLine;
            _ReadOnly = ReadOnly;
        }

        public void Set(OrderLineReference c)
        {
        	if (_ReadOnly)
        		throw new ApplicationException("Cannot set read-only reference");
            id = c.id;
            _OrderLine = c._OrderLine;
        }

        public bool IsNullReference
        {
            get
            {
                if (id == null || id.IsNotDefined)
                    return true;
                else
                    return false;
            }
        }

        public void Clear()
        {
        	if (_ReadOnly)
        		throw new ApplicationException("Cannot clear read-only reference");
            id = null;
            _OrderLine = null;
        }
        
		/// <summary>
		/// Drops the cached object so the next Get(t) reads the line for the new id.
		/// </summary>
		public void Set(OrderLineID b)
		{
			if (_ReadOnly)
				throw new ApplicationException("Cannot set read-only reference");
			id = b;
			_OrderLine = null;
		}

		/// <summary>
		/// A null argument clears the id too, which makes IsNullReference true.
		/// </summary>
		public void Set(OrderLine b)
		{
			if (_ReadOnly)
				throw new ApplicationException("Cannot set read-only reference");
			if (b == null)
				id = null;
			else
				id = b._ID;
			_OrderLine = b;
		}

		internal OrderLine GetOriginal(DataAccessTransaction t)
		{
			if (original_id != null && original_id.IsDefined && original_OrderLine == null)
            	original_OrderLine = OrderLine.Read(t, original_id);
            return original_OrderLine;
		}

        public OrderLine Get(DataAccessTransaction t)
        {
            LoadData(t);
            return _OrderLine;
        }
        
        /// <summary>
        /// Reads only when the id is defined and nothing is cached; a null or undefined id leaves
        /// _OrderLine null.
        /// </summary>
        public void LoadData(DataAccessTransaction t)
        {
			if (id != null && id.IsDefined && _OrderLine == null)
            	_OrderLine = OrderLine.Read(t, id);
        }

        /// <summary>
        /// Returns only the cache, so it yields null until LoadData or Get(t) has run or an object
        /// was set.
        /// </summary>
        public OrderLine Get()
        {
            return _OrderLine;
        }

        /// <summary>
        /// Uses the cached object's text first, then the id's, and returns an empty string when
        /// both are null.
        /// </summary>
        public override String ToString()
        {
            if(_OrderLine == null)
                if(id == null)
                    return "";
                else
                    return id.ToString();
            else
                return _OrderLine.ToString();
        }

        /// <summary>
        /// When an object is cached, its own _ID is returned instead of the stored id.
        /// </summary>
        public OrderLineID _ID
        {
            get
            {
                if (_OrderLine == null)
                    return id;
                else
                    return _OrderLine._ID;
            }
        }

        /// <summary>
        /// Compares only the ids, using OrderLineID's != operator; the cached objects are not
        /// compared.
        /// </summary>
        public bool Changed
        {
            get
            {
                if (id != original_id)
                    return true;
                else
                    return false;
            }
        }

		/// <summary>
		/// Only the first call in a transaction saves the originals. For example, with originals A,
		/// UpdateOriginal with id B and then with C, a rollback restores A, not B.
		/// </summary>
		internal void UpdateOriginal(DataAccessTransaction trn)
		{
			if (_ReadOnly)
				throw new ApplicationException("Cannot set read-only reference");
			if (tdata1 == -1 && tdata2 == -1)
			{
				tdata1 = trn.SaveData(original_id);
				tdata2 = trn.SaveData(original_OrderLine);
				trn.TransactionComplete += new DataAccessTransactionEventHandler(TransactionComplete);
			}
			
			original_id = id;
        	original_OrderLine = _OrderLine;
        }
        
		/// <summary>
		/// On commit the saved slots are released; on rollback the saved originals are read back
		/// before the slots are reset. In both cases the handler detaches, so the next transaction
		/// saves again.
		/// </summary>
		private void TransactionComplete(object sender, DataAccessTransactionEventArgs e)
       	{
       		if (e.commit)
       		{
       			tdata1 = -1;
				tdata2 = -1;
	       		((DataAccessTransaction)sender).TransactionComplete -= new DataAccessTransactionEventHandler(TransactionComplete);
       		}
       		else
       		{
				if (tdata1 != -1 && tdata2 != -1)
				{
					original_id = (OrderLineID)((DataAccessTransaction)sender).LoadData(tdata1);
					original_OrderLine = (OrderLine)((DataAccessTransaction)sender).LoadData(tdata2);
					tdata1 = -1;
					tdata2 = -1;
				}
				((DataAccessTransaction)sender).TransactionComplete -= new DataAccessTransactionEventHandler(TransactionComplete);
       		}
		}
      
    }
}
