using System;
using System.Data;
using FT.GenericBL;

namespace FT.IPOBL
{
    public class IPO
    {
        private readonly string conString;

        public IPO(string ipoWebConString)
        {
            conString = ipoWebConString;
            IPODetails = new IPODetails();
        }

        public IPODetails IPODetails { get; private set; }
        public string IPOName { get; private set; }
        public DataTable Exchange { get; private set; }
        public int IPOType { get; private set; }
        public int RegistrarId { get; private set; }
        public string RatingAgency { get; private set; }
        public string IPORating { get; private set; }
        public double FaceValue { get; private set; }
        public double TickSize { get; private set; }
        public int MarketLotQty { get; private set; }
        public int MinLotQty { get; private set; }

        public GenericResponse GetIPOBrokerSpecificDetails(string ipoCode) { throw new NotImplementedException(); }

        public GenericResponse GetIPOCommonDetails(string ipoCode) { throw new NotImplementedException(); }

        public static GenericResponse IsIPOExpired(string ipoWebConString, string endDateTime) { throw new NotImplementedException(); }
    }
}
