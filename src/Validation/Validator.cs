/*
 * Accumulates validation error messages through a fluent chain: Item sets the value under test and
 * its field name, then each rule method evaluates that value and hands a pass/fail flag and a
 * message to CheckForErrors, which appends the message on failure and returns the same instance.
 * Most rules work on Convert.ToString of the value, so a null item is tested as an empty string,
 * while the bool, DateTime and equality rules look at the object itself. Errors build up across
 * successive Item calls in one list, which a caller can supply so that several validators share
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;

namespace WELVOVIO.Framework.Core.Validation
{
    public class Validator
    {
        /// <summary>
        /// When true and the current field name is non-empty, each message is prefixed with the
        /// name, as built in CheckForErrors.
        /// </summary>
        private bool _addFieldNameToErrorMessage;
        /// <summary>
        /// Replaced by every Item call; the expression overload sets it to an empty string when the
        /// lambda body is not a member access.
        /// </summary>
        private string _fieldName = "";
        /// <summary>
        /// Held by reference and exposed through Errors, so messages added here appear in any list
        /// the caller passed in and survive across items.
        /// </summary>
        private List<string> _errors;
        /// <summary>
        /// Stays null until Item is called, so rules run before that test a null value.
        /// </summary>
        private object _itemToValidate;

        public List<string> Errors { get { return _errors; } }
        public bool HasErrors { get { return _errors.Count > 0; } }

        public Validator() : this(false, new List<string>()) { }

        public Validator(bool addFieldNameToError) : this(addFieldNameToError, new List<string>()) { }

        public Validator(bool addFieldNameToError, List<string> errors)
        {
            _addFieldNameToErrorMessage = addFieldNameToError;
            // The list must not be null, because HasErrors and CheckForErrors use it without a
            // check.
            _errors = errors;
        }

        public Validator Contains(string value)
        {
            return Contains(value, "Must contain the value " + value);
        }

        public Validator Contains(string value, string message)
        {
            // A null or empty value fails Contains but passes DoesNotContain, which returns early
            // at its matching check.
            if (string.IsNullOrEmpty(Convert.ToString(_itemToValidate)))
                return CheckForErrors(false, message);

            // String.Contains is ordinal and case-sensitive, so "abc" does not contain "B".
            return CheckForErrors(Convert.ToString(_itemToValidate).Contains(value), message);
        }

        public Validator DoesNotContain(string value)
        {
            return DoesNotContain(value, "Must not contain the value " + value);
        }

        public Validator DoesNotContain(string value, string message)
        {
            if (string.IsNullOrEmpty(Convert.ToString(_itemToValidate)))
                return this;

            return CheckForErrors(!Convert.ToString(_itemToValidate).Contains(value), message);
        }

        public Validator End()
        {
            return this;
        }

        public Validator Is(object value)
        {
            return Is(value, "Value must equal " + value);
        }

        public Validator Is(object value, string message)
        {
            // Two nulls count as equal; otherwise object.Equals decides, which also makes a boxed
            // int 5 unequal to a boxed long 5.
            if (_itemToValidate == null && value == null)
                return this;
            if (_itemToValidate == null && value != null)
                return CheckForErrors(false, message);
            return CheckForErrors(Equals(value, _itemToValidate), message);
        }

        public Validator IsAlpha()
        {
            return CheckForErrors(Rule.IsAlpha(Convert.ToString(_itemToValidate)), "Value must be all alpha characters");
        }

        public Validator IsAlpha(string message)
        {
            return CheckForErrors(Rule.IsAlpha(Convert.ToString(_itemToValidate)), message);
        }

        public Validator IsAlphaNumeric()
        {
            return CheckForErrors(Rule.IsAlphaNumeric(Convert.ToString(_itemToValidate)), "Value must be all alpha or numeric characters");
        }

        public Validator IsAlphaNumeric(string message)
        {
            return CheckForErrors(Rule.IsAlphaNumeric(Convert.ToString(_itemToValidate)), message);
        }

        public Validator IsBetween(int min, int max)
        {
            return IsBetween(min, max, "Value must be between " + min.ToString() + " and " + max.ToString());
        }

        public Validator IsBetween(int min, int max, string message)
        {
            // The bounds are inclusive and the value must parse as an int: with 1 and 10, "10"
            // passes while "7.5" and "abc" fail.
            int result = 0;
            if (int.TryParse(Convert.ToString(_itemToValidate), out result))
                return CheckForErrors(result >= min && result <= max, message);
            return CheckForErrors(false, message);
        }
        public Validator IsDateInFuture()
        {
            return IsDateInFuture("Value must be in the future");
        }

        public Validator IsDateInFuture(string message)
        {
            // Only a boxed DateTime is compared, against local DateTime.Now; a date held as a
            // string fails, and with a fixed message rather than the one passed in.
            if (_itemToValidate is DateTime)
            {
                return CheckForErrors(Convert.ToDateTime(_itemToValidate) > DateTime.Now, message);
            }
            return CheckForErrors(false, "Value is not a date");
        }

        public Validator IsDecimal(int precision, int scale, bool allowNulls)
        {
            // The default message shows the integer and fraction digit counts, so precision 5 and
            // scale 2 give "###.##"; precision must not be below scale or new string throws.
            return IsDecimal(precision, scale, allowNulls, "Value must be decimal of format " + new string('#', precision - scale) + "." + new string('#', scale));
        }

        public Validator IsDecimal(int precision, int scale, bool allowNulls, string message)
        {
            // A null item passes only with allowNulls; otherwise it reaches the numeric check as
            // an empty string.
            if (allowNulls && _itemToValidate == null)
                return CheckForErrors(true, message);
            else
            {
                // Leading minus signs are trimmed so the sign is not counted as a digit.
                string val = Rule.IsNumeric(Convert.ToString(_itemToValidate)) ? Convert.ToString(_itemToValidate).TrimStart(new char[] { '-' }) : null;
                // With precision 5 and scale 2 the integer part may hold 3 digits: "123.45" passes
                // (dot at index 3, two fraction digits), "1234.5" fails on the dot index, "123"
                // passes on length and "1234" fails.
                return CheckForErrors((val != null) ? (val.Contains(".") ? (val.IndexOf('.') <= precision - scale && val.Split(new char[] { '.' })[1].Length <= scale) : (val.Length <= (precision - scale))) : false, message);
            }
        }

        public Validator IsEmailValid()
        {
            return IsEmailValid("Value must be a valid email address");
        }

        public Validator IsEmailValid(string message)
        {
            return CheckForErrors(Rule.IsEmail(Convert.ToString(_itemToValidate)), message);
        }

        public Validator IsEmpty()
        {
            return IsEmpty("Value must be empty");
        }

        public Validator IsEmpty(string message)
        {
            return CheckForErrors(string.IsNullOrEmpty(Convert.ToString(_itemToValidate)), message);
        }

        public Validator IsFalse()
        {
            return IsFalse("Value must be boolean.");
        }

        public Validator IsFalse(string message)
        {
            // Only a boxed bool can pass, so the string "false" fails.
            if (_itemToValidate is bool)
                return CheckForErrors(!Convert.ToBoolean(_itemToValidate), message);
            return CheckForErrors(false, message);
        }

        public Validator IsGreaterThanOrEqualTo(int minValue)
        {
            return IsGreaterThanOrEqualTo(minValue, "Value must have a minimum value of " + minValue.ToString());
        }

        public Validator IsGreaterThanOrEqualTo(int minValue, string message)
        {
            if (!Rule.IsNumeric(Convert.ToString(_itemToValidate)))
                return CheckForErrors(false, message);
            return CheckForErrors(Convert.ToDouble(_itemToValidate) >= minValue, message);
        }

        /// <param name="allowNulls">If true, when the object to be validated is null, a string empty value is validated against the min/max length rule.</param>
        public Validator IsLengthBetween(int min, int max, bool allowNulls)
        {
            return IsLengthBetween(min, max, "Value must have a length between " + min + " and " + max, allowNulls);
        }

        public Validator IsLengthBetween(int min, int max)
        {
            return IsLengthBetween(min, max, "Value must have a length between " + min + " and " + max, false);
        }

        public Validator IsLengthBetween(int min, int max, string message, bool allowNulls)
        {
            // Without allowNulls the item must be non-null, because ToString is called on it
            // directly; with allowNulls a null is measured as an empty string.
            string val = allowNulls ? (_itemToValidate == null ? string.Empty : _itemToValidate.ToString()) : _itemToValidate.ToString();
            return CheckForErrors(Rule.IsLengthBetween(val, min, max), message);
        }

        public Validator IsLessThanOrEqualTo(int maxValue)
        {
            return IsLessThanOrEqualTo(maxValue, "Value must have a maximum value of " + maxValue.ToString());
        }

        public Validator IsLessThanOrEqualTo(int maxValue, string message)
        {
            if (!Rule.IsNumeric(Convert.ToString(_itemToValidate)))
                return CheckForErrors(false, message);
            return CheckForErrors(Convert.ToDouble(_itemToValidate) <= maxValue, message);
        }

        public Validator IsMatch(string pattern)
        {
            return IsMatch(pattern, "Is not in a valid format.");
        }

        public Validator IsMatch(string pattern, string message)
        {
            // Convert.ToString turns a null item into an empty string, and Regex.IsMatch finds the
            // pattern anywhere in the text unless it is anchored with ^ and $.
            return CheckForErrors(Regex.IsMatch(Convert.ToString(_itemToValidate), pattern), message);
        }

        public Validator IsNot(object value)
        {
            return IsNot(value, "Value must not equal " + value);
        }

        public Validator IsNot(object value, string message)
        {
            // A null item passes whatever the forbidden value is; only a non-null item is
            // compared.
            if (_itemToValidate == null && value == null)
                return this;
            else if (_itemToValidate == null && value != null)
                return this;
            else
                return CheckForErrors(!Equals(value, _itemToValidate), message);
        }

        public Validator IsNotEmpty()
        {
            return IsNotEmpty("Value cannot be empty");
        }

        public Validator IsNotEmpty(string message)
        {
            // Null and empty strings both fail here, while IsNotNull lets an empty string pass.
            return CheckForErrors(!string.IsNullOrEmpty(Convert.ToString(_itemToValidate)), message);
        }

        public Validator IsNotNull()
        {
            return IsNotNull("Value cannot be null");
        }

        public Validator IsNotNull(string message)
        {
            return CheckForErrors(_itemToValidate != null, message);
        }

        public Validator IsNull()
        {
            return IsNull("Value must be null");
        }

        public Validator IsNull(string message)
        {
            return CheckForErrors(_itemToValidate == null, message);
        }

        public Validator IsNumeric()
        {
            return CheckForErrors(Rule.IsNumeric(Convert.ToString(_itemToValidate)), "Value must be a numeric value");
        }

        public Validator IsNumeric(string message)
        {
            return CheckForErrors(Rule.IsNumeric(Convert.ToString(_itemToValidate)), message);
        }

        public Validator IsPhoneValid()
        {
            return IsPhoneValid("Value must be a valid phone number");
        }

        public Validator IsPhoneValid(string message)
        {
            return CheckForErrors(Rule.IsUSPhone(Convert.ToString(_itemToValidate)), message);
        }

        public Validator IsTrue()
        {
            return IsTrue("Value must be true.");
        }

        public Validator IsTrue(string message)
        {
            // Only a boxed bool true passes; the string "true" fails.
            if (_itemToValidate is bool)
                return CheckForErrors(Convert.ToBoolean(_itemToValidate), message);
            return CheckForErrors(false, message);
        }

        public Validator IsUrlValid()
        {
            return IsUrlValid("Value must be a valid URL");
        }

        public Validator IsUrlValid(string message)
        {
            return CheckForErrors(Rule.IsUrl(Convert.ToString(_itemToValidate)), message);
        }

        public Validator IsZipCodeValid()
        {
            return IsZipCodeValid("Value must be a valid US Zip Code");
        }

        public Validator IsZipCodeValid(string message)
        {
            return CheckForErrors(Rule.IsZipCode(Convert.ToString(_itemToValidate)), message);
        }
        public Validator IsZipCodeValidWithOptionalFour()
        {
            return IsZipCodeValidWithOptionalFour("Value must be a valid US Zip Code");
        }

        public Validator IsZipCodeValidWithOptionalFour(string message)
        {
            return CheckForErrors(Rule.IsZipCodeWithOptionalFour(Convert.ToString(_itemToValidate)), message);
        }
        public Validator IsYearCurrentOrGreater()
        {
            return IsYearCurrentOrGreater("Year must be greater than or equal to the current year");
        }

        public Validator IsYearCurrentOrGreater(string message)
        {
            if (!Rule.IsNumeric(Convert.ToString(_itemToValidate)))
                return CheckForErrors(false, message);
            // Compared with the year of the local clock, with the current year itself passing.
            return CheckForErrors(Convert.ToInt32(_itemToValidate) >= DateTime.Now.Year, message);
        }

        public Validator Item(object itemToValidate, string fieldName = "")
        {
            // Switching items keeps earlier errors; only the value and field name are replaced.
            _fieldName = fieldName;
            _itemToValidate = itemToValidate;
            return this;
        }

        public Validator Item(Expression<Func<Object>> itemToValidate)
        {
            // Passing the field by ref lets GetPropertyNameAndValue write the member name straight
            // into _fieldName.
            _itemToValidate = GetPropertyNameAndValue(itemToValidate, ref _fieldName);
            return this;
        }

        private Validator CheckForErrors(bool isValid, string error)
        {
            if (!isValid)
            {
                // For field "Email" and message "Value cannot be empty" this stores "Email - Value
                // cannot be empty".
                if (_addFieldNameToErrorMessage && !string.IsNullOrEmpty(_fieldName))
                    _errors.Add(string.Format("{0} - {1}", _fieldName, error));
                else
                    _errors.Add(error);
            }
            return this;
        }


        /// <summary>
        /// Takes the name from the member the lambda reads, such as Name from () =&gt; model.Name,
        /// and the value by compiling and invoking the lambda on every call.
        /// </summary>
        private Object GetPropertyNameAndValue(Expression<Func<Object>> exp, ref string propName)
        {
            MemberInfo propInfo = null;

            //cast as necessary, based on type of expression passed; a property, field or captured local gives its name
            if (exp.Body is MemberExpression)
                propInfo = ((MemberExpression)exp.Body).Member;
            else if (exp.Body is UnaryExpression)
            {
                // A value-type member such as an int is boxed to object, so the body is a Convert
                // node wrapping the member access.
                var op = ((UnaryExpression)exp.Body).Operand;
                propInfo = (op as MemberExpression)?.Member;
            }

            //Compile and execute the lamda to get the object value
            var retval = exp.Compile().DynamicInvoke();
            // Method calls, constants and other bodies leave no member, giving an empty field name
            // and so no prefix on messages.
            propName = propInfo == null ? "" : propInfo.Name;
            return retval;
        }
    }
}
