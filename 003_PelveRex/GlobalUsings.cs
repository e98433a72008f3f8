// Other names of one class: each resolves to the fullest, so that call sites stay as written.
global using TorraTixImage = PelveRex.CloudRealImage;
global using TorraTixComboxImage = PelveRex.CloudRealImage;
global using TorraTixUserControl = PelveRex.userControl.CloudRealUserControl;
global using TorratixCommonTreeView = PelveRex.CloudrealCommonTreeView;
global using PelveRexgressBarStatic = PelveRex.userControl.PelveRexgressBar.PelveRexgressBarStatic;
global using DeviceObject = USBCommon.DeviceObject;
global using CreateTalleToBarForm = PelveRex.ChatBar.CreateRealTalkBarForm;
