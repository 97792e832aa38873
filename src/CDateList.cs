/*
 * Pairs a date string with a list of strings, both starting empty rather than null.
 */
using System.Collections.Generic;

namespace galrarel
{
    class CDateList
    {

        public string datum;
        public List<string> lista;

        public CDateList()
        {
            datum = "";
            lista = new List<string>();
        }


    }
}
