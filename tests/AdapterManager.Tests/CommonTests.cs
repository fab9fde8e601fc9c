/*
 * Checks Common.GetReaderType: Nordic becomes NordicReader, LLRPReader stays, another name, here a
 * Cyrillic one, gives TCPReader, and an empty name stays empty.
 */
using Xunit;

namespace AdapterManager.Tests
{
    public class CommonTests
    {
        [Fact]
        public void ReaderModelsBecomeTheServersReaderTypes()
        {
            Assert.Equal("NordicReader", Common.GetReaderType("Nordic"));
            Assert.Equal("LLRPReader", Common.GetReaderType("LLRPReader"));
            Assert.Equal("TCPReader", Common.GetReaderType("Moбильный терминал"));
            Assert.Equal("", Common.GetReaderType(""));
        }
    }
}
