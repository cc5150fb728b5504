/*
 * Checks that GetByNip turns a registry answer into a CustomerInfo with its address split into
 * parts, gives null for an unknown number, and that ParseGusString refuses incomplete data.
 */
using System;
using System.Threading.Tasks;
using iPosLib;
using Xunit;

namespace Tests
{
    /// <summary>
    /// CustomerInfo.GetByNip against the GUS BIR1.1 stand-in (stubs/Servers) at $POS_SERVER.
    /// </summary>
    public class GusTests
    {
        public GusTests()
        {
            // Server address and key are static, so each test sets them in the constructor before
            // any call.
            CustomerInfo.GusServer = Environment.GetEnvironmentVariable("POS_SERVER") + "/wsBIR/UslugaBIRzewnPubl.svc";
            CustomerInfo.GusKey = "klucz-testowy";
        }

        [Fact]
        public async Task GetByNip_KnownNip_GivesCompany()
        {
            var c = await CustomerInfo.GetByNip("5260250995");
            Assert.Equal("PRZYKŁADOWA SPÓŁKA Z OGRANICZONĄ ODPOWIEDZIALNOŚCIĄ", c.name);
            Assert.Equal("5260250995", c.taxid);
            Assert.Equal("ul. Testowa", c.address.street);
            Assert.Equal("12", c.address.number);
            Assert.Equal("3A", c.address.local);
            Assert.Equal("00-001", c.address.zip);
            Assert.Equal("Warszawa", c.address.city);
        }

        [Fact]
        public async Task GetByNip_UnknownNip_GivesNull()
        {
            Assert.Null(await CustomerInfo.GetByNip("1111111111"));
        }

        [Fact]
        public void ParseGusString_MissingElement_GivesNull()
        {
            // This record lacks fields such as city and postal code, so parsing gives null instead
            // of a half-filled customer.
            Assert.Null(CustomerInfo.ParseGusString("<root><dane><Nip>5260250995</Nip><Nazwa>X</Nazwa><Ulica>U</Ulica></dane></root>"));
        }
    }
}
