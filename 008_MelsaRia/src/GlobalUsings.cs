// Other names of one skin class, shared by both programs: each resolves to the fullest.
global using CloudRealPanel = PelveRex.userControl.CloudRealPanel;
