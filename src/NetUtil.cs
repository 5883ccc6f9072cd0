using System;
using System.Net;
using System.Net.Sockets;

public static class NetUtil
{
    /// <summary>
    /// Turns a server address and port into "scheme://IPv4:port/", ready for API paths to be
    /// appended, e.g. ("http://127.0.0.1", "8184") gives "http://127.0.0.1:8184/". A host name is
    /// looked up first. An empty or unreadable address (such as "http://" of an empty manual IP),
    /// or a host that cannot be looked up, gives an empty string.
    /// </summary>
    public static string ResolveIPv4Address(string url, string port)
    {
        Uri uri = null;
        if (string.IsNullOrEmpty(url) || Uri.TryCreate(url, UriKind.Absolute, out uri) == false)
        {
            return string.Empty;
        }

        IPAddress address = null;

        if (IPAddress.TryParse(uri.Host, out address) == false)
        {
            try
            {
                address = Array.Find(Dns.GetHostAddresses(uri.Host), hostAddress => hostAddress.AddressFamily == AddressFamily.InterNetwork);
            }
            catch (SocketException)
            {
                address = null;
            }

            if (address == null)
            {
                return string.Empty;
            }
        }

        return uri.Scheme + "://" + address + ":" + port + "/";
    }
}
