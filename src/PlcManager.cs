/*
 * Holds a process-wide registry of PlcClient objects keyed by an integer index, reached through
 * the lazily created Instance. AddClient parses a CPU name, builds a ConnectParamVm and stores a
 * new PlcClient but does not open it, so callers fetch the client from ClientMap and call
 * DoConnect themselves. A duplicate index is refused with a failed ResultVm and leaves the
 * existing entry untouched.
 */
using S7.Net;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;

namespace Com.VelraNix
{
    /// <summary>
    /// PlcClient集合的管理类
    /// </summary>
    public class PlcManager
    {
        /// <summary>
        /// PlcManager的实例
        /// </summary>
        private static PlcManager _instance;
        /// <summary>
        /// 被管理的PLC字典集合
        /// </summary>
        private Dictionary<int,PlcClient> _clientMap;
        /// <summary>
        /// 被管理的PLC字典集合
        /// </summary>
        public Dictionary<int,PlcClient> ClientMap
        {
            get
            {
                return _clientMap;
            }
        }
        /// <summary>
        /// 当前PlcManager的实例
        /// </summary>
        public static PlcManager Instance
        {
            get
            {
                // The first read creates the single instance; later reads return the same object
                // and therefore the same map.
                if (_instance == null)
                {
                    _instance = new PlcManager();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Private, so the only way to get a manager is through Instance.
        /// </summary>
        private PlcManager()
        {
            _clientMap = new Dictionary<int, PlcClient>();
        }
        /// <summary>
        /// 添加plc客户端，并进行连接
        /// </summary>
        /// <param name="cpu"></param>
        /// <param name="ip"></param>
        /// <returns></returns>
        public ResultVm AddClient(int index, string cpu, string ip)
        {
            // Uses rack 0 and slot 2, the same defaults as the two-argument ConnectParamVm
            // constructor.
            return AddClient(index, cpu, ip, 0, 2);
        }
        /// <summary>
        /// 添加plc客户端，并进行连接
        /// </summary>
        /// <param name="cpu"></param>
        /// <param name="ip"></param>
        /// <param name="rack"></param>
        /// <param name="slot"></param>
        /// <returns></returns>
        public ResultVm AddClient(int index, string cpu, string ip, Int16 rack, Int16 slot)
        {
            ResultVm result = new ResultVm()
            {
                IsSuccess = true,
                Message = string.Empty
            };
            // Checked before any object is built, so a rejected call changes nothing.
            if ( _clientMap.ContainsKey(index))
            {
                result.IsSuccess = false;
                result.Message = $"已经存在索引[{index}的PLC]";
                return result;
            }

            ConnectParamVm param = new ConnectParamVm()
            {
                Cpu = GetCpuType(cpu),
                Ip = ip,
                Rack = rack,
                Slot = slot

            };
            // The PlcClient constructor only creates the Plc object, so success here means
            // registered, not connected.
            PlcClient client = new PlcClient(param);
            _clientMap.Add(index, client);
            return result;
        }
        private CpuType GetCpuType(string cpuStr)
        {
            // Names are compared after ToUpper, so "s71500" matches "S71500"; any other name,
            // including "S71200" itself, falls back to S71200, and a null name throws on ToUpper.
            CpuType resultCpuType = CpuType.S71200;
            switch (cpuStr.ToUpper())
            {
                case "S71500":
                    resultCpuType = CpuType.S71500;
                    break;
                case "S7200":
                    resultCpuType = CpuType.S7200;
                    break;
                case "S7200SMART":
                    resultCpuType = CpuType.S7200Smart;
                    break;
                case "S7300":
                    resultCpuType = CpuType.S7300;
                    break;
                case "S7400":
                    resultCpuType = CpuType.S7400;
                    break;
                case "LOGO0BA8":
                    resultCpuType = CpuType.Logo0BA8;
                    break;
            }
            return resultCpuType;
        }
    }
}
