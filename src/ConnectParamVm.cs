using S7.Net;
using System;

namespace Com.VelraNix
{
    /// <summary>
    /// PLC连接参数信息
    /// </summary>
    public class ConnectParamVm
    {
        /// <summary>
        /// Cpu类型
        /// </summary>
        public CpuType Cpu { get; set; }
        /// <summary>
        /// Ip地址
        /// </summary>
        public string Ip { get; set; }
        /// <summary>
        /// Rack机架号
        /// </summary>
        public Int16 Rack { get; set; }
        /// <summary>
        /// Slot插槽号
        /// </summary>
        public Int16 Slot { get; set; }
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public ConnectParamVm(){}
        /// <summary>
        /// 带参数的构造函数
        /// </summary>
        /// <param name="cpu"></param>
        /// <param name="ip"></param>
        public ConnectParamVm(CpuType cpu, string ip)
        {
            // Only the CPU and IP are supplied here; rack 0 and slot 2 are fixed, matching the
            // defaults PlcManager.AddClient passes.
            Cpu = cpu;
            Ip = ip;
            // The parameterless constructor leaves Rack and Slot at 0, so the two constructors
            // give different slots.
            Rack = 0;
            Slot = 2;
        }
    }
}
