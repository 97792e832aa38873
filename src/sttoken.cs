using System;

namespace galrarel
{
    /// <summary>
    /// Result of one tokenExchange call. A struct, because GetToken starts from default(sttoken)
    /// and fills only what it got: tokenexch is NAV's encodedExchangeToken as received (null when
    /// there is none), kezdete and vege its validity, hibauzenet the error text on failure.
    /// </summary>
    public struct sttoken
    {
        public string tokenexch;
        public DateTime kezdete;
        public DateTime vege;
        public string hibauzenet;
    }
}
