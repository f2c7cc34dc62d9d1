using Com.VelraNix;
using System;

namespace Com.VelraNix.Example
{
    /// <summary>
    /// Registers a PLC by CPU name and IP, then connects, reconnects and disconnects it
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            PlcManager.Instance.AddClient(1, args[0], args[1]);
            PlcClient client = PlcManager.Instance.ClientMap[1];

            Print("DoConnect", client.DoConnect(), client);
            Print("DoReConnect", client.DoReConnect(), client);
            client.DoDisConnect();
            Console.WriteLine($"DoDisConnect: IsConnected {client.IsConnected}");
        }

        /// <summary>
        /// Prints a call's result and whether the client is connected
        /// </summary>
        private static void Print(string call, ResultVm result, PlcClient client)
        {
            string message = string.IsNullOrEmpty(result.Message) ? string.Empty : $" Message {result.Message}";
            Console.WriteLine($"{call}: IsSuccess {result.IsSuccess}{message} IsConnected {client.IsConnected}");
        }
    }
}
