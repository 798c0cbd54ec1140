//===================================================================
//=== Outils de gestion pour les templates de la classe Schema
//===================================================================

using System;
using DALSATO.GEN;
using System.Windows.Forms;

namespace DALSATO.UTIL
{
    /// <summary>
    /// SchemaHelper offre les outils de base, pour faciliter le coding des templates.
    /// </summary>
    public class SchemaHelper : TemplateHelper
    {
        /// <summary>
        /// Matching ignores case because the type is upper-cased first; a null type throws
        /// NullReferenceException from ToUpper. Six character and text type names count.
        /// </summary>
        public bool IsString(string type)
        {
            type = type.ToUpper();
            if (type == "VARCHAR" || type == "CHAR"
                || type == "NVARCHAR" || type == "NCHAR"
                || type == "NTEXT" || type == "TEXT")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Precision and scale are not read here. TIMESTAMP counts as an integer type, alongside
        /// INT, SMALLINT and TINYINT.
        /// </summary>
        public bool IsInteger(string type, string precision, string scale)
        {
            type = type.ToUpper();
            if (type == "INT" || type == "SMALLINT" || type == "TINYINT" || type == "TIMESTAMP")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Every DECIMAL counts, whatever its precision and scale, so a DECIMAL column can also
        /// satisfy IsPercentage or IsCurrency.
        /// </summary>
        public bool IsDecimal(string type, string precision, string scale)
        {
            type = type.ToUpper();
            if (type == "DECIMAL")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Compares strings, so only precision "10" with scale "2" matches; "10.0" or " 2" do not.
        /// </summary>
        public bool IsPercentage(string type, string precision, string scale)
        {
            type = type.ToUpper();
            if (type == "DECIMAL" && precision == "10" && scale == "2")
            {
                return true;
            }
            return false;
        }
        public bool IsFloat(string type, string precision, string scale)
        {
            type = type.ToUpper();
            if (type == "FLOAT" || type == "REAL")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// MONEY and SMALLMONEY match on their name alone, while a DECIMAL matches on scale "4"
        /// whatever its precision.
        /// </summary>
        public bool IsCurrency(string type, string precision, string scale)
        {
            type = type.ToUpper();
            if (type == "MONEY" || type == "SMALLMONEY"
                || (type == "DECIMAL" && scale == "4"))
            {
                return true;
            }

            return false;
        }
        public bool IsBoolean(string type)
        {
            type = type.ToUpper();
            if (type == "BIT")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Only DATETIME and SMALLDATETIME count as dates.
        /// </summary>
        public bool IsDate(string type)
        {
            type = type.ToUpper();
            if (type == "DATETIME" || type == "SMALLDATETIME")
            {
                return true;
            }
            return false;
        }
        public bool IsBinary(string type)
        {
            type = type.ToUpper();
            if (type == "IMAGE" || type == "BINARY")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns false for every type, as IsDuration below does.
        /// </summary>
        public bool IsTime(string type)
        {
            return false;
        }
        public bool IsDuration(string type)
        {
            return false;
        }
        /// <summary>
        /// Non-integer types never reach the number conversions because of short-circuiting, so
        /// only an integer type can hit the catch. A null type throws in ToUpper and is caught,
        /// giving false.
        /// </summary>
        public bool HasNumericRange(string type, string precision, string scale)
        {
            try
            {
                // An integer has a range only if precision minus scale is below 10, for example 10
                // and 0 gives false. A non-numeric precision throws, and the catch returns false;
                // a null one counts as 0.
                if ( // Integer
                    (IsInteger(type, precision, scale) && (System.Convert.ToInt32(precision) - System.Convert.ToInt32(scale)) < 10 ) 
                    // Decimal
                    || IsDecimal(type, precision, scale)
                    // Currency
                    || IsCurrency(type, precision, scale)
                    )
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// The result is the negated maximum, 10^(precision - scale) - 1, and the first matching
        /// category wins in the order integer, percentage, currency, decimal, float. Types matching
        /// no category, and any conversion failure, give "0".
        /// </summary>
        public string NumericRangeMinimum(string type, string precision, string scale)
        {
            try
            {
                if (IsInteger(type, precision, scale))
                {
                    // Example: INT with precision "10" and scale "0" gives 9999999999; the clamp
                    // makes it 2147483647, so the result is "-2147483647".
                    double resDouble = System.Math.Pow(10, System.Convert.ToDouble(precision) - System.Convert.ToDouble(scale)) - 1;
                    resDouble = Math.Min(Int32.MaxValue, resDouble);
                    int resInt = checked((int)resDouble);
                    return "-" + resInt.ToString();
                }
                // Tested before currency and decimal because a percentage is itself a DECIMAL.
                // Example: precision "10" and scale "2" give 10^8 - 1, so the result is
                // "-99999999".
                if (IsPercentage(type, precision, scale))
                {
                    double resDouble = System.Math.Pow(10, System.Convert.ToDouble(precision) - System.Convert.ToDouble(scale)) - 1;
                    resDouble = Math.Min((double)Decimal.MaxValue, resDouble);
                    decimal resDecimal = Convert.ToDecimal(resDouble);
                    return "-" + resDecimal.ToString();
                }
                if (IsCurrency(type, precision, scale))
                {
                    // Example: MONEY with precision "19" and scale "4" gives 10^15 - 1. A null
                    // precision and scale convert to 0, so the result is 10^0 - 1 = 0, returned as
                    // "-0".
                    double resDouble = System.Math.Pow(10, System.Convert.ToDouble(precision) - System.Convert.ToDouble(scale)) - 1;
                    resDouble = Math.Min((double)Decimal.MaxValue, resDouble);
                    decimal resDecimal = Convert.ToDecimal(resDouble);
                    return "-" + resDecimal.ToString();
                }
                if (IsDecimal(type, precision, scale))
                {
                    double resDouble = System.Math.Pow(10, System.Convert.ToDouble(precision) - System.Convert.ToDouble(scale)) - 1;
                    if ((double)Decimal.MaxValue < resDouble) { resDouble = (double)Decimal.MaxValue; };
                    decimal resDecimal = Convert.ToDecimal(resDouble);
                    return "-" + resDecimal.ToString();
                }
                if (IsFloat(type, precision, scale))
                {
                    // No clamp is applied, so a large precision comes back in the double's default
                    // string form, which can use exponent notation.
                    double resDouble = System.Math.Pow(10, System.Convert.ToDouble(precision) - System.Convert.ToDouble(scale)) - 1;
                    return "-" + resDouble.ToString();
                }
            }
            catch
            {
            }
            return "0";
        }

        /// <summary>
        /// Uses the same formula, category order and clamps as NumericRangeMinimum, without the
        /// minus sign. Example: SMALLINT with precision "5" and scale "0" gives "99999".
        /// </summary>
        public string NumericRangeMaximum(string type, string precision, string scale)
        {
            try
            {
                if (IsInteger(type, precision, scale))
                {
                    double resDouble = System.Math.Pow(10, System.Convert.ToDouble(precision) - System.Convert.ToDouble(scale)) - 1;
                    resDouble = Math.Min(Int32.MaxValue, resDouble);
                    int resInt = checked((int)resDouble);
                    return resInt.ToString();
                }
                if (IsPercentage(type, precision, scale))
                {
                    double resDouble = System.Math.Pow(10, System.Convert.ToDouble(precision) - System.Convert.ToDouble(scale)) - 1;
                    resDouble = Math.Min((double)Decimal.MaxValue, resDouble);
                    decimal resDecimal = Convert.ToDecimal(resDouble);
                    return resDecimal.ToString();
                }
                if (IsCurrency(type, precision, scale))
                {
                    double resDouble = System.Math.Pow(10, System.Convert.ToDouble(precision) - System.Convert.ToDouble(scale)) - 1;
                    resDouble = Math.Min((double)Decimal.MaxValue, resDouble);
                    decimal resDecimal = Convert.ToDecimal(resDouble);
                    return resDecimal.ToString();
                }
                if (IsDecimal(type, precision, scale))
                {
                    double resDouble = System.Math.Pow(10, System.Convert.ToDouble(precision) - System.Convert.ToDouble(scale)) - 1;
                    if ((double)Decimal.MaxValue < resDouble) {resDouble = (double)Decimal.MaxValue;};
                    decimal resDecimal = Convert.ToDecimal(resDouble);
                    return resDecimal.ToString();
                }
                if (IsFloat(type, precision, scale))
                {
                    double resDouble = System.Math.Pow(10, System.Convert.ToDouble(precision) - System.Convert.ToDouble(scale)) - 1;
                    return resDouble.ToString();
                }
                // A type matching no category returns "0" from inside the try, which is different
                // from the value returned after a caught exception.
                return "0";
            }
            catch
            {
            }
            // "99999" is returned only when an exception was caught, for example when precision is
            // not a number.
            return "99999";
        }
        
        
        /// <summary>
        /// Empty override, so nothing happens when a template ends.
        /// </summary>
        public override void EndTemplate()
        {
        }
    }
}
