using System.IO;
using Xunit;

namespace Game.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void RankEntryKeepsRequiredZeroRankAndDefaultsOptionalFields()
        {
            core.RankSystemInfo.data sent = new core.RankSystemInfo.data();
            sent.rank = 0;
            sent.icon = 7;
            sent.name = "player";
            MemoryStream stream = new MemoryStream();
            ProtoBuf.Serializer.Serialize(stream, sent);
            stream.Position = 0;
            core.RankSystemInfo.data read = ProtoBuf.Serializer.Deserialize<core.RankSystemInfo.data>(stream);
            Assert.Equal(0, read.rank);
            Assert.Equal(7, read.icon);
            Assert.Equal("player", read.name);
            Assert.Equal(0L, read.cid);
        }
    }
}
