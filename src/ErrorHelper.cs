/*
 * Maps an S7.Net ErrorCode to a short Chinese description, which PlcClient.DoConnect puts in front
 * of the exception message when opening the connection throws a PlcException.
 */
using S7.Net;

namespace Com.VelraNix
{
    class ErrorHelper
    {

        public static string GetCodeNameByCn(ErrorCode emError)
        {
            // Codes with no case below keep this default text, because each case only replaces the
            // string and nothing is thrown.
            string strResult = "无错误";
            switch (emError)
            {
                case ErrorCode.WrongCPU_Type:
                    strResult = "CPU型号有误";
                    break;
                case ErrorCode.ConnectionError:
                    strResult = "连接有误";
                    break;
                case ErrorCode.IPAddressNotAvailable:
                    strResult = "IP地址无效";
                    break;
                case ErrorCode.WrongVarFormat:
                    strResult = "参数类型有误";
                    break;
                case ErrorCode.WrongNumberReceivedBytes:
                    strResult = "参数位置传入有误";
                    break;
                case ErrorCode.SendData:
                    strResult = "发送数据有误";
                    break;
                case ErrorCode.ReadData:
                    strResult = "读取数据有误";
                    break;
                case ErrorCode.WriteData:
                    strResult = "写入数据有误";
                    break;

            }
            return strResult;
        }
    }
}
