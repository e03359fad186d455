using System.Collections.Generic;
using System.Data;

namespace FT.GenericBL
{
    // What every business-layer call answers: a status, its data and the messages of a failure.
    public class GenericResponse
    {
        public GenericResponse()
        {
            Messages = new List<string>();
        }

        public bool ResponseStatus { get; set; }
        public DataSet ResponseDataset { get; set; }
        public List<string> Messages { get; set; }
    }
}
