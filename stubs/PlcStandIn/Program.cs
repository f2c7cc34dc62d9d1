// Stand-in for a Siemens S7 PLC, a device: it listens on port 102 of the address given as its
// argument (127.0.0.1 when none is given), prints a line for each connection that it accepts,
// and holds those connections open until they end or the program is stopped.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace PlcStandIn
{
    /// <summary>
    /// The PLC stand-in's program
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The ISO-on-TCP port of an S7 PLC
        /// </summary>
        private const int Port = 102;

        public static void Main(string[] args)
        {
            IPAddress address = IPAddress.Parse(args.Length > 0 ? args[0] : "127.0.0.1");
            TcpListener listener = new TcpListener(address, Port);
            listener.Start();
            Console.WriteLine($"PLC stand-in listening on {address}:{Port}");
            while (true)
            {
                Socket connection = listener.AcceptSocket();
                Console.WriteLine($"Accepted connection from {connection.RemoteEndPoint}");
                Task.Run(() => Hold(connection));
            }
        }

        /// <summary>
        /// Holds a connection open until the other side ends it
        /// </summary>
        private static void Hold(Socket connection)
        {
            byte[] buffer = new byte[1024];
            try
            {
                while (connection.Receive(buffer) > 0)
                {
                }
            }
            catch (SocketException)
            {
            }
            Console.WriteLine($"Connection from {connection.RemoteEndPoint} ended");
            connection.Dispose();
        }
    }
}
