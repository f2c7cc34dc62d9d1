/*
 * Wraps one S7.Net Plc built from a ConnectParamVm and reports opening the connection as a
 * ResultVm instead of letting the exception escape. The constructor only builds the Plc object,
 * and nothing touches the network until DoConnect calls Open. DoReConnect closes the current
 * object, builds a fresh one from the stored parameters and then reuses DoConnect, so
 * _connectParam is the only source for rebuilding.
 */
using S7.Net;
using System;

namespace Com.VelraNix
{
    /// <summary>
    /// PLC客户端
    /// </summary>
    public class PlcClient
    {
        /// <summary>
        /// PLC连接对象
        /// </summary>
        private Plc _plc;
        /// <summary>
        /// Kept so DoReConnect can rebuild the Plc with the same CPU type, address, rack and slot.
        /// </summary>
        private ConnectParamVm _connectParam;
        public Plc Plc
        {
            get
            {
                return _plc;
            }
        }
        /// <summary>
        /// 是否已经连接
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // Before any Plc exists this reports false instead of dereferencing null.
                if (_plc == null)
                {
                    return false;
                }
                return _plc.IsConnected;
            }
        }


        /// <summary>
        /// 构造方法：连接PLC
        /// </summary>
        /// <param name="param">连接参数对象</param>
        public PlcClient(ConnectParamVm param)
        {
            _connectParam = param;
            _plc = new Plc(param.Cpu, param.Ip, param.Rack, param.Slot);
        }
        /// <summary>
        /// 进行连接
        /// </summary>
        /// <returns></returns>
        public ResultVm DoConnect()
        {
            ResultVm result = new ResultVm()
            {
                IsSuccess = true,
                Message = string.Empty
            };
            try
            {
                // _plc is null only when DoReConnect failed to build a new Plc.
                if (_plc == null)
                {
                    result.IsSuccess = false;
                    result.Message = "未创建PLC客户端";
                    return result;
                }
                this._plc.Open();
                return result;
            }
            catch (S7.Net.PlcException ex)
            {
                result.IsSuccess = false;
                // For example, a ConnectionError becomes "连接有误," followed by the library's own
                // text.
                result.Message = ErrorHelper.GetCodeNameByCn(ex.ErrorCode) + "," + ex.Message;
            }
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.Message = ex.Message;
            }
            return result;
        }
        /// <summary>
        /// 重新连接
        /// </summary>
        /// <returns></returns>
        public ResultVm DoReConnect()
        {

            DoDisConnect();
            _plc = null;
            // A new Plc object is built instead of reopening the closed one; if its constructor
            // throws, the exception leaves this method uncaught and _plc stays null.
            _plc = new Plc(_connectParam.Cpu, _connectParam.Ip, _connectParam.Rack, _connectParam.Slot);
            return DoConnect();
        }
        /// <summary>
        /// 断开连接
        /// </summary>
        public void DoDisConnect()
        {
            if (this._plc == null)
            {
                return;
            }
            _plc.Close();
        }
        private void DoPublishItem()
        {
            while (true)
            {
            }
        }
    }
}
