/*
 * Tests the fluent Validator: Item starts a new value, and each check after it adds a message to
 * Errors when that value fails. A lambda over a variable or member puts the field name before the
 * message, while a plain value or a constant lambda gets no prefix. The table test runs every
 * pipe-separated good and bad sample through a fresh Validator.
 */
using System;
using WELVOVIO.Framework.Core.Validation;
using Xunit;

namespace WELVOVIO.Framework.Core.Tests
{
    public class ValidationTests
    {
        class Person
        {
            public string Email { get; set; }
            public int Age { get; set; }
        }

        [Fact]
        public void AChainListsTheErrorsByFieldName()
        {
            // "someone@" is not empty but is not a valid address, so Email gets only the format
            // message.
            var model = new Person { Email = "someone@", Age = 12 };
            var zip = "1";
            // Item(() => 5) names no member, so its message has no prefix.
            var validator = new Validator(true).Item(() => model.Email).IsNotEmpty().IsEmailValid().Item(() => model.Age).IsBetween(18, 99)
                .Item(() => zip).IsZipCodeValid().Item(() => 5).IsBetween(18, 99);
            Assert.Equal(new[] { "Email - Value must be a valid email address", "Age - Value must be between 18 and 99",
                "zip - Value must be a valid US Zip Code", "Value must be between 18 and 99" }, validator.Errors);
        }

        [Fact]
        public void EachCheckTakesGoodInputAndRefusesBad()
        {
            // A trailing "|" in a bad list, as in "abc1|ab c|", adds an empty string that must
            // also be refused.
            var table = new (Func<Validator, Validator> check, string good, string bad)[]
            {
                (v => v.IsAlpha(), "abcXYZ", "abc1|ab c|"),
                (v => v.IsAlphaNumeric(), "abc123", "abc-1|"),
                (v => v.IsNumeric(), "42|-3.5|+0.25", "4.|.5|1e3|12a|"),
                (v => v.IsEmailValid(), "a.b+c@mail.example.com", "a@b|a@@b.com|a..b@c.com|a b@c.com"),
                (v => v.IsLengthBetween(2, 4), "ab|abcd", "a|abcde"),
                (v => v.IsPhoneValid(), "555-123-4567|(555) 123-4567", "555-1234|555-123-45678|(555 123-4567"),
                (v => v.IsUrlValid(), "http://a.example?q=1|HTTPS://a.example:8080/p", "ftp://a.example|http://|a.example"),
                (v => v.IsZipCodeValid(), "12345", "1234|123456|12345-6789"),
                (v => v.IsZipCodeValidWithOptionalFour(), "12345|12345-6789", "12345-678|123456"),
                (v => v.IsDecimal(5, 2, false), "123.45|-999.9|999", "1234|1234.5|1.234|abc"),
            };
            foreach (var (check, good, bad) in table)
            {
                foreach (var value in good.Split('|'))
                    Assert.False(check(new Validator().Item(value)).HasErrors, value);
                foreach (var value in bad.Split('|'))
                    Assert.True(check(new Validator().Item(value)).HasErrors, value);
            }
        }

        [Fact]
        public void NullsAreComparedNotDereferenced()
        {
            // With null, Is(null) passes and Is("x") fails, and IsDecimal with true lets null
            // through while IsNotEmpty refuses it. With "x", Is(null) and IsNot("x") fail.
            var validator = new Validator().Item((string)null).Is(null).Is("x").IsNot("x").IsDecimal(5, 2, true).IsNotEmpty()
                .Item("x").Is("x").Is(null).IsNot(null).IsNot("x");
            // A null expected value prints as nothing after "equal".
            Assert.Equal(new[] { "Value must equal x", "Value cannot be empty", "Value must equal ", "Value must not equal x" }, validator.Errors);
        }

        [Fact]
        public void IsEmptyStatesItsOwnRule()
        {
            // The empty string passes IsEmpty; only "abc" fails.
            Assert.Equal(new[] { "Value must be empty" }, new Validator().Item("abc").IsEmpty().Item("").IsEmpty().Errors);
        }

        [Fact]
        public void IsDateInFutureRefusesThePastAndNonDates()
        {
            // The date-like string still gets "Value is not a date", so this check treats only
            // DateTime items as dates.
            var validator = new Validator().Item(DateTime.Now.AddDays(1)).IsDateInFuture("past")
                .Item(DateTime.Now.AddDays(-1)).IsDateInFuture("past").Item("2999-01-01").IsDateInFuture("past");
            Assert.Equal(new[] { "past", "Value is not a date" }, validator.Errors);
        }
    }
}
