/*
 * Holds shared string constants: the success code, the code and message for an ini file failure,
 * and the SEND_ERROR_FILE_PATH name for error reports.
 */
using System.Windows.Forms;

namespace PelveRex
{
    /// <summary>
    /// VallaZa自定义异常类
    /// </summary>
    public class VallaZaExceptionCode
    {
        /// <summary>
        /// 操作成功返回
        /// </summary>
        public const string SUCCESS_CODE = "000000";

        /// <summary>
        /// 操作失败-找不到ini文件
        /// </summary>
        public const string INI_NOT_FOUND_CODE = "10001";
        public const string INI_NOT_FOUND_STRING = "ini文件出错";
        /// <summary>
        /// 发送错误报告的异常文件路径
        /// </summary>
        public const string SEND_ERROR_FILE_PATH = "errorPath";
    }
}
