/*
 * Numbers the two IPO issue kinds and gives each a display text.
 */
namespace logic.ipo
{
    // Values of tblIPOMaster.nIPOType.
    public enum IPOType { BOOKBUILDING = 1, FIXED = 2 }

    public static class IPOTypeDesc
    {
        public const string BOOKBUILDING = "BookBuilding";
        public const string FIXED = "Fixed";
    }
}
