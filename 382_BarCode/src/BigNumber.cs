using System;
using System.Collections.Generic;
using System.Linq;

#region BigNumber
/// <summary>
/// Signed integer of any size, kept as a sign flag plus base-10000 limbs, least significant limb
/// first; 12345678 is stored as [5678, 1234].
/// </summary>
internal class BigNumber
{
    public enum    NumericError { Overflow = 1 }
    [Serializable]
    public class   NumericException : ApplicationException
    {
        public NumericException()
        {
        }

        public NumericException(string message) : base(message)
        {
        }

        public NumericException(string message, Exception innerException)
        {
        }

        protected NumericException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }

        internal string errorText;

        public NumericException(NumericError err)
        {
            int i=0;
            for(; i<ErrorMessages.Messages.Length; i++)
                if(ErrorMessages.Messages[i].Error==err)
                    break;
            if(i < ErrorMessages.Messages.Length)
                errorText = ErrorMessages.Messages[i].Text;
            else
                errorText = "Error = " + err.ToString();
        }

        public override string Message
        {
            get
            {
                return errorText;
            }
        }
    }

    protected bool isNegative = false;
    /// <summary>
    /// Each limb holds 0 to 9999, four decimal digits, so a product of two limbs stays below 10^8
    /// and fits in an int.
    /// </summary>
    protected const int Base = 10000;
    protected List<int> limbs = new List<int>();

    public BigNumber() {}
    public BigNumber(string val)
    {
        ParseString(val);
    }
    /// <summary>
    /// Limbs are split off from the low end; 123456789 gives [6789, 2345, 1] and 0 gives one limb
    /// [0].
    /// </summary>
    public BigNumber(long val)
    {
        limbs.Clear();
        isNegative = (val < 0);
        // Negating long.MinValue leaves it negative, so that one value is not split into correct
        // limbs.
        if(isNegative)
            val = -val;
        do
        {
            limbs.Add((int)(val % Base));
            val /= Base;
        } while(val != 0);
    }
    public virtual object Clone()
    {
        BigNumber ret = new BigNumber();
        ret.isNegative = isNegative;
        // The limb list is copied so that changing the clone leaves the source unchanged.
        ret.limbs = limbs.ToList<int>();
        return ret;
    }
    public override string ToString()
    {
        // DecString from integer
        string ret = "";

        if(limbs.Count == 0)
            ret = "0";
        else
        {
            int index;
            for(index=0; index<limbs.Count-1; index++)
            {
                // Every limb below the top one is padded to four digits, so [5, 1] prints as
                // "10005" and not as "15".
                ret = limbs[index].ToString("d4", System.Globalization.CultureInfo.CurrentCulture) + ret;
            }
            ret = limbs[index].ToString(System.Globalization.CultureInfo.CurrentCulture) + ret;
        }

        if(isNegative)
            ret = "-" + ret;
        return ret;
    }

    // adds an integer to a bignum
    public static BigNumber operator +(BigNumber num1, string num2)
    {
        return num1 + (new BigNumber(num2));
    }
    // adds an integer to a bignum
    public static BigNumber operator +(BigNumber num1, long num2)
    {
        return num1 + (new BigNumber(num2));
    }
    // adds 2 bignums
    public static BigNumber operator +(BigNumber num1, BigNumber num2)
    {
        BigNumber sum;
        // check different signs and call appropriate function
        if((!num1.isNegative) && num2.isNegative)
        {
            // positive + negative = positive - positive
            if(Compare(num1, num2, false) >= 0)
                return Subtr(num1, num2);
            // if num2 has larger absolute value, switch it around
            sum = Subtr(num2, num1);
            // The magnitude of num2 is larger, so the sum takes its sign, which is negative.
            sum.isNegative = true;
            return sum;
        }
        else if(num1.isNegative && (!num2.isNegative))
        {
            // negative + positive = positive - positive
            if(Compare(num1, num2, false) <= 0)
                return Subtr(num2, num1);
            // The magnitude of num1 is larger, so the result is negative; for example -7 + 3 gives
            // -(7 - 3).
            sum = Subtr(num1, num2);
            sum.isNegative = true;
            return sum;
        }
        // negative + negative or positive + positive depending on sign of num1
        sum = AddMagnitudes(num1, num2);
        sum.isNegative = num1.isNegative;
        return sum;
    }
    // increment an integer
    public static BigNumber operator ++(BigNumber num1)
    {
        return num1 + new BigNumber(1);
    }
    // subtracts 2 bignums
    public static BigNumber operator -(BigNumber num1, string num2)
    {
        return num1 - new BigNumber(num2);
    }
    // subtracts 2 bignums
    public static BigNumber operator -(BigNumber num1, long num2)
    {
        return num1 - new BigNumber(num2);
    }
    // subtracts 2 bignums
    public static BigNumber operator -(BigNumber num1, BigNumber num2)
    {
        BigNumber ret;
        // check different signs and call appropriate function
        if(num1.isNegative && (!num2.isNegative))
        {
            // negative - positive == - (positive + positive)
            ret = AddMagnitudes(num1, num2);
            ret.isNegative = true;
            return ret;
        }
        else if((!num1.isNegative) && num2.isNegative)
        {
            // positive - negative == positive + positive
            return AddMagnitudes(num1, num2);
        }
        // else both negative or both positive, depends on which is bigger
        int comp;
        comp = Compare(num1, num2, false);
        if(comp == 0)
        {
            // Equal magnitudes return a fresh zero, so neither the zero limb nor a negative sign
            // is carried over.
            return new BigNumber(0);
        }
        else if(comp < 0)
        {
            // subtracting a larger number, switch it around and take neg
            ret = Subtr(num2, num1);
            // Swapping the operands flips the sign; 3 - 7 gives -(7 - 3) and -3 - (-7) gives +4.
            ret.isNegative = !num1.isNegative;
        }
        else
        {
            ret = Subtr(num1, num2);
            ret.isNegative = num1.isNegative;
        }
        return ret;
    }
    // decrement an integer
    public static BigNumber operator --(BigNumber num1)
    {
        return num1 - new BigNumber(1);
    }
    // multiplies 2 integers
    public static BigNumber operator *(BigNumber num1, string num2)
    {
        return num1 * new BigNumber(num2);
    }
    // multiplies 2 integers
    public static BigNumber operator *(BigNumber num1, long num2)
    {
        return num1 * new BigNumber(num2);
    }
    // multiplies 2 integers
    public static BigNumber operator *(BigNumber num1, BigNumber num2)
    {
        int i1, i2, imax;
        BigNumber ret;
        i1 = num1.limbs.Count;
        i2 = num2.limbs.Count;
        imax = i1 + i2;

        // set return to 0's
        ret = new BigNumber();
        // A product has at most i1 + i2 limbs, so all carries fit inside this zero-filled list.
        ret.limbs = new List<int>(new int[imax]);

        for(i2 = 0; i2 < num2.limbs.Count; i2++)
            for(i1 = 0; i1 < num1.limbs.Count; i1++)
            {
                int product = num2.limbs[i2] * num1.limbs[i1];
                // A product below Base adds to one limb; a larger one sends its high part to the
                // next limb. Limb sums can exceed Base here and are settled by the carry pass
                // below.
                if(product < Base)
                    ret.limbs[i2 + i1] = ret.limbs[i2 + i1] + product;
                else
                {
                    ret.limbs[i2 + i1 + 1] = ret.limbs[i2 + i1 + 1]
                        + product / Base;
                    ret.limbs[i2 + i1] = ret.limbs[i2 + i1] + product % Base;
                }
            }

        // This pass runs low to high so that each carry is added before the next limb is checked.
        for(i2 = 0; i2 < imax; i2++)
        {
            if(ret.limbs[i2] >= Base)
            {
                // we don't have to check i2 + 1 inside
                // because there will always be room in list
                ret.limbs[i2 + 1] = ret.limbs[i2 + 1]
                    + ret.limbs[i2] / Base;
                ret.limbs[i2] = ret.limbs[i2] % Base;
            }
        }

        // remove high order 0's
        for(i2 = imax - 1; (i2 > 0) && (ret.limbs[i2] == 0); i2--)
        {
            imax--;
        }

        // Leading zero limbs are trimmed so that Compare, which tests limb count first, sees
        // canonical numbers. A zero product keeps one zero limb.
        if(ret.limbs.Count != imax)
        {
            // remove the unused portions
            ret.limbs.RemoveRange(imax, ret.limbs.Count - imax);
        }
        // neg * neg is pos, neg * pos is neg, pos * pos is pos
        ret.isNegative = (num1.isNegative != num2.isNegative) && !(imax == 1 && ret.limbs[0] == 0);
        return ret;
    }
    // divides an integer by a bignum
    public static BigNumber operator /(BigNumber num1, string num2)
    {
        return num1 / (new BigNumber(num2));
    }
    // divides an integer by a bignum
    public static BigNumber operator /(BigNumber num1, long num2)
    {
        return num1 / (new BigNumber(num2));
    }
    // divides 2 integers
    public static BigNumber operator /(BigNumber num1, BigNumber num2)
    {
        return Divide(num1, num2, true);
    }
    // modulos an integer by a bignum
    public static BigNumber operator %(BigNumber num1, string num2)
    {
        return num1 % (new BigNumber(num2));
    }
    // modulos an integer by a bignum
    public static BigNumber operator %(BigNumber num1, long num2)
    {
        return num1 % (new BigNumber(num2));
    }
    // take remainder of 2 integers
    public static BigNumber operator %(BigNumber num1, BigNumber num2)
    {
        return Divide(num1, num2, false);
    }
    // not equal compares number -> string is converted to bignum
    public static bool operator !=(BigNumber num1, string num2)
    {
        return (num1 != new BigNumber(num2));
    }
    // not equal compares number
    public static bool operator !=(BigNumber num1, long num2)
    {
        return num1 != new BigNumber(num2);
    }
    // not equal compares number
    public static bool operator !=(BigNumber num1, BigNumber num2)
    {
        return Compare(num1, num2, true) != 0;
    }
    // equal compares number -> string is converted to bignum
    public static bool operator ==(BigNumber num1, string num2)
    {
        return (num1 == new BigNumber(num2));
    }
    // equal compares number
    public static bool operator ==(BigNumber num1, long num2)
    {
        return num1 == new BigNumber(num2);
    }
    // equal compares number
    public static bool operator ==(BigNumber num1, BigNumber num2)
    {
        return Compare(num1, num2, true) == 0;
    }
    // greater or equal compares number -> string is converted to bignum
    public static bool operator >=(BigNumber num1, string num2)
    {
        return (num1 >= new BigNumber(num2));
    }
    // greater or equal compares number
    public static bool operator >=(BigNumber num1, long num2)
    {
        return num1 >= new BigNumber(num2);
    }
    // greater or equal compares number
    public static bool operator >=(BigNumber num1, BigNumber num2)
    {
        return Compare(num1, num2, true) >= 0;
    }
    // less or equal compares number -> string is converted to bignum
    public static bool operator <=(BigNumber num1, string num2)
    {
        return (num1 <= new BigNumber(num2));
    }
    // less or equal compares number
    public static bool operator <=(BigNumber num1, long num2)
    {
        return num1 <= new BigNumber(num2);
    }
    // less or equal compares number
    public static bool operator <=(BigNumber num1, BigNumber num2)
    {
        return Compare(num1, num2, true) <= 0;
    }
    // greater than compares number -> string is converted to bignum
    public static bool operator >(BigNumber num1, string num2)
    {
        return (num1 > new BigNumber(num2));
    }
    // greater than compares number
    public static bool operator >(BigNumber num1, long num2)
    {
        return num1 > new BigNumber(num2);
    }
    // greater than compares number
    public static bool operator >(BigNumber num1, BigNumber num2)
    {
        return Compare(num1, num2, true) > 0;
    }
    // less than compares number -> string is converted to bignum
    public static bool operator <(BigNumber num1, string num2)
    {
        return (num1 < new BigNumber(num2));
    }
    // less than compares number
    public static bool operator <(BigNumber num1, long num2)
    {
        return num1 < new BigNumber(num2);
    }
    // less than compares number
    public static bool operator <(BigNumber num1, BigNumber num2)
    {
        return Compare(num1, num2, true) < 0;
    }

    // assignment operator for primitive types
    public static implicit operator BigNumber(long val)
    {
        return new BigNumber(val);
    }
    //assignment operator, will parse an integer string to a bignum
    public static implicit operator BigNumber(string val)
    {
        return new BigNumber(val);
    }

    // Type conversions
    // convert number to string
    public static implicit operator string(BigNumber val)
    {
        return val.ToString();
    }
    // convert number to long, overflow if too big
    public static explicit operator long(BigNumber val)
    {
        // The value is rebuilt from the top limb down; dividing back after each multiply shows
        // when the long has wrapped.
        long ret = 0L;
        for(int i = val.limbs.Count - 1; i >= 0; i--)
        {
            long before;
            before = ret;
            ret *= BigNumber.Base;
            if (before != ret / BigNumber.Base)
            {
                throw new NumericException(NumericError.Overflow);
            }
            ret += val.limbs[i];
            // A sum that turns negative has gone past long.MaxValue.
            if(ret < 0)
            {
                throw new NumericException(NumericError.Overflow);
            }
        }
        if(val.isNegative)
            ret = -ret;
        return ret;
    }

    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    // implementation specific functions
    public class ErrorMessages                 // holds errors
    {
        public static ErrorMessage[] Messages = new ErrorMessage[]
        {
            new ErrorMessage(NumericError.Overflow, "Overflow")
        };

        public class ErrorMessage
        {
            internal NumericError Error;
            internal string Text;
            internal ErrorMessage(NumericError e, string s)
            {
                Error = e;
                Text = s;
            }
        }
    }

    // parses an integer, format 1234 or -1234
    protected void ParseString(string val)
    {
        // Digits are grouped four at a time from the right; "123456" gives [3456, 12]. A '-' is
        // taken only as the first character, and leading zeros are skipped.
        limbs.Clear();
        int length = val.Length;
        int maxPlace = 1000;

        if(length > 0)
        {
            int ofs = 0;        // offset

            if(val[0] == '-')
            {
                isNegative = true;
                ofs++;      // no need to check further
            }

            // strip off 0's
            while((ofs < length) && (val[ofs] == '0'))
                ofs++;

            int i = (val.Length - 1);
            int limb = 0;            // number to add to limbs
            int mul = 1;
            for(; i >= ofs; i--)
            {
                // only characters 0 to 9 is allowed
                char c = val[i];
                // A non-digit drops every limb gathered so far and starts again, so only the
                // digits to its right are kept.
                if((c >= '0') && (c <= '9'))
                {
                    // check for needing to use next array position
                    if(mul > maxPlace)
                    {
                        limbs.Add(limb);
                        mul = 1;
                        limb = 0;
                    }
                    // add onto the new array position
                    limb += (c - '0') * mul;
                    mul *= 10;

                }
                else
                {
                    // not an integer so we return
                    limbs.Clear();
                    mul = 1;
                    limb = 0;
                }
            }
            // The last partial group is always added, so "0" and "-0" end as one limb [0].
            limbs.Add(limb);
        }
        else
            limbs.Clear();
    }

    /// <summary>
    /// With checksign false only magnitudes are compared. With it true, for two negative numbers
    /// the larger magnitude counts as the smaller value.
    /// </summary>
    protected static int Compare(BigNumber num1, BigNumber num2, bool checksign)
    {
        bool isNegCheck = false;
        if(checksign)
        {
            isNegCheck = num1.isNegative;
            // check signs first
            if(num1.isNegative && (!num2.isNegative))
                return -1;
            else if((!num1.isNegative) && num2.isNegative)
                return 1;
        }

        // now compare limbs
        int i1, i2;
        i1 = num1.limbs.Count;
        i2 = num2.limbs.Count;
        // Limb counts are compared first, which is correct only when neither number has leading
        // zero limbs.
        if(i1 > i2)
        {
            if(!isNegCheck)
                return 1;
            return -1;
        }
        else if(i2 > i1)
        {
            if(!isNegCheck)
                return -1;
            return 1;
        }

        for(int i = (i1 - 1); i >= 0; i--)
        {
            if(num1.limbs[i] > num2.limbs[i])
            {
                if(!isNegCheck)
                    return 1;
                return -1;
            }
            else if(num1.limbs[i] < num2.limbs[i])
            {
                if(!isNegCheck)
                    return -1;
                return 1;
            }
        }
        return 0;           // numbers are equal
    }

    /// <summary>
    /// Adds magnitudes only and ignores both signs; callers set the sign of the result.
    /// </summary>
    protected static BigNumber AddMagnitudes(BigNumber num1, BigNumber num2)
    {
        int counter;                // counter (forloop)
        int result;                 // result of certain calculations
        int carry = 0;      // remainder
        int num1size = num1.limbs.Count;
        int num2size = num2.limbs.Count;
        BigNumber sum;          // result

        // set result
        sum = new BigNumber();

        for(counter = 0; (counter < num1size) || (counter < num2size) || (carry != 0); counter++)
        {
            // calculate
            result = carry;
            carry = 0;
            if(counter < num1size)
                result += num1.limbs[counter];
            if(counter < num2size)
                result += num2.limbs[counter];

            // check for carry
            if(result >= Base)
            {
                carry = result / Base;
                result = result % Base;
            }
            sum.limbs.Add(result);
        }

        return sum;              // done
    }

    // subtracts 2 unsigned integers and returns an unsigned integer
    // num1 must be larger than num2, we ignore signs
    private static BigNumber Subtr(BigNumber num1, BigNumber num2)
    {
        BigNumber difference;
        difference = (BigNumber)num1.Clone();
        int i1 = num1.limbs.Count;
        int i2 = num2.limbs.Count, i;

        // Borrows are taken from the next limb, which is left negative for a time and settled when
        // the loop reaches it.
        for(i = 0; (i < i1) || (i < i2); i++)
        {
            if(difference.limbs[i] < 0)
            {
                difference.limbs[i] = 9999;
                difference.limbs[i + 1] = difference.limbs[i + 1] - 1;
            }
            if(i < i2)
            {
                if(difference.limbs[i] < num2.limbs[i])
                {
                    difference.limbs[i + 1] = difference.limbs[i + 1] - 1;
                    difference.limbs[i] = difference.limbs[i] + Base;
                }
                // subtract
                difference.limbs[i] = difference.limbs[i] - num2.limbs[i];
            }
        }

        // remove high order 0's, count size
        for(i = i1 - 1; (i > 0) && (difference.limbs[i] == 0); i--)
        {
            i1--;
        }
        if(difference.limbs.Count != i1)
        {
            // remove unused spaces
            difference.limbs.RemoveRange(i1, difference.limbs.Count - i1);
        }
        return difference;
    }

    /// <summary>
    /// Long division. num2val holds up to the two top limbs of the divisor; each round estimates a
    /// quotient digit group from num1, corrects it downward, then subtracts.
    /// </summary>
    private static BigNumber Divide(BigNumber num1, BigNumber num2, bool do_divide)
    {
        BigNumber quotient = new BigNumber(0L);
        BigNumber remainder = (BigNumber)num1.Clone();
        BigNumber estimate;
        int num2size = num2.limbs.Count, i;
        int count = 0;
        i = num2size - 1;
        long num2val = 0;
        while((i >= 0) && (count < 2))
        {
            num2val = (num2val * BigNumber.Base) + num2.limbs[i];
            --i;
            ++count;
        }

        // min is the index of the lowest limb used in num2val; the shift of each partial quotient
        // is measured from it.
        int min = i + 1;

        // loop until num2 becomes bigger than num1
        while(BigNumber.Compare(num2, remainder, false) <= 0)
        {

            int num1size = remainder.limbs.Count;

            count = 0;
            i = num1size - 1;
            long dividend = 0;
            while((i >= 0) && (dividend < num2val))
            {
                dividend = dividend * BigNumber.Base + remainder.limbs[i--];
                count++;
            }
            int partial = i + 1;

            dividend /= num2val;

            // set estimate equal to the partial dividend
            if(partial > min)
            {
                // The estimate is shifted up by four decimal zeros for each limb position above
                // min.
                estimate = new BigNumber(dividend + "" +
                                     new string('0', (partial - min) * 4));
            }
            else
                estimate = new BigNumber(dividend);

            BigNumber product;
            // While the estimate times the divisor is larger than the remainder, the estimate is
            // lowered by one.
            while(BigNumber.Compare(remainder, product = estimate * num2, false) < 0)
            {
                // decrement counter
                estimate = estimate - 1;
            }

            // subtract result of division from number
            remainder = BigNumber.Subtr(remainder, product);

            // add result of division
            quotient = BigNumber.AddMagnitudes(quotient, estimate);
        }
        BigNumber result = do_divide ? quotient : remainder;
        // The quotient takes the XOR of the input signs and the remainder takes the dividend's
        // sign; a zero result is never negative.
        result.isNegative = (do_divide ? (num1.isNegative != num2.isNegative) : num1.isNegative)
            && BigNumber.Compare(result, new BigNumber(0L), false) != 0;
        return result; // done
    }
} // class BigNumber
#endregion BigNumber
