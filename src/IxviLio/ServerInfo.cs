/*
 * Holds a server IP string and port number as plain read-write properties with no validation.
 */
using UnityEngine;

namespace IxviLio
{
    /// <summary>
    /// 서버 정보를 저장하기 위한 클래스
    /// </summary>
    public class ServerInfo
    {
        public string server_ip { get { return server_ip_; } set { server_ip_ = value; } }
        /// <summary>
        /// Port accepts any int, including negative or out-of-range values.
        /// </summary>
        public int server_port { get { return server_port_; } set { server_port_ = value; } }

        private string server_ip_;
        private int server_port_;
    }
}
