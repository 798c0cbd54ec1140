using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections;
using System.Threading;
using System.Security.Principal;

namespace Dalsato.Sample
{
	/// <summary>
	/// A typed collection of validation error messages.
	/// </summary>
	[Serializable]
	public class ValidationErrorCollection: System.Collections.CollectionBase {

        public ValidationErrorCollection()
        {
		}
		
		/// <summary>
		/// Gets or sets the String at the specified index in the ValidationErrorCollection.
		/// </summary>
		/// <param name="index">The index of the String.</param>
		public string this[int index] {
			// The cast throws InvalidCastException if a non-string reached the list through the
			// untyped IList interface.
			get { return ((string)(List[index])); }
			set { List[index] = value; }
		}
		
		/// <summary>
		/// Adds a String to the ValidationErrorCollection.
		/// </summary>
		/// <param name="value">The String to add.</param>
		public int Add(string value) {
			return List.Add(value);
		}
		/// <summary>
		/// Determines if the ValidationErrorCollection contains the specified String.
		/// </summary>
		/// <param name="value">The String to locate.</param>
		public bool Contains(string value) {
			return List.Contains(value);
		}
		/// <summary>
		/// Retrieves the index of the specified String in the ValidationErrorCollection.
		/// </summary>
		/// <param name="value">The String to locate.</param>
		public int IndexOf(string value) {
			return List.IndexOf(value);
		}
		/// <summary>
		/// Inserts a String into the ValidationErrorCollection at the specified index.
		/// </summary>
		/// <param name="index">The index of the insertion.</param>
		/// <param name="value">The String to insert.</param>
		public void Insert(int index, string value) {
			List.Insert(index, value);
		}
		/// <summary>
		/// Returns an Enumerator for the ValidationErrorCollection.
		/// </summary>
		public ValidationErrorEnumerator GetEnumerator() {
			return new ValidationErrorEnumerator(this);
		}
		/// <summary>
		/// Removes the specified String from the ValidationErrorCollection.
		/// </summary>
		/// <param name="value">The String to remove.</param>
		public void Remove(string value) {
			List.Remove(value);
		}
		/// <summary>
		/// Each message is followed by a newline, so ["a","b"] gives "a\nb\n", and an empty
		/// collection gives "".
		/// </summary>
		public override string ToString()
		{
			string s="";
			for(int i=0; i<this.Count; i++)
				s+= this[i] + System.Environment.NewLine;
			return s;
		}
		/// <summary>
		/// Provides an Enumerator implementation for the ValidationErrorCollection collection.
		/// </summary>
		public class ValidationErrorEnumerator: System.Collections.IEnumerator {
			System.Collections.IEnumerator baseEnumerator;
			System.Collections.IEnumerable temp;

			/// <summary>
			/// Wraps the base enumerator of the collection's inner list, so changing the collection
			/// during enumeration invalidates it.
			/// </summary>
			public ValidationErrorEnumerator(ValidationErrorCollection mappings) {
				temp = mappings;
				baseEnumerator = temp.GetEnumerator();
			}
			public string Current {
				get { return ((string)(baseEnumerator.Current)); }
			}
			object System.Collections.IEnumerator.Current {
				get { return baseEnumerator.Current; }
			}
			public bool MoveNext() {
				return baseEnumerator.MoveNext();
			}
			bool System.Collections.IEnumerator.MoveNext() {
				return baseEnumerator.MoveNext();
			}
			public void Reset() {
				baseEnumerator.Reset();
			}
			void System.Collections.IEnumerator.Reset() {
				baseEnumerator.Reset();
			}
		}
	}

	/// <summary>
	/// Args to pass to TransactionComplete event
	/// </summary>
	public class DataAccessTransactionEventArgs : System.EventArgs
	{
		public bool commit;
		public DataAccessTransactionEventArgs()
		{
		}
	}

