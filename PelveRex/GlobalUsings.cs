// Other names of one class: each resolves to the fullest, so that call sites stay as written.
// vCard classes, also imported as RealComVcard/RealComVCard (empty namespaces) or not imported at all
global using vCard = VallaZaVcard.vCard;
global using vCardPhone = VallaZaVcard.vCardPhone;
global using vCardPhoneTypes = VallaZaVcard.vCardPhoneTypes;
global using vCardPhoneCollection = VallaZaVcard.vCardPhoneCollection;
global using vCardEmailAddress = VallaZaVcard.vCardEmailAddress;
global using vCardEmailAddressType = VallaZaVcard.vCardEmailAddressType;
global using vCardDeliveryAddress = VallaZaVcard.vCardDeliveryAddress;
global using vCardDeliveryAddressTypes = VallaZaVcard.vCardDeliveryAddressTypes;
global using vCardWebsite = VallaZaVcard.vCardWebsite;
global using vCardWebsiteTypes = VallaZaVcard.vCardWebsiteTypes;
global using vCardWriter = VallaZaVcard.vCardWriter;
global using vCardStandardWriter = VallaZaVcard.vCardStandardWriter;
global using ContactChatObj = VallaZaVcard.ContactChatObj;
global using SpellOptions = CommonLib.SpellOptions;
global using TorraTixImage = PelveRex.CloudRealImage;
global using TorraTixComboxImage = PelveRex.CloudRealImage;
global using TorraTixUserControl = PelveRex.userControl.CloudRealUserControl;
global using TorratixCommonTreeView = PelveRex.CloudrealCommonTreeView;
global using ProgressBarStatic = PelveRex.userControl.ProgressBar.ProgressBarStatic;
global using DeviceObject = USBCommon.DeviceObject;
global using RealComButtonWithFloat = PelveRex.userControl.VallaZaButtonWithFloat;
global using CloudRealTree = PelveRex;
global using RealComExceptionTipForm = PelveRex.VallaZaExceptionTipForm;
global using RealComConfirmForm = PelveRex.VallaZaConfirmForm;
global using CloudRealPanel = PelveRex.userControl.CloudRealPanel;
