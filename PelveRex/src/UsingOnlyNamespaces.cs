/*
 * Namespaces the client's files import but take nothing from (RealComSaveClass.cs,
 * ChatBarMembersControl.cs and GetServersIpPort_FromProxy.cs):
 * declared empty so those using lines resolve.
 */
namespace CommonLib.DBHelper { }
namespace MelsaRia.RealControl { }
namespace MelsaRia.RealComVScrollBar { }
namespace RealTimeCloudMeeting.Rules { }
namespace PelbeRia.Module { }
namespace NetWorkService { }
namespace UdpNetWorkService { }
