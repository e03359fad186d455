using Xunit;
namespace BidEntry.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Db() { Assert.Equal(2L, FT.GenericBL.DataAccess.GetValue(TestDatabase.Create(), "SELECT COUNT(*) FROM tblUsers")); }
    }
}
