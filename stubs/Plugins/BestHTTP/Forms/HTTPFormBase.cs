// Stands in for BestHTTP's HTTPFormBase: the field list and change flag its forms build on.
using System.Collections.Generic;

namespace BestHTTP.Forms
{
    public abstract class HTTPFormBase
    {
        public List<HTTPFieldData> Fields { get; protected set; }

        /// <summary>
        /// Set when a field changes, cleared by a form once it has built its data.
        /// </summary>
        public bool IsChanged { get; protected set; }

        public HTTPFormBase()
        {
            Fields = new List<HTTPFieldData>();
        }

        public virtual void PrepareRequest(HTTPRequest request)
        {
        }

        public abstract byte[] GetData();
    }
}
