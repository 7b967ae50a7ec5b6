/*
 * Checks that the vCard line types write their enum texts and fields in the expected order and in
 * the expected separators.
 */
using WELVOVIO.Framework.Core.Card;
using Xunit;

namespace WELVOVIO.Framework.Core.Tests
{
    public class CardTests
    {
        [Fact]
        public void LinesCarryTheEnumTexts()
        {
            Assert.Equal("TEL;PREF;WORK;FAX:555-1234", new VPhone { IsPreferred = true, Location = VLocation.Work, Type = VPhoneType.Fax, Number = "555-1234" }.ToString());
            // No Location is set here, and the line carries HOME.
            Assert.Equal("URL;HOME:http://a.example", new VUrl { Url = "http://a.example" }.ToString());
            Assert.Equal("EMAIL;INTERNET:a@b.example", new VEmail { Email = "a@b.example" }.ToString());
            var address = new VAddress { Location = VLocation.Cell, Type = VAddressType.Parcel, Name = "N", Address = "1 Road", City = "C", State = "S", Zip = "12345", Country = "US", Label = "L" };
            // Cell is written as CELL while Parcel keeps its written case, and every field holds
            // its own slot between semicolons.
            Assert.StartsWith("ADR;CELL;Parcel;ENCODING=QUOTED-PRINTABLE:;N;1 Road;C;S;12345;US;", address.ToString());
            Assert.EndsWith("LABEL;CELL;Parcel;ENCODING=QUOTED-PRINTABLE:L", address.ToString());
            // With Location and Type unset the address writes CELL and DOM, and each unset field
            // stays an empty slot.
            Assert.StartsWith("ADR;CELL;DOM;ENCODING=QUOTED-PRINTABLE:;N;;Rome;;;;", new VAddress { Name = "N", City = "Rome" }.ToString());
        }
    }
}
