/*
 * Wraps an integer Product key in which 0 means not defined, with equality by value and a text
 * form "Product:<n>" or "Product:NotDefined". Parse turns that text back into an id and Value and
 * ToString produce it, so the two round-trip. CreateFromID builds a Product for an id, and the
 * static form goes through the overridable _CreateFromID.
 */
using System;
using System.Data.SqlClient;
using Dalsato.DataAccess;

namespace Dalsato.Sample
{
	public class ProductID
    {
        protected const int NotDefined = 0;
        protected string _ToString;

        protected int value = 0;

        public ProductID()
        {
        }

        internal ProductID(int v)
        {
            value = v;
        }

        public bool IsNotDefined
        {
            get { return (value == NotDefined); }
        }

        public bool IsDefined
        {
            get { return !(value == NotDefined); }
        }

        protected internal int IntegerValue
        {
            get { return value; }
        }

        /// <summary>
        /// Returns the key itself, which fits Equals and ==, since both compare only value.
        /// </summary>
        public override int GetHashCode()
        {
            return value;
        }

        /// <summary>
        /// Two nulls are equal and a null never equals a non-null; otherwise the keys decide.
        /// </summary>
        public static bool operator ==(ProductID a, ProductID b)
        {
            if ((object)a == null && (object)b == null)
                return true;
            else if ((object)a == null || (object)b == null)
                return false;
            else
                return a.value == b.value;
        }

        public static bool operator !=(ProductID a, ProductID b)
        {
            if ((object)a == null && (object)b == null)
                return false;
            else if ((object)a == null || (object)b == null)
                return true;
            else
                return !(a.value == b.value);
        }

        /// <summary>
        /// Accepts any ProductID instance with the same key, derived ones included.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is ProductID && ((ProductID)obj).value == value)
                return true;
            else
                return false;
        }

        /// <summary>
        /// MemberwiseClone copies both value and the _ToString text.
        /// </summary>
        public ProductID Copy
        {
            get
            {
                return (ProductID)MemberwiseClone();
            }
        }

		/// <summary>
		/// Splits at the first colon. "Product:12" gives 12 and "Product:NotDefined" gives 0.
		/// "Order:3", or text without a colon, throws ApplicationException, and a null s throws
		/// from IndexOf.
		/// </summary>
		public static ProductID Parse(string s)
		{
			int index = s.IndexOf(":");

            if (index == -1)
            	throw new ApplicationException("Invalid id");

            // "NotDefined" reads back as 0; another non-numeric or out-of-range suffix throws from
            // Convert.ToInt32 before the prefix is checked.
            string n = s.Substring(index+1);
            int v = n == "NotDefined" ? NotDefined : Convert.ToInt32(n);

			switch (s.Substring(0, index))
			{
				case "Product":
                        return new ProductID(v);
				default:
					throw new ApplicationException("Invalid id '" + s.Substring(0, index) + "'");
			}
		}

		/// <summary>
		/// Parses first, so the same input errors apply, then dispatches through the virtual
		/// _CreateFromID.
		/// </summary>
		public static Product CreateFromID(string s)
		{
			
			ProductID id = Parse(s);
			
			return id._CreateFromID();
		}

		public Product CreateFromID()
		{
			return new Product(this);
		}

		protected virtual Product _CreateFromID()
		{
			return new Product(this);
		}

		/// <summary>
		/// The getter writes 0 as "Product:NotDefined", which the setter parses back as 0.
		/// </summary>
		public virtual string Value
		{
			get
			{
				return "Product:" + (value == NotDefined ?"NotDefined": value.ToString());
			}
			// Parses into a temporary id and copies only its key; _ToString is left unchanged.
			set
			{
				ProductID id = Parse(value);
				this.value = id.IntegerValue;
			}
		}

		/// <summary>
		/// Falls back to the same text as Value until a description is set; setting null brings
		/// back the fallback.
		/// </summary>
		public virtual string Description
		{
			get
			{
				if (_ToString == null)
					return "Product:" + (value == NotDefined ?"NotDefined": value.ToString());
				else
					return _ToString;
			}
			set
			{
				_ToString = value;
			}
		}

		/// <summary>
		/// i must not be null, because i.Value is read.
		/// </summary>
		public static string ToString(ProductID i)
		{
			return i.Value;
		}

		public override string ToString()
		{
			return Value;
		}
    }
}
