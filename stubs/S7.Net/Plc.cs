// Stand-in for the S7.Net library (NuGet S7netplus, not served here): only the members that
// src/ uses. Plc.Open opens a plain TCP connection to port 102 of the IP.
using System;
using System.Net;
using System.Net.Sockets;

namespace S7.Net
{
    /// <summary>
    /// CPU types of the S7 family
    /// </summary>
    public enum CpuType
    {
        S7200,
        Logo0BA8,
        S7200Smart,
        S7300,
        S7400,
        S71200,
        S71500
    }

    /// <summary>
    /// Error codes carried by a PlcException
    /// </summary>
    public enum ErrorCode
    {
        WrongCPU_Type,
        ConnectionError,
        IPAddressNotAvailable,
        WrongVarFormat,
        WrongNumberReceivedBytes,
        SendData,
        ReadData,
        WriteData
    }

    /// <summary>
    /// An error of the connection to a PLC
    /// </summary>
    public class PlcException : Exception
    {
        /// <summary>
        /// What kind of error it is
        /// </summary>
        public ErrorCode ErrorCode { get; }

        public PlcException(ErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }
    }

    /// <summary>
    /// A connection to one PLC
    /// </summary>
    public class Plc
    {
        /// <summary>
        /// The ISO-on-TCP port of an S7 PLC
        /// </summary>
        private const int Port = 102;
        private readonly string _ip;
        private TcpClient _tcpClient;

        /// <summary>
        /// True while the connection is open
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return _tcpClient != null && _tcpClient.Connected;
            }
        }

        /// <summary>
        /// Only the IP is kept: the plain TCP connection of this stand-in needs no CPU, rack or slot
        /// </summary>
        public Plc(CpuType cpu, string ip, Int16 rack, Int16 slot)
        {
            _ip = ip;
        }

        /// <summary>
        /// Connects by TCP to port 102 of the IP
        /// </summary>
        public void Open()
        {
            IPAddress address;
            if (!IPAddress.TryParse(_ip, out address))
            {
                throw new PlcException(ErrorCode.IPAddressNotAvailable, $"'{_ip}' is not an IP address");
            }
            TcpClient tcpClient = new TcpClient(address.AddressFamily);
            try
            {
                tcpClient.Connect(address, Port);
            }
            catch (SocketException ex)
            {
                tcpClient.Dispose();
                throw new PlcException(ErrorCode.ConnectionError, ex.Message);
            }
            Close();
            _tcpClient = tcpClient;
        }

        /// <summary>
        /// Closes the connection; does nothing when none is open
        /// </summary>
        public void Close()
        {
            if (_tcpClient != null)
            {
                _tcpClient.Dispose();
                _tcpClient = null;
            }
        }
    }
}
