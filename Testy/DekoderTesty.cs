/*
 * Checks, under both the makroFinanse and optimaFinanse schemes, that Dekoder.sprawdzKod refuses
 * the same code with a wrong key and with an empty key.
 */
using Subiekt_excel_import;
using Xunit;

namespace Testy
{
    public class DekoderTesty
    {
        [Theory]
        [InlineData(Efirma.makroFinanse)]
        [InlineData(Efirma.optimaFinanse)]
        public void WrongKeyIsRefused(Efirma schemat)
        {
            Assert.False(Dekoder.sprawdzKod("521-301-72-28", "ABCDEFGHIJKLMNOPQRSTU", schemat));
            Assert.False(Dekoder.sprawdzKod("521-301-72-28", "", schemat));
        }
    }
}
