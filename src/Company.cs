/*
 * Data holder for one company's identifiers, credentials, paths and switches. The constructor sets
 * every string field to empty except enable and sets all four bools to false.
 */
namespace galrarel
{
    public class Company
    {
        //Cég
        public string CompanyName;
        public string adoszam;
        public string csopadoszam;
        public string email;
        public string semail;
        public string user;
        public string password;
        public string signkey;
        public string exchangekey;
        public bool email_stop1;
        public bool email_stop2;
        public string interfesz;
        public string RID;
        public string szamla_path;
        public string rootpath;
        public string enable;
        public bool AutoOutgoingXml;
        public bool AutoIncomingXml;

        public Company()
        {
            CompanyName = "";
            adoszam = "";
            csopadoszam = "";
            email = "";
            semail = "";
            user = "";
            password = "";
            signkey = "";
            exchangekey = "";
            interfesz = "";
            RID = "";
            szamla_path = "";
            rootpath = "";
            // enable is a string, not a bool, and starts as the text "true".
            enable = "true";
            email_stop1 = false;
            email_stop2 = false;
            AutoOutgoingXml = false;
            AutoIncomingXml = false;

        }
    }
}
