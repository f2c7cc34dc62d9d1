/*
 * Checks PlcManager and PlcClient against a local TCP listener that takes the PLC's place. The
 * tests cover registering by index, connecting, reconnecting and disconnecting. Tests that need an
 * accepted connection get the listener from ListenAsPlc and dispose it through using, which frees
 * port 102 for the next test. Tests that open a connection close it before they end.
 */
using Com.VelraNix;
using S7.Net;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Com.VelraNix.Tests
{
    /// <summary>
    /// The jobs of PlcManager and PlcClient, with a TcpListener on 127.0.0.1 port 102 as the PLC.
    /// They share port 102 and PlcManager.Instance, so they stay in one class and run one after
    /// another; each test takes its own index.
    /// </summary>
    public class PlcTests
    {
        private const string Ip = "127.0.0.1";

        private static TcpListener ListenAsPlc()
        {
            // Loopback matches Ip, and 102 is the port that Plc.Open connects to.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 102);
            listener.Start();
            return listener;
        }

        [Fact]
        public void AddClientRegistersByIndexWithoutConnecting()
        {
            // The lowercase CPU name is expected to be accepted as well.
            ResultVm result = PlcManager.Instance.AddClient(1, "s71500", Ip);
            ResultVm withRackAndSlot = PlcManager.Instance.AddClient(2, "S7300", Ip, 0, 1);

            Assert.True(result.IsSuccess);
            Assert.Equal(string.Empty, result.Message);
            Assert.True(withRackAndSlot.IsSuccess);
            // AddClient only registers, so neither client is connected and no listener is needed.
            Assert.False(PlcManager.Instance.ClientMap[1].IsConnected);
            Assert.False(PlcManager.Instance.ClientMap[2].IsConnected);
        }

        [Fact]
        public void AddClientRefusesAnIndexAlreadyUsed()
        {
            PlcManager.Instance.AddClient(3, "S71200", Ip);
            PlcClient first = PlcManager.Instance.ClientMap[3];

            // Reusing index 3 must fail and leave the first client in the map.
            ResultVm result = PlcManager.Instance.AddClient(3, "S7400", Ip);

            Assert.False(result.IsSuccess);
            Assert.Equal("已经存在索引[3的PLC]", result.Message);
            Assert.Same(first, PlcManager.Instance.ClientMap[3]);
        }

        [Fact]
        public void DoConnectOpensThePlc()
        {
            using TcpListener listener = ListenAsPlc();
            PlcManager.Instance.AddClient(4, "S71500", Ip);
            PlcClient registered = PlcManager.Instance.ClientMap[4];
            // A client built directly from ConnectParamVm, without registering, is expected to
            // connect the same way; the listener accepts both connections.
            PlcClient direct = new PlcClient(new ConnectParamVm(CpuType.S71500, Ip));

            ResultVm registeredResult = registered.DoConnect();
            ResultVm directResult = direct.DoConnect();

            Assert.True(registeredResult.IsSuccess);
            Assert.True(registered.IsConnected);
            Assert.True(directResult.IsSuccess);
            Assert.True(direct.IsConnected);
            registered.DoDisConnect();
            direct.DoDisConnect();
        }

        [Fact]
        public void DoConnectGivesTheChineseTextOfTheErrorCode()
        {
            // With no listener started, the connection is refused (ConnectionError), and
            // "not-an-ip" fails IP parsing (IPAddressNotAvailable); each message should begin with
            // the prefix for its error code.
            ResultVm refused = new PlcClient(new ConnectParamVm(CpuType.S71500, Ip)).DoConnect();
            ResultVm notAnAddress = new PlcClient(new ConnectParamVm(CpuType.S71500, "not-an-ip")).DoConnect();

            Assert.False(refused.IsSuccess);
            Assert.StartsWith("连接有误,", refused.Message);
            Assert.False(notAnAddress.IsSuccess);
            Assert.StartsWith("IP地址无效,", notAnAddress.Message);
        }

        [Fact]
        public void DoReConnectClosesTheOldPlcAndOpensANewOne()
        {
            using TcpListener listener = ListenAsPlc();
            PlcClient client = new PlcClient(new ConnectParamVm(CpuType.S71500, Ip));
            client.DoConnect();
            // The first Plc is kept so that it can be checked after the reconnect.
            Plc old = client.Plc;

            ResultVm result = client.DoReConnect();

            Assert.True(result.IsSuccess);
            Assert.True(client.IsConnected);
            Assert.NotSame(old, client.Plc);
            Assert.False(old.IsConnected);
            client.DoDisConnect();
        }

        [Fact]
        public void DoDisConnectClosesAndTheSamePlcOpensAgain()
        {
            using TcpListener listener = ListenAsPlc();
            PlcClient client = new PlcClient(new ConnectParamVm(CpuType.S71500, Ip));
            // Disconnecting before any connect is expected not to fail.
            client.DoDisConnect();
            client.DoConnect();
            Plc plc = client.Plc;

            client.DoDisConnect();
            Assert.False(client.IsConnected);

            Assert.True(client.DoConnect().IsSuccess);
            Assert.True(client.IsConnected);
            // Unlike DoReConnect, connecting again after a disconnect reuses the same Plc object.
            Assert.Same(plc, client.Plc);
            client.DoDisConnect();
        }
    }
}
