/*
 * Describes one Plug and Play hardware entry: its identifying strings, status, vendor and product
 * numbers and class GUID. Because it is a struct, the numeric IDs start at zero and the strings at
 * null until they are filled in.
 */
using System;
using System.Runtime.InteropServices;

namespace USBCommon.USBHelper
{
	public struct PnPEntityInfo
	{
		/// <summary>
		/// 这个值中也包含了VendorID和ProductID，但没有BCD值，使用的是"VID&PID"这种格式
		/// 能使用API直接获取到的字符串
		/// </summary>
		public string PNPDeviceID;
		/// <summary>
		/// 设备名称，这个值与PNPDeviceID是一一对应的
		/// </summary>
		public string Name;
		/// <summary>
		/// 对于USB设备来讲，这个值包含的有VendorID,ProductID，BCD值等
		/// </summary>
		public string Description;
		/// <summary>
		/// 不清楚这个字段的用途
		/// </summary>
		public string Service;
		/// <summary>
		/// 设备状态，"OK"表示成功
		/// </summary>
		public string Status;
		/// <summary>
		/// USB设备的VendorID,初始值为0
		/// </summary>
		public ushort VendorID;
		/// <summary>
		/// USB设备的ProductID,初始值为0
		/// </summary>
		public ushort ProductID;
		/// <summary>
		/// 一个USB设备这个ClassGUID是唯一的，暂时不知道有什么用
		/// </summary>
		public Guid ClassGuid;
	};
}
