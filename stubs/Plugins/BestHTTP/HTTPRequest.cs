// Stands in for BestHTTP's HTTPRequest (not the game's own HTTPRequest): only the headers a form sets.
using System.Collections.Generic;

namespace BestHTTP
{
    public class HTTPRequest
    {
        public Dictionary<string, string> Headers = new Dictionary<string, string>();

        /// <summary>
        /// Replaces any value the header had.
        /// </summary>
        public void SetHeader(string name, string value)
        {
            Headers[name] = value;
        }
    }
}
