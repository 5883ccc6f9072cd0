/*
 * Serializes the form's fields into a flat JSON object mapping each name to its text, UTF-8
 * encoded, and reuses the bytes until the form is marked changed.
 */
using BestHTTP;
using BestHTTP.JSON;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BestHTTP.Forms
{
    public sealed class RawJsonForm : HTTPFormBase
    {
        private byte[] CachedData;

        public RawJsonForm()
            : base()
        {
        }

        public override void PrepareRequest(HTTPRequest request)
        {
            request.SetHeader("Content-Type", "application/json");
        }

        public override byte[] GetData()
        {
            if (this.CachedData != null && !this.IsChanged)
            {
                return this.CachedData;
            }
            else
            {
                // ToDictionary throws ArgumentException if two fields share a name.
                Dictionary<string, string> dictionary = this.Fields.ToDictionary(x => x.Name, x => x.Text);
                string s = Json.Encode(dictionary);
                // Clearing the flag lets later calls return CachedData without re-encoding.
                this.IsChanged = false;
                return this.CachedData = Encoding.UTF8.GetBytes(s);
            }
        }
    }
}