	public abstract partial class DataAccessTransaction
	{
		protected System.Security.Principal.IPrincipal user;
		protected string connection;
		private System.Collections.ArrayList cache=new System.Collections.ArrayList();
		private bool complete=false;
		private System.DateTime time=System.DateTime.Now;
		private DataAccessTransaction()
		{
		}
		/// <summary>
		/// Both user and connection string are required; a null for either throws before any
		/// connection is opened.
		/// </summary>
		internal DataAccessTransaction(System.Security.Principal.IPrincipal u,string c)
		{
			if(u==null)
				throw new System.ApplicationException("'user' must be specified");
			else
				this.user=u;
			if(c==null)
				throw new System.ApplicationException("'connection' must be specified");
			else
				this.connection=c;
		}
		/// <summary>
		/// The user principal that initiated this transaction
		/// </summary>
		public System.Security.Principal.IPrincipal User
		{
			get
			{
				return this.user;
			}
		}
		/// <summary>
		/// Returns true if the transaction was completed (either rolled back or commited)
		/// </summary>
		public bool Complete
		{
			get
			{
				return this.complete;
			}
		}
		/// <summary>
		/// Returns the time that this transaction was issued
		/// </summary>
		public System.DateTime TransactionTime
		{
			get
			{
				return this.time;
			}
		}
		/// <summary>
		/// Rollbacks the current transaction
		/// </summary>
		public virtual void RollbackTransaction()
		{
			// The base version only sets the flag and raises the event. The OleDb override calls
			// it after the real rollback.
			this.complete=true;
			NotifyTransactionComplete(false);
		}
		/// <summary>
		/// Commits the current transaction
		/// </summary>
		public virtual void CommitTransaction()
		{
			this.complete=true;
			NotifyTransactionComplete(true);
		}
		/// <summary>
		/// Stores an object in a cache local to this transaction.
		/// This way we can minimize data access while waiting for a transaction.
		/// </summary>
		/// <param name="obj">An object that you want to store</param>
		/// <returns>A token that can be used to retrive the object</returns>
		public int SaveData(object obj)
		{
			// The returned token is the ArrayList index, starting at 0 for the first saved object.
			// Saving two objects gives tokens 0 and 1. Duplicates get separate tokens.
			return this.cache.Add(obj);
		}
		/// <summary>
		/// Used in conjuntion with SaveData method to retrive a previously saved object
		/// </summary>
		/// <param name="id">The cache ID</param>
		/// <returns>The data stored in ID</returns>
		public object LoadData(int id)
		{
			// An id outside 0..count-1 throws ArgumentOutOfRangeException from the ArrayList.
			return this.cache[id];
		}
		/// <summary>
		/// This event is raised when this transaction is committed or rolled back.
		/// </summary>
		public event DataAccessTransactionEventHandler TransactionComplete;
		protected virtual void OnTransactionComplete(DataAccessTransactionEventArgs e)
		{
			// The null check avoids a NullReferenceException when no handler has subscribed.
			if(TransactionComplete!=null)
				TransactionComplete(this,e);
		}
		/// <summary>
		/// Notifies other objects of the change in the status of this transaction. <see cref="CommitTransaction"/> <see cref="RollbackTransaction"/>
		/// </summary>
		/// <param name="commit_ok">True wether this transaction were commited false otherwise</param>
		public void NotifyTransactionComplete(bool commit_ok)
		{
			// commit is true for CommitTransaction and false for RollbackTransaction.
			DataAccessTransactionEventArgs a=new DataAccessTransactionEventArgs();
			a.commit=commit_ok;
			OnTransactionComplete(a);
		}
	}

	/// <summary>
	/// This class is internal.  <see cref="DataAccessController"/>  <see cref="DataAccessTransaction"/>
	/// For public use read the appropriate classes
	/// </summary>
	public partial class OleDbDataAccessTransaction: DataAccessTransaction
	{
		//ensure that the connection object is not closed prematurely!!!
		private static System.Collections.Hashtable cache=new System.Collections.Hashtable();
		private OleDbConnection con=null;
		private OleDbTransaction trn=null;
		internal OleDbConnection Connection
		{
			get
			{
				return this.con;
			}
		}
		internal OleDbTransaction Transaction
		{
			get
			{
				return this.trn;
			}
		}
		internal OleDbDataAccessTransaction(System.Security.Principal.IPrincipal u,string c):base(u,c)
		{
			// An idle connection is cached per exact connection string in a static table. A
			// transaction takes it out of the table while in use, or opens a new one if none is
			// idle, and hands it back when it completes so it stays open for later transactions.
			lock(OleDbDataAccessTransaction.cache)
			{
				if(!OleDbDataAccessTransaction.cache.Contains(this.connection))
				{
					con=new OleDbConnection(this.connection);
					con.Open();
				}
				else
				{
					con=(OleDbConnection)OleDbDataAccessTransaction.cache[this.connection];
					OleDbDataAccessTransaction.cache.Remove(this.connection);
				}
			}
			// Each transaction begins its own OleDbTransaction on a connection it alone uses.
			trn=con.BeginTransaction();
		}
		/// <summary>
		/// The finalizer rolls back only if neither commit nor rollback ran, since both clear trn.
		/// Errors are swallowed because a finalizer must not throw.
		/// </summary>
		~OleDbDataAccessTransaction()
		{
			try
			{
				if(trn!=null)
					trn.Rollback();
			}
			catch {}
		}
		public override void RollbackTransaction()
		{
			if(trn!=null)
			{
				// trn is cleared before Rollback runs, so a rollback that throws still leaves the
				// transaction marked dead. A second call then hits the "already dead" exception
				// instead of retrying.
				OleDbTransaction temp=trn;
				trn=null;
				temp.Rollback();
				ReleaseConnection();
			}
			else
				throw new System.ApplicationException("You tried to rollback an transaction that is already dead");
			// Runs only after a successful provider rollback. If temp.Rollback throws, Complete
			// stays false and TransactionComplete is never raised.
			base.RollbackTransaction();
		}
		// Writes the objects queued in this transaction (implemented where the data objects live).
		partial void FlushQueue();
		public override void CommitTransaction()
		{
			if(trn!=null)
				FlushQueue();
			if(trn!=null)
			{
				// Same ordering as rollback: the field is cleared first, so a failing Commit
				// cannot be retried on this object.
				OleDbTransaction temp=trn;
				trn=null;
				temp.Commit();
				ReleaseConnection();
			}
			else
				throw new System.ApplicationException("You tried to commit a transaction that is already dead");
			base.CommitTransaction();
		}
		private void ReleaseConnection()
		{
			lock(OleDbDataAccessTransaction.cache)
			{
				if(!OleDbDataAccessTransaction.cache.Contains(this.connection))
					OleDbDataAccessTransaction.cache[this.connection]=con;
				else
					con.Close();
			}
		}
	}
	/// <summary>
	/// <para>This class starts the transactions used to access the database.</para>
	/// </summary>
	public class DataAccessController
	{
		static Random rnd = null;
		public static int NextID
		{
			get
			{
				// The Random is created lazily and shared, and it is seeded from the clock. Values
				// are non-negative ints below int.MaxValue and are not guaranteed unique.
				if(rnd==null)
					rnd=new Random();
				return rnd.Next();
			}
		}

