// Other names of one class: each resolves to the fullest, so that call sites stay as written.
global using USBHelper = USBCommon.USBHelper;