		public DataAccessController()
		{
		}

		// the following string is used by Provider to know how to connect to the database
		private static string connection = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=DataAccessSample.mdb;";

		/// <summary>
		/// Set the connection string used to connect to the DB. Default Connection String is:
		/// <para> sConn = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=DataAccessSample.mdb;"; </para> 
		/// <para>for a different connection string use:</para>
		/// <code> DataAccessController.ConnectionString = @"Provider=SQLOLEDB.1;Integrated Security=SSPI;Persist Security Info=False;Initial Catalog=dbRealEstate;Data Source=(local)"; </code>
		/// <para>or</para>
		/// <code> DataAccessController.ConnectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=YourFileName.mdb;"; </code>
		/// </summary>
		public static string ConnectionString
		{
			get
			{
				return connection;
			}
			set
			{
				connection = value;
			}
		}

		/// <summary>
		/// The ADO.NET driver the transactions use.
		/// </summary>
		public static string DriverType
		{
			get
			{
				return typeof(OleDbConnection).Namespace;
			}
		}

		public static bool UseThreadPrincipal
		{
			get
			{
				return _UseThreadPrincipal;
			}
			set
			{
				_UseThreadPrincipal=value;
			}
		}
		private static bool _UseThreadPrincipal=false;

		/// <summary>
		/// Starts a new transaction. This method will use the current logged in Thread.CurentPrincipal
		/// </summary>
		/// <returns>A DataAccessTransaction object</returns>
		public static DataAccessTransaction StartTransaction()
		{
			// The parameterless overload is allowed only when UseThreadPrincipal is true.
			// Otherwise callers must pass a principal explicitly.
			if(!_UseThreadPrincipal)
				throw new System.ApplicationException("No user principal specified");
			else
				return new OleDbDataAccessTransaction(System.Threading.Thread.CurrentPrincipal,DataAccessController.connection);
		}
		/// <summary>
		/// Starts a new transaction for the given user principal.
		/// </summary>
		/// <param name="uid">A user principal to ensure the correct user</param>
		/// <returns>A DataAccessTransaction object</returns>
		public static DataAccessTransaction StartTransaction(System.Security.Principal.IPrincipal uid)
		{
			// This uses whatever connection string is current at call time, so changing
			// ConnectionString affects only transactions started afterwards.
			return new OleDbDataAccessTransaction(uid,DataAccessController.connection);
		}
		/// <summary>
		/// Starts a new transaction. This method overrides the default connection string.
		/// </summary>
		/// <param name="uid">A user principal to ensure the correct user</param>
		/// <param name="cstr">A valid connection string</param>
		/// <returns>A DataAccessTransaction object</returns>
		public static DataAccessTransaction StartTransaction(System.Security.Principal.IPrincipal uid, string cstr)
		{
			return new OleDbDataAccessTransaction(uid,cstr);
		}
	}
}
