/*
 * Runs the main window's two network links: a local socket `c` to the phone side and a chat-server
 * socket, which can be opened directly or through a stored proxy. `connectSocket` opens either
 * link. For the phone it first does a one-byte version handshake, then hands the socket to
 * `sendPacketToMobileServer` and to every panel. `WaitForChatResponse` and `WaitForResponse` are
 * blocking receive loops on their own threads. Each reads a 9-byte header, takes a length from its
 * last four bytes, reads that many body bytes and passes the joined frame to `pickUpAnswer` or
 * `convertPacketToDo`. Shared flags such as `isLocalConnect_`, `isConnect_`, `isOffLineByUser` and
 * `isLoginNoPassword` are polled by the loops and set by the UI methods, which switch the form
 * between init (state 1), main (state 2) and lock (state 3) layouts and use `Invoke` to reach the
 * UI thread. Defining DEBUG here keeps this file's `Debug.Assert` calls compiled in.
 */
#define DEBUG

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using PelveRex;
using PelveRex.ChatBar;
using PelveRex.RealTipForm;
using MelsaRia.VallaZaForm;
using PelveRex.userControl;
using VallaZaVcard;
using Timer = System.Timers.Timer;
using System.Diagnostics;

namespace PelveRex
{
    /// <summary>
    /// 主窗体文件.
    /// 同时处理默认的手机通讯
    /// </summary>
    public partial class Form1 : VallaZaMainBaseForm
    {
        /// <summary>
        /// Chooses the link by reference: the phone branch connects `c`, sends the version packet
        /// and checks the reply. The chat branch connects `chatServer`, directly or through the
        /// first stored proxy. Each branch returns at once if its link is already marked up. A host
        /// string that is not a literal IP address (`FormatException`) or a null host
        /// (`ArgumentNullException`) is swallowed by the outer catches, so callers learn the
        /// outcome only from the state flags.
        /// </summary>
        private void connectSocket(string host, int port, Socket cs)
        {
            //判断是否是本地adb.
            try
            {
                IPAddress ip = IPAddress.Parse(host);
                IPEndPoint ep = new IPEndPoint(ip, port);
                // Only the very object held in field `c` selects the phone branch. Any other
                // argument, null included, goes to the chat branch, which then works on the
                // `chatServer` field and not on `cs`.
                if (cs == c)//socket连接是本地
                {
                    // The phone link is already up, so nothing is reconnected or re-announced to
                    // the panels.
                    if (isLocalConnect_)
                    {
                        return;
                    }
                    try
                    {
                        c.Connect(ep);
                        // Nine-byte handshake packet sent as it stands. The phone side must answer
                        // with a single byte, checked below.
                        byte[] versionPacket = new byte[9] { 2, 0, 2, 0, 0, 0, 0, 0, 0 };
                        byte[] versionRecvPacket;
                        //current version:2
                        try
                        {
                            c.Send(versionPacket);
                        }
                        catch (Exception err)
                        {
                            // A send failure is rethrown out of this try, so the handshake cleanup
                            // below does not run. A `SocketException` lands in the connect-failure
                            // handler further down, which also moves the port.
                            throw err;
                        }
                        try
                        {
                            versionRecvPacket = new byte[1];
                            // Blocks until data arrives; only the first byte of the reply is
                            // looked at.
                            c.Receive(versionRecvPacket);
                            // Any reply byte other than 6 counts as a version mismatch. The
                            // message "versionError" is what the catch below uses to tell this
                            // case apart from a failed receive.
                            if (versionRecvPacket[0] != 6)
                            {
                                throw new Exception("versionError");
                            }
                        }
                        catch (Exception eee)
                        {
                            // Every handshake failure closes the socket, marks the link down and
                            // lowers `initMobileCount` by one. Only the version mismatch also sets
                            // `IsNeedUpdateAPK`.
                            initMobileCount--;
                            c.Close();
                            isLocalConnect_ = false;
                            sendPacketToMobileServer.IsConnectMobile = isLocalConnect_;
                            if (eee.Message == "versionError")
                            {
                                IsNeedUpdateAPK = true;
                            }
                            return;
                        }
                        // The link is marked up before the socket is handed out. The same
                        // `sendPacketToMobileServer` instance then goes to every panel, so all of
                        // them write through this one socket.
                        isLocalConnect_ = true;
                        doCacheLoginByMobileThread(false);
                        sendPacketToMobileServer.MoblieServerSocket = c;
                        sendPacketToMobileServer.IsConnectMobile = true;
                        messagePanelControl.SendPacketToMobileServer = sendPacketToMobileServer;
                        contactlistPanel.SendPacketToMobileServer = sendPacketToMobileServer;
                        messageChatModeControl.SendPacketToMobileServer = sendPacketToMobileServer;
                        localContactlistPanel.SendPacketToMobileServer = sendPacketToMobileServer;
                        callAllModeControl.SendPacketToMobileServer = sendPacketToMobileServer;
                        callCallModeControl.SendPacketToMobileServer = sendPacketToMobileServer;
                        callReceivedModeControl.SendPacketToMobileServer = sendPacketToMobileServer;
                        callUnReceivedModeControl.SendPacketToMobileServer = sendPacketToMobileServer;
                        recentlyControlPanel.SendPacketToMobileServer = sendPacketToMobileServer;
                        // With `isNeedPopup` true, a later failed connect here does not run the
                        // disconnect handling a second time.
                        isNeedPopup = true;
                        SetModifyConForm_CannotModifyInfo(true);
                        if (top != null)
                        {
                            top.SetTopTotleLabel(true);
                        }
                        // The lock timer, started by `mobileSocketConnectDownTodo` when the phone
                        // dropped, is stopped because the phone is back.
                        goToLockTimer.Stop();
                        sendPacketToMobileServer.sendGetIMSIPacket();  //获取imsi
                        // Only the first successful connect after start, or after
                        // `FreshAllMobileDate` resets `isFirstConnect` for an offline phone
                        // change, advances the init panel and asks for the full contact list.
                        if (isFirstConnect)
                        {
                            initControl.freshOnPanelForNext(1);
                            sendPacketToMobileServer.sendContactListPacket();
                            isFirstConnect = false;
                        }
                    }
                    catch (SocketException socketse)
                    {
                        // A failed phone connect marks the link down in the form and in the
                        // sender, and updates the top bar if it exists.
                        isLocalConnect_ = false;
                        sendPacketToMobileServer.IsConnectMobile = isLocalConnect_;
                        if (top != null)
                        {
                            top.SetTopTotleLabel(false);
                        }
                        // `isNeedPopup` is false only after `WaitForResponse` lost the link on an
                        // exception. The first failed reconnect then runs the full disconnect
                        // handling once, and setting the flag back to true keeps later failures
                        // quiet.
                        if (!isNeedPopup)
                        {
                            mobileSocketConnectDownTodo();
                        }
                        isNeedPopup = true;
                        // When the exception text contains the refusal word searched for here, the
                        // port for the next attempt changes.
                        if (socketse.ToString().IndexOf("拒绝") > 0)
                        {
                            TextLog.GetInstance().WriteLog("端口被占用" + socketse);
                            // The port goes up by one per refused attempt and wraps from 65000
                            // back to 10000. Example: 64999 becomes 65000, the next refusal gives
                            // 10000, then 10001.
                            if (androidConnectPort == 65000)
                            {
                                androidConnectPort = 10000;
                            }
                            else
                            {
                                androidConnectPort++;
                            }
                        }
                    }
                    
                }
                else
                {
                    // Chat branch: an already connected server link is left alone.
                    if (isConnect_)
                    {
                        return;
                    }
                    try
                    {
                        // Without a proxy the existing `chatServer` socket connects straight to
                        // `ep`. With a proxy the stored entries are read and, if at least one
                        // exists, `chatServer` is replaced by a socket that
                        // `Common_s.GetProxySocket` builds to host and port.
                        if (!Common_s.IsProxy)
                        {
                            chatServer.Connect(ep);
                        }
                        else
                        {
                            NetWorkProxy.CNetWorkConfig.GetIntance().CreateDataBase();
                            ArrayList _proxyArr = NetWorkProxy.CNetWorkConfig.GetIntance().ReadFile();
                            if (_proxyArr.Count > 0)
                            {
                                // Only the first stored entry is used. Its target is overwritten
                                // with `host` and `AddressType` 1, and its integer `Type` is
                                // turned into the `ProxyType` enum for the call.
                                NetWorkProxy.ProxyInfo _proxy = (NetWorkProxy.ProxyInfo)_proxyArr[0];
                                _proxy.Address = host;
                                _proxy.AddressType = 1;
                                NetWorkProxy.ProxyInfo.ProxyType _type = (NetWorkProxy.ProxyInfo.ProxyType)Enum.ToObject(typeof(NetWorkProxy.ProxyInfo.ProxyType), _proxy.Type);
                                chatServer = Common_s.GetProxySocket(_type, _proxy.ProxyAddress, _proxy.ProxyPort, host, port, null);
                            }
                            
                        }
                        // The sender gets the same socket the receive loop reads from, and
                        // `IsConnect` then marks the server link up.
                        sendPacketToChatServer.ChatServerSocket = chatServer;
                        IsConnect = true;
                        // A reconnect after the user had gone offline wakes `WaitForChatResponse`
                        // through `myResetChatServerEvent`. If a login had already succeeded, it
                        // repeats it with `requestState`.
                        if (isOffLineByUser)
                        {
                            chatServerThreadOn = true;
                            myResetChatServerEvent.Set();
                            if (isLoginSuccessed)
                            {
                                loginPanel.reConnctServerLogin(requestState);
                            }
                        }
                        isOffLineByUser = false;
                        // A reconnect after a server-side drop does the same wake-up and re-login
                        // and tells the user the server is back. Both flags are cleared
                        // afterwards, so this happens once per reconnect.
                        if (forcedDownLineByServer)
                        {
                            PopUpConnectMobileMessageBox("已连接服务器!");
                            chatServerThreadOn = true;
                            myResetChatServerEvent.Set();
                            if (isLoginSuccessed)
                            {
                                loginPanel.reConnctServerLogin(requestState);
                            }
                        }
                        forcedDownLineByServer = false;
                    }
                    catch (Exception)
                    {
                        // Any chat connect failure drops `chatServer` to null. The offline-mode
                        // dialog appears only while `isChallageToConnectServer` is set, and the
                        // flag is cleared first, so it is shown once.
                        IsConnect = false;
                        chatServer = null;
                        if (isChallageToConnectServer)
                        {
                            isChallageToConnectServer = false;
                            VallaZaExceptionTipForm f = new VallaZaExceptionTipForm("无法连接服务器，只能以离线模式进入!");
                            f.ShowDialog();
                        }
                    }
                }
            }
            catch (FormatException)
            {
            }
            catch (ArgumentNullException)
            {
            }
            catch (SocketException)
            {
            }
        }

        private void WaitForSendToChatResponse()
        {
            // Endless worker with no exit condition. Each pass waits for
            // `myResetSendToChatServerEvent`, gathers the phone numbers of the cached vCards and
            // sends them to the chat server in one query.
            while (true)
            {
                myResetSendToChatServerEvent.WaitOne();
                ArrayList listVC = new ArrayList();
                foreach (DictionaryEntry de in htVcards)
                {
                    vCard card = de.Value as vCard;
                    string strPhoneNum = "";

                    strPhoneNum = PelbeRia.Common.getPhoneNumberFromVcard(card);
                    // Only numbers exactly 11 characters long are sent. A result of 10 or 12
                    // characters, or an empty one, is skipped.
                    if (strPhoneNum.Length == 11)
                    {
                        listVC.Add(strPhoneNum);
                    }
                }
                // The `ArrayList` is copied into a `string` array in the same order, because the
                // send call takes an array.
                string[] phoneNumbers = new string[listVC.Count];
                for (int isin = 0; isin < listVC.Count; isin++)
                {
                    phoneNumbers[isin] = (string)listVC[isin];
                }
                sendPacketToChatServer.sendPacketQueryIsReal(phoneNumbers, true);
            }

        }

        //服务器端socket接受消息
        private void WaitForChatResponse()
        {
            // The outer loop parks on `myResetChatServerEvent` until `connectSocket` signals it.
            // The inner loop then reads frames while `chatServerThreadOn` holds;
            // `ChangeMobilePhoneConnectTodo` clears that flag to send the thread back to waiting.
            while (chatReceiveLoopRunning)
            {
                myResetChatServerEvent.WaitOne();
                while (chatServerThreadOn)
                {
                    try
                    {
                        // Every frame starts with a fixed 9-byte header. A fresh buffer each pass
                        // keeps bytes of an abandoned header out of the next frame.
                        byte[] firstRecvPacket = new byte[9];
                        // While the user has chosen offline, the loop only polls every 100 ms and
                        // never touches the socket.
                        if (isOffLineByUser)
                        {
                            Thread.Sleep(100);
                            continue;
                        }
                        // With the link down, a normal login reconnects on its own every 500 ms. A
                        // password-less login only waits 1 s per pass and never reconnects from
                        // here.
                        if (!isConnect_)
                        {
                            if (isLoginNoPassword)
                            {
                                Thread.Sleep(1000);
                                continue;
                            }
                            reconnectTochatServer();
                            Thread.Sleep(500);
                            continue;
                        }//----socket断开则尝试重连
                        int bytes;
                        // `Socket.Receive` may return fewer bytes than asked, so the offset and
                        // remaining count advance until all 9 header bytes are in. Example: a
                        // first read of 4 bytes leaves offset 4 and 5 to read, and the next call
                        // asks for exactly those 5.
                        int firstNotReadBytes = 9;
                        int firstOffset = 0;
                        while (true)
                        {
                            try
                            {
                                bytes = chatServer.Receive(firstRecvPacket, firstOffset, firstNotReadBytes, SocketFlags.None);
                            }
                            catch (SocketException ex)
                            {
                                // Receive errors are handled by mode. In password-less login only
                                // `IsConnect` drops. In a normal login the user is told and
                                // `modifyOnlineStateByServerException` tears the link down, unless
                                // the user had chosen offline, in which case `modifyOnlineState`
                                // applies the requested state.
                                if (!isLoginNoPassword)
                                {
                                    if (!isOffLineByUser)
                                    {
                                        IsConnect = false;
                                        onlineState = (int)Common_s.OnlineState.Offline;
                                        PopUpConnectMobileMessageBox("与服务器断开连接，请检查网络连接状态!");
                                        TextLog.GetInstance().WriteLog("与服务器断开连接，请检查网络连接状态!1" + ex.ToString());
                                        modifyOnlineStateByServerException();
                                    }
                                    else
                                    {
                                        modifyOnlineState();
                                    }

                                }
                                else
                                {
                                    IsConnect = false;
                                }
                                break;
                            }
                            // A zero-byte read means the server closed the connection. It is
                            // handled like an error, but without the message box.
                            if (bytes == 0)
                            {
                                if (!isLoginNoPassword)
                                {
                                    if (!isOffLineByUser)
                                    {
                                        IsConnect = false;
                                        onlineState = (int)Common_s.OnlineState.Offline;
                                        TextLog.GetInstance().WriteLog("与服务器断开连接，请检查网络连接状态!bytes==0");
                                        modifyOnlineStateByServerException();
                                    }
                                    else
                                    {
                                        modifyOnlineState();
                                    }

                                }
                                else
                                {
                                    IsConnect = false;
                                }
                                break;
                            }
                            if (firstNotReadBytes == bytes)
                            {
                                firstNotReadBytes -= bytes;
                                break;
                            }
                            else
                            {
                                firstOffset += bytes;
                                firstNotReadBytes -= bytes;
                            }
                        }
                        // The remaining count stays above zero only after a break on error or
                        // close, so a partial header is never parsed.
                        if (firstNotReadBytes == 0)
                        {
                            // Only headers whose first byte is 2 are parsed; any other header is
                            // dropped without reading a body.
                            if (firstRecvPacket[0] == 2)
                            {
                                byte[] dataSizeByte = new byte[4];
                                // Header bytes 5 to 8 hold the body length, most significant byte
                                // first. Reversing them before `BitConverter` gives that value on
                                // a little-endian machine. Example: 00 00 01 2C gives 300, so 300
                                // body bytes follow.
                                Array.Copy(firstRecvPacket, 5, dataSizeByte, 0, 4);
                                int dataSize = 0;
                                try
                                {
                                    dataSize = BitConverter.ToInt32(dataSizeByte.Reverse().ToArray(), 0);
                                }
                                catch (Exception)
                                {
                                }
                                // A negative length, which comes from a first length byte of 0x80
                                // or more, ends the link the same way a receive error does. The
                                // upper bound keeps `dataSize + 9` from overflowing. `continue`
                                // then goes back to the offline and reconnect checks.
                                if (dataSize < 0 || dataSize > int.MaxValue - 9)
                                {
                                    TextLog.GetInstance().WriteLog("数据包长度无效:" + dataSize);
                                    if (!isLoginNoPassword)
                                    {
                                        if (!isOffLineByUser)
                                        {
                                            IsConnect = false;
                                            onlineState = (int)Common_s.OnlineState.Offline;
                                            modifyOnlineStateByServerException();
                                        }
                                        else
                                        {
                                            modifyOnlineState();
                                        }
                                    }
                                    else
                                    {
                                        IsConnect = false;
                                    }
                                    continue;
                                }
                                // A length of zero means the header alone is the whole packet.
                                if (dataSize != 0)
                                {
                                    byte[] secondRecvPacket = new byte[dataSize];
                                    int secondBytes = 0;
                                    int secondNotReadBytes = dataSize;
                                    int secondOffset = 0;
                                    while (true)
                                    {
                                        try
                                        {
                                            // Same partial-read loop as for the header, filling
                                            // `secondRecvPacket` until all `dataSize` bytes are
                                            // in.
                                            secondBytes = chatServer.Receive(secondRecvPacket, secondOffset, secondNotReadBytes, SocketFlags.None);
                                        }
                                        catch (SocketException ex)
                                        {
                                            if (!isLoginNoPassword)
                                            {
                                                if (!isOffLineByUser)
                                                {
                                                    IsConnect = false;
                                                    PopUpConnectMobileMessageBox("与服务器断开连接，请检查网络连接状态!");
                                                    TextLog.GetInstance().WriteLog("与服务器断开连接，请检查网络连接状态!2" + ex.ToString());
                                                    onlineState = (int)Common_s.OnlineState.Offline;
                                                    modifyOnlineStateByServerException();

                                                }
                                                else
                                                {
                                                    modifyOnlineState();
                                                }
                                            }
                                            else
                                            {
                                                IsConnect = false;
                                            }
                                            break;
                                        }
                                        if (secondBytes == 0)
                                        {
                                            if (!isLoginNoPassword)
                                            {
                                                if (!isOffLineByUser)
                                                {
                                                    IsConnect = false;
                                                    onlineState = (int)Common_s.OnlineState.Offline;
                                                    TextLog.GetInstance().WriteLog("与服务器断开连接，请检查网络连接状态!bytes2==0");
                                                    modifyOnlineStateByServerException();
                                                }
                                                else
                                                {
                                                    modifyOnlineState();
                                                }

                                            }
                                            else
                                            {
                                                IsConnect = false;
                                            }
                                            break;
                                        }
                                        if (secondNotReadBytes == secondBytes)
                                        {
                                            secondNotReadBytes -= secondBytes;
                                            break;
                                        }
                                        else
                                        {
                                            secondOffset += secondBytes;
                                            secondNotReadBytes -= secondBytes;
                                        }
                                    }
                                    // A body cut short by an error or a close is thrown away, not
                                    // dispatched.
                                    if (secondNotReadBytes != 0)
                                    {
                                        continue;
                                    }
                                    // Header and body are joined back into one array of `dataSize
                                    // + 9` bytes, so `pickUpAnswer` sees the frame with its header
                                    // at offset 0.
                                    byte[] totalrecvPacket = new byte[dataSize + 9];
                                    for (int i = 0; i < 9; i++)
                                    {
                                        totalrecvPacket[i] = firstRecvPacket[i];
                                    }
                                    for (int i = 9; i < dataSize + 9; i++)
                                    {
                                        totalrecvPacket[i] = secondRecvPacket[i - 9];
                                    }
                                    pickUpAnswer(totalrecvPacket);
                                }
                                else
                                {
                                    pickUpAnswer(firstRecvPacket);
                                }
                            }
                        }
                    }
                    catch (SystemException ee)
                    {
                        // Errors from parsing or from `pickUpAnswer` are only logged. The inner
                        // loop then carries on with the next header read.
                        System.Console.WriteLine("异常！！！！！\n" + ee.ToString());
                        TextLog.GetInstance().WriteLog("socket............\n" + ee.ToString());
                    }
                    catch (Exception eee)
                    {
                        System.Console.WriteLine("异常！！！！！\n" + eee.ToString());
                        TextLog.GetInstance().WriteLog("离线后上线bug\n" + eee.ToString());
                    }

                }
            }
        }
        private void setIsExcuteADBProcessFlag(bool isExcute)
        {
            // Reads and writes of the flag both take `lockObj`, so threads calling these two
            // accessors do not race on it.
            lock (lockObj)
            {
                isExcuteADBProcessFlag = isExcute;
            }
        }

        private bool getIsExcuteADBProcessFlag()
        {
            lock (lockObj)
            {
                return this.isExcuteADBProcessFlag;
            }
        }
        //---------------手机端socket 接收消息线程
        private void WaitForResponse()
        {
            // Phone-link receive loop. While the link is down it sleeps 800 ms and calls
            // `mobileServiceInit` with `waitedCloseResponse`. While it is up it reads frames in
            // the same header-plus-length format as the chat loop and passes each to
            // `convertPacketToDo`. Only clearing `mobileReceiveLoopRunning` ends the thread,
            // because an exception escaping the inner loop is logged and the outer loop enters it
            // again.
            while (mobileReceiveLoopRunning)
            {
                try
                {
                    while (mobileReceiveLoopRunning)
                    {
                        if (!isLocalConnect_)
                        {
                            Thread.Sleep(800);
                            mobileServiceInit(waitedCloseResponse);
                        }
                        else
                        {
                            byte[] firstRecvPacket = new byte[9];
                            int bytes = 0;
                            int firstNotReadBytes = 9;
                            int firstOffset = 0;
                            while (true)
                            {
                                try
                                {
                                    // Blocking is forced on before every header read, so `Receive`
                                    // waits for data rather than failing when nothing has arrived
                                    // yet.
                                    c.Blocking = true;
                                    bytes = c.Receive(firstRecvPacket, firstOffset, firstNotReadBytes, SocketFlags.None);
                                }
                                catch (Exception ex)
                                {
                                    // A failed read marks the link down without running the
                                    // disconnect handling. Setting `isNeedPopup` to false lets the
                                    // next failed `connectSocket` attempt run
                                    // `mobileSocketConnectDownTodo` once.
                                    TextLog.GetInstance().WriteLog("继续重连，此处adb无故退出" + ex.ToString());
                                    isLocalConnect_ = false;
                                    sendPacketToMobileServer.IsConnectMobile = isLocalConnect_;
                                    isNeedPopup = false;
                                    break;
                                }
                                // A zero-byte read means the phone side closed. The full
                                // disconnect handling runs at once and also clears
                                // `isLocalConnect_`, so the check below skips parsing.
                                if (bytes == 0)
                                {
                                    this.mobileSocketConnectDownTodo();
                                    break;
                                }
                                if (firstNotReadBytes == bytes)
                                {
                                    firstNotReadBytes -= bytes;
                                    break;
                                }
                                else
                                {
                                    firstOffset += bytes;
                                    firstNotReadBytes -= bytes;
                                }
                            }
                            // Checked again because both failure paths above clear
                            // `isLocalConnect_`. Only a complete header on a live link is parsed.
                            if (isLocalConnect_)
                            {
                                if (firstNotReadBytes == 0)
                                {
                                    // The first byte is checked only as an assertion. Unlike the
                                    // chat loop, parsing goes on whatever that byte is.
                                    Debug.Assert(firstRecvPacket[0] == 0x02);
                                    byte[] dataSizeByte = new byte[4];
                                    Array.Copy(firstRecvPacket, 5, dataSizeByte, 0, 4);
                                    int dataSize = 0;
                                    // The length is read as in the chat loop, from bytes 5 to 8
                                    // most significant first, here without a surrounding try.
                                    dataSize = BitConverter.ToInt32(dataSizeByte.Reverse().ToArray(), 0);
                                    // An out-of-range length drops the phone link. `continue`
                                    // returns to the top, where the cleared flag leads into the
                                    // reconnect branch.
                                    if (dataSize < 0 || dataSize > int.MaxValue - 9)
                                    {
                                        TextLog.GetInstance().WriteLog("手机端数据包长度无效:" + dataSize);
                                        this.mobileSocketConnectDownTodo();
                                        continue;
                                    }
                                    if (dataSize != 0)
                                    {
                                        byte[] secondRecvPacket = new byte[dataSize];
                                        int secondBytes = 0;
                                        int secondNotReadBytes = dataSize;
                                        int secondOffset = 0;
                                        while (true)
                                        {
                                            try
                                            {
                                                // A read error or a zero-byte read inside the body
                                                // runs the full disconnect handling, which clears
                                                // `isLocalConnect_`.
                                                secondBytes = c.Receive(secondRecvPacket, secondOffset, secondNotReadBytes, SocketFlags.None);
                                            }
                                            catch (Exception ex)
                                            {
                                                TextLog.GetInstance().WriteLog("继续重连2，此处adb无故退出" + ex.ToString());
                                                this.mobileSocketConnectDownTodo();
                                                break;
                                            }
                                            if (secondBytes == 0)
                                            {
                                                this.mobileSocketConnectDownTodo();
                                                break;
                                            }
                                            // The loop ends when a read fills the rest of the
                                            // buffer. Example: `dataSize` 1000 arriving as 600 and
                                            // then 400 leaves offset 600 and 400 to read, and the
                                            // second call returns 400 and ends it.
                                            if (secondNotReadBytes == secondBytes)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                secondOffset += secondBytes;
                                                secondNotReadBytes -= secondBytes;
                                            }
                                        }
                                        // After a body failure, `break` leaves the inner service
                                        // loop, not just this read. The outer loop re-enters it at
                                        // once and, with the link down, starts reconnecting.
                                        if (!isLocalConnect_)
                                        {
                                            break;
                                        }
                                        // Header and body are rejoined so `convertPacketToDo`
                                        // receives the complete frame.
                                        byte[] totalrecvPacket = new byte[dataSize + 9];
                                        for (int i = 0; i < 9; i++)
                                        {
                                            totalrecvPacket[i] = firstRecvPacket[i];
                                        }
                                        for (int i = 9; i < dataSize + 9; i++)
                                        {
                                            totalrecvPacket[i] = secondRecvPacket[i - 9];
                                        }
                                        convertPacketToDo(totalrecvPacket);
                                    }
                                    else
                                    {
                                        convertPacketToDo(firstRecvPacket);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (SystemException ee)
                {
                    // An exception thrown while a frame is handled is logged, that frame is lost,
                    // and reading starts over with a new header.
                    TextLog.GetInstance().WriteLog("\n手机端连接线程抛出异常:" + ee.ToString());
                }
                catch (Exception eee)
                {
                    TextLog.GetInstance().WriteLog("\n手机端连接线程抛出异常:" + eee.ToString());
                }
            }
        }
        /// <summary>
        /// Common teardown for a lost phone link, called from both receive paths and from
        /// `connectSocket`. It clears the connected flag and the current device identity and resets
        /// the top bar if it exists. It then shows the message, runs `DisconnectedMobileHandler`,
        /// and finally starts the lock timer, which starts only in password-less login or after a
        /// successful login.
        /// </summary>
        public void mobileSocketConnectDownTodo()
        {
            isLocalConnect_ = false;
            currentDeviceToConnectStr = "";
            Helper.CurrMobileModel_UniqueDeviceId = "";
            sendPacketToMobileServer.IsConnectMobile = isLocalConnect_;
            if (top != null)
            {
                top.freshOver(false);
                top.SetTopTotleLabel(false);
            }
            PopUpConnectMobileMessageBox("已断开手机连接,请保持手机连接状态!");
            DisconnectedMobileHandler();
            ThreadStartGoToLockTimer();
        }
        /// <summary>
        /// 切换手机
        /// </summary>
        /// <param name="isChangeMobileBySelf">是否是用户自己在离线模式下切换手机</param>
        public void ChangeMobilePhoneConnectTodo(bool isChangeMobileBySelf) //登出
        {
            // Called from other threads, it re-invokes itself on the UI thread with the same
            // argument, and does all its work there.
            if (this.InvokeRequired)
            {
                this.Invoke(new LogOutUserWhenChangePhoneHandler(ChangeMobilePhoneConnectTodo), new object[] { isChangeMobileBySelf });
            }
            else
            {
                contactY = 120;
                showMainForm();//将系统托盘的主窗体显示出来
                // Password-less login only takes down the lock and main layouts and restarts init.
                // A normal login also logs out of the chat server, closes that socket, marks the
                // user offline and returns to the login form before restarting init.
                if (isLoginNoPassword)
                {
                    HtVCardString.Clear();
                    if (this.WindowState == FormWindowState.Maximized)
                    {
                        this.WindowState = FormWindowState.Normal;
                    }
                    threadRemoveControl(lockPanel);

                    // `listPanel` being in `Controls` marks the main layout as shown. Its parts
                    // are removed and most of their fields set to null.
                    if (Controls.Contains(listPanel))
                    {
                        threadRemoveControl(bottomControl);
                        threadRemoveControl(listPanel);
                        threadRemoveControl(top);
                        threadRemoveControl(menuControl);
                        threadRemoveControl(contactSearchTextBox);
                        threadRemoveControl(messageSearchTextBox);
                        bottomControl = null;
                        top = null;
                        menuControl = null;
                        contactSearchTextBox = null;
                        messageSearchTextBox = null;
                    }

                    // In this mode the init panel is always shown. The second argument decides
                    // whether `FreshAllMobileDate` closes the phone socket or asks for contacts at
                    // once.
                    ThreadGoToInitControl(true, isChangeMobileBySelf);
                }
                else
                {
                    HtVCardString.Clear();
                    threadRemoveControl(lockPanel);
                    CloseAllOpenWindows();
                    // The logout request is sent before the socket is closed. Clearing
                    // `chatServerThreadOn` sends the chat receive loop back to waiting on its
                    // event.
                    sendPacketToChatServer.sendLogOutRequestPacket();
                    chatServerThreadOn = false;
                    if (chatServer != null)
                    {
                        chatServer.Close();
                    }
                    chatServer = null;
                    IsConnect = false;   //--------tcp socket 连接
                    // With `isOffLineByUser` set, the chat loop idles, and the next successful
                    // `connectSocket` wakes it and logs in again.
                    isOffLineByUser = true;
                    if (loginPanel != null)
                    {
                        loginPanel.IsReadyToLogin = false;
                    }
                    isLoginSuccessed = false;
                    _iRtn = 0;
                    _isSuccessed = false;

                    // A lock tip form stored under key 0 is told to check its lock and then
                    // dropped from the table.
                    if (htLockConfirmForm != null && htLockConfirmForm[0] != null)
                    {
                        (htLockConfirmForm[0] as LockTipForm).ThreadCheckLock();
                        htLockConfirmForm.Clear();
                    }

                    if (goToLockTimer != null)
                    {
                        goToLockTimer.Stop();
                    }
                    ThreadReturnToLoginForm();
                    // In the normal-login path the init panel is shown only when the user changed
                    // phones on purpose.
                    ThreadGoToInitControl(isChangeMobileBySelf, isChangeMobileBySelf);
                }
            }
        }

        public void ThreadStartGoToLockTimer()
        {
            // Starts the lock timer on the UI thread, but only in password-less login or after a
            // successful login.
            if (this.InvokeRequired)
            {
                this.Invoke(new StartGoToLockTimerHandle(ThreadStartGoToLockTimer));
            }
            else
            {
                if (isLoginNoPassword)
                {
                    goToLockTimer.Start();
                }
                else
                {
                    if (isLoginSuccessed)
                    {
                        goToLockTimer.Start();
                    }
                }
            }
        }
        /// <summary>
        /// 显示离线登录提示
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        public void goToLockTimerOut(object source, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed handler of a `System.Timers` timer, so it runs on a pool thread. The timer
            // is stopped first so it fires once per start. Password-less login goes straight to
            // the lock form, while a normal login shows the lock tip first.
            goToLockTimer.Stop();
            if (isLoginNoPassword)
            {
                ThreadReturnToLockForm(false);
            }
            else
            {
                if (isLoginSuccessed)
                {
                    ThreadBeforeLockHandle();
                }
            }

        }

        /// <summary>
        /// Queued with `BeginInvoke`, so the timer thread does not wait for the UI. It shows a
        /// `LockTipForm`, stores it as the only entry of `htLockConfirmForm` under key 0, and wires
        /// its OK event to `lockForm`.
        /// </summary>
        private void ThreadBeforeLockHandle()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ThreadGotoLockHandler(ThreadBeforeLockHandle));
            }
            else
            {
                LockTipForm ltf = new LockTipForm();
                htLockConfirmForm.Clear();
                htLockConfirmForm.Add(0, ltf);
                // The tip sits in the bottom-right corner of the primary working area. Example: a
                // 1920×1040 area and a 300×120 form give location (1620, 920).
                Point formLocation = new Point(Screen.PrimaryScreen.WorkingArea.Width - ltf.Width, Screen.PrimaryScreen.WorkingArea.Height - ltf.Height);
                ltf.PointToScreen(formLocation);
                ltf.Location = formLocation;
                ltf.EventHandlerOk += new EventHandler(lockForm);
                ltf.Show();
                SetModifyConForm_CannotModifyInfo(false);
            }
        }

        public void lockForm(object obj, EventArgs e)
        {
            // The lock happens only if the phone is still disconnected when the user confirms. If
            // it came back in the meantime, the confirmation does nothing.
            if (!isLocalConnect_)
            {
                htLockConfirmForm.Clear();
                ThreadReturnToLockForm(true);//离线登录，当deposittimer时间到了之后进入此方程
            }
        }

        /// <summary>
        /// Switches to the init layout, form state 1. It fixes the size at 280×612, sets the login
        /// background and adds a new `InitControl` at (10, 120), then clears all phone data through
        /// `FreshAllMobileDate`.
        /// </summary>
        public void ThreadGoToInitControl(bool isShowInitControl, bool isChangeMobileBySelf)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new QueryGoToInitControl(ThreadGoToInitControl), new object[] { isShowInitControl, isChangeMobileBySelf });
            }
            else
            {
                _formState = 1;
                setChangeSkinBtnVisible(false);//主窗体左上角的换肤按钮不可见
                Size = new Size(280, 612);
                this.MaximumSize = new Size(280, 612);
                this.MinimumSize = new Size(280, 612);
                this.BackgroundImage = CloudRealImage.getImage("\\image\\mainform\\loginBkgImg.png");
                // `isInitFinish` stays false until `doLoginByMobileThread` sets it after init.
                isInitFinish = false;
                initControl = new InitControl(ClientSize);
                initControl.Location = new Point(10, 120);
                Controls.Add(initControl);
                initControl.Visible = isShowInitControl;
                FreshAllMobileDate(isChangeMobileBySelf);
            }
        }

        /// <summary>
        /// Empties the contact panels, the recent list, the chat bar and every cache table of
        /// vCards, call logs and messages, then rebuilds the empty trees, so no data from the
        /// previous phone survives.
        /// </summary>
        public void FreshAllMobileDate(bool isChangeMobileBySelf)//切换手机
        {
            contactlistPanel.threadInitContact();
            localContactlistPanel.threadInitContact();
            if (recentlyControlPanel != null)
            {
                recentlyControlPanel.ClearUpAllNodes();
                recentlyControlPanel.ClearDatas();
            }
            if (chatBarControl != null)
            {
                chatBarControl.ClearAllNodes();
            }

            htFirstLetterVcards.Clear();
            firstLetterArrayList.Clear();
            htVcards.Clear();
            htCallLogs.Clear();
            _htPhoneNumVcards.Clear();
            htLocalityList.Clear();
            htCallLogsAll.Clear();
            htSmsAll.Clear();
            htPhoneChatStateR.Clear();
            htMessageSort.Clear();
            messageSort.Clear();
            htMessages.Clear();
            dateMessageArrayList.Clear();
            htDateMessages.Clear();
            htSMSbyID.Clear();

            messageChatModeControl.threadFreshInitTreeView();
            messagePanelControl.threadFreshInitTreeView();
            callAllModeControl.threadFreshInitTreeView();
            callCallModeControl.threadFreshInitTreeView();
            callReceivedModeControl.threadFreshInitTreeView();
            callUnReceivedModeControl.threadFreshInitTreeView();
            // For an offline change by the user, the phone socket is closed and `isFirstConnect`
            // set again, so the next successful `connectSocket` asks for contacts. Closing `c`
            // makes a read blocked in `WaitForResponse` fail, which marks the link down there.
            if (isChangeMobileBySelf)//离线状态切换手机
            {
                isNeedToReadWriteCache = true;
                isConnectMobileFinish = false;
                isFirstConnect = true;
                c.Close();
            }
            else
            {
                // Otherwise the phone is still linked, so the progress panel advances and the
                // contact list is requested over the current socket straight away.
                initControl.freshOnPanelForNext(1);//刷新进度条
                sendPacketToMobileServer.sendContactListPacket();//请求vcards全部
            }
        }
        //离线中登录成功后，同时移除锁定窗体，创建控件
        public void ThreadRemoveLockFormWithLogin()
        {
            // Restores the main layout, form state 2. It removes the lock panel and adds back the
            // search boxes, menu, bottom bar, list and top bar. It also switches the tray menu to
            // the online-state menu and lifts the maximum size to the working area.
            if (this.InvokeRequired)
            {
                this.Invoke(new QueryRemoveLockFormWithLogin(ThreadRemoveLockFormWithLogin));
            }
            else
            {
                if (Controls.Contains(lockPanel))
                {
                    threadRemoveControl(lockPanel);
                }
                this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
                threadAddControl(contactSearchTextBox);
                threadAddControl(messageSearchTextBox);
                threadAddControl(menuControl);
                threadAddControl(bottomControl);
                threadAddControl(listPanel);
                threadAddControl(top);
                _formState = 2;
                setChangeSkinBtnVisible(true);
                notifyIcon.ContextMenuStrip = onlineStateMenuStrip;
                freshCurNotifyIcon();
                this.MaximumSize = Screen.PrimaryScreen.WorkingArea.Size;
                this.MinimumSize = new Size(280, 612);
                Size = new Size(Size.Width, Size.Height + 1);//hack,莫名其妙的重绘.
                
                INIClass ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
                string strAllowAppressHide = ini.IniReadValue("CommonSet", "IfAutoHide");
                // Auto-hide is turned on only when `CommonSet`/`IfAutoHide` reads exactly "1". Any
                // other value, empty included, turns it off.
                if (strAllowAppressHide == "1")//确保此配置文件已经读完
                {
                    AllowAppressHide = true;
                }
                else
                {
                    AllowAppressHide = false;
                }
            }
        }

        public void ThreadReturnToLockForm(bool isLogin)
        {
            // On the UI thread it closes every open window, shows the lock layout through
            // `returnToLockForm`, and then brings the form back from the tray.
            if (this.InvokeRequired)
            {
                this.Invoke(new QueryreturnToLockForm(ThreadReturnToLockForm), new object[] { isLogin });
            }
            else
            {
                CloseAllOpenWindows();
                returnToLockForm(isLogin);
                showMainForm();//切换手机
            }
        }

        public void CloseAllOpenWindows()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CloseAllOpenWindowsHandler(CloseAllOpenWindows));
            }
            else
            {
                // Each outer pass enumerates the table afresh, closes the first entry and breaks,
                // so no enumeration goes on after a close. The number of passes is the table size
                // taken before the first close.
                int allFormCount = chatFormList.Count;
                for (int isin = 0; isin < allFormCount; isin++)
                {
                    foreach (DictionaryEntry de in chatFormList)
                    {
                        string strPhone = (string)de.Key;
                        (chatFormList[strPhone] as ChatForm).Close();
                        break;
                    }
                }

                // Chat bar forms are keyed by `int` and closed through `ThreadCloseThisForm`, one
                // per pass in the same way.
                allFormCount = chatBarFormList.Count;
                for (int isin = 0; isin < allFormCount; isin++)
                {
                    foreach (DictionaryEntry de in chatBarFormList)
                    {
                        int strPhone = (int)de.Key;
                        (chatBarFormList[strPhone] as ChatBarForm).ThreadCloseThisForm();
                        break;
                    }
                }

                // Finally every open form deriving from `VallaZaBaseForm` is closed. A null or
                // empty table ends the method here.
                Hashtable ht = Common_s.GetAllOpenedForms();
                if (ht == null || ht.Count == 0)
                {
                    return;
                }

                foreach (DictionaryEntry de in ht)
                {
                    Form form = de.Value as Form;
                    if (form is VallaZaBaseForm)
                    {
                        form.Close();
                    }

                }
            }
        }

        /// <summary>
        /// 离线登录
        /// </summary>
        /// <param name="isLogin">是否需要切换界面</param>
        public void returnToLockForm(bool isLogin)
        {
            // Expects to run on the UI thread, as `ThreadReturnToLockForm` arranges. It
            // un-maximizes, removes the init and main layouts, and adds `lockPanel` at 280×612,
            // put into login mode when `isLogin` is true. The form ends in state 3 with the
            // lock-state tray menu.
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;
            }
            if (this.Controls.Contains(initControl))
            {
                threadRemoveControl(initControl);
            }

            if (this.Controls.Contains(listPanel))
            {
                threadRemoveControl(bottomControl);
                threadRemoveControl(listPanel);
                threadRemoveControl(top);
                threadRemoveControl(menuControl);
                threadRemoveControl(contactSearchTextBox);
                threadRemoveControl(messageSearchTextBox);
            }
            lockPanel.Size = new Size(280, 612);
            if (isLogin)
            {
                lockPanel.ThreadSetLoginLock();
            }
            threadAddControl(lockPanel);
            _formState = 3;
            setChangeSkinBtnVisible(false);
            freshCurNotifyIcon();
            this.MaximumSize = new Size(280, 612);
            this.MinimumSize = new Size(280, 612);
            Activate();
            notifyIcon.ContextMenuStrip = lockStateMenuStrip;
            this.BackgroundImage = CloudRealImage.getImage("\\image\\mainform\\loginBkgImg.png");
            Console.WriteLine("主窗体当前top:" + Top.ToString());
        }

        public void ResetLocalContactPanel()
        {
            if (this.InvokeRequired)
            {
                // On the UI thread, moves the local contact group whose label equals the region of
                // `myPhoneNumber` to the top of the tree.
                this.Invoke(new callResetLocalContactPanel(ResetLocalContactPanel));
            }
            else
            {
                //先获取本机号码位置，和在ContactPanel中查找本机号码位置
                string nativeDescription = "";
                // A failed region lookup, or a null or empty result, falls back to the
                // unknown-region label. So contacts under that label move up when the own number's
                // region cannot be found.
                try
                {
                    nativeDescription = PelbeRia.Common.getLocationRegion(myPhoneNumber);
                }
                catch
                {
                }
                if (nativeDescription == null || nativeDescription == "")
                    nativeDescription = "未知";
                // Only the first group with a matching label moves, to index 0. If none matches,
                // the tree order is left as it is.
                for (int isin = 0; isin < localContactlistPanel.contactTreeView.Nodes.Count; isin++)
                {
                    ContactRootNode crn = localContactlistPanel.contactTreeView.Nodes[isin] as ContactRootNode;
                    string firstLetterStr = crn.FirsterLetterString;
                    if (firstLetterStr == nativeDescription)
                    {
                        localContactlistPanel.contactTreeView.Nodes.Remove(crn);
                        localContactlistPanel.contactTreeView.Nodes.Insert(0, crn);
                        break;
                    }
                }

            }
        }

        public void modifyOnlineStateByServerException()
        {
            // Teardown after a server-side drop. It sets `forcedDownLineByServer` so the next
            // successful `connectSocket` announces the reconnect and logs in again. It shows state
            // 99 in the top bar, closes and nulls the socket, and switches the tray icon to the
            // offline one.
            TextLog.GetInstance().WriteLog("与服务器连接异常，掉线!!!");
            forcedDownLineByServer = true;
            if (top != null)
            {
                top.SetCtrlState_ByOnlineState(myPhoneNumber, 99);
            }
            if (chatServer != null)
            {
                chatServer.Close();
            }
            chatServer = null;
            IsConnect = false;   //--------tcp socket 连接

            notifyIcon.Icon = iconDownLine;
            // Every contact marked online is set offline in the three panels. The table is then
            // cleared, so no contact keeps a stale online mark until the server sends fresh
            // states.
            foreach (DictionaryEntry de in htPhoneChatStateR)
            {
                String phoneNumber = (String)de.Key;
                ContactChatObj chatObj = de.Value as ContactChatObj;
                if (chatObj.onlineState == ContactChatObj.OnlineState.online)
                {
                    chatObj.onlineState = ContactChatObj.OnlineState.offline;
                    contactlistPanel.updateContactLoginState(phoneNumber, chatObj, false, true);
                    localContactlistPanel.updateContactLoginState(phoneNumber, chatObj, false, true);
                    recentlyControlPanel.updateContactLoginState(phoneNumber, chatObj);
                    // The pause is per online contact, so 50 online contacts add about 5 s to this
                    // call, which runs on the chat receive thread.
                    Thread.Sleep(100);  //防止大量消息冲击机制
                }

            }
            contactlistPanel.contactTreeView.Invalidate();
            localContactlistPanel.contactTreeView.Invalidate();
            recentlyControlPanel.recentlyTreeView.Invalidate();
            htPhoneChatStateR.Clear();
        }

        public void modifyOnlineState()
        {
            // Applies `requestState` as the current state and updates the top bar and tray icon to
            // match.
            onlineState = requestState;
            if (top != null)
            {
                top.status_ = onlineState;
                top.SetCtrlState_ByOnlineState(myPhoneNumber, onlineState);
            }
            freshCurNotifyIcon();
            // Choosing Offline sets `isOffLineByUser`, closes the chat socket and marks online
            // contacts offline like the server-drop path, but without the per-contact pause or the
            // forced-drop flag.
            if (onlineState == (int)Common_s.OnlineState.Offline)     //离线
            {
                isOffLineByUser = true;

                closeChatServerSocket();
                foreach (DictionaryEntry de in htPhoneChatStateR)
                {
                    String phoneNumber = (String)de.Key;
                    ContactChatObj chatObj = de.Value as ContactChatObj;
                    if (chatObj.onlineState == ContactChatObj.OnlineState.online)
                    {
                        chatObj.onlineState = ContactChatObj.OnlineState.offline;
                        contactlistPanel.updateContactLoginState(phoneNumber, chatObj, false, true);
                        localContactlistPanel.updateContactLoginState(phoneNumber, chatObj, false, true);
                        recentlyControlPanel.updateContactLoginState(phoneNumber, chatObj);
                    }

                }
                contactlistPanel.contactTreeView.Invalidate();
                localContactlistPanel.contactTreeView.Invalidate();
                recentlyControlPanel.recentlyTreeView.Invalidate();
                htPhoneChatStateR.Clear();

            }
            //修改通用提示框中的在线状态
            Form cF = Common_s.IsFormExistByFormName("CommonSetForm");
            // An open `CommonSetForm` is handed this form again after the state change.
            if (cF != null)
            {
                (cF as CommonSetForm).SetMainForm(this);
            }
        }

        public void logOutProcess()
        {

        }

        public void doLoginByMobileThread()
        {
            // Marshals onto the UI thread before touching the login panel and the contact panels.
            if (this.InvokeRequired)
            {
                this.Invoke(new callDoLogin(doLoginByMobileThread));
            }
            else
            {
                isInitFinish = true;
                // The login runs when the panel's offline check is set, or when no login has
                // succeeded yet. After a successful login the phone data is merged into the
                // running session instead.
                if (loginPanel.Offcheck_)//登出
                {
                    loginPanel.doLogin();
                }
                else
                {
                    if (!isLoginSuccessed)//离线状态切换手机
                    {
                        loginPanel.doLogin();
                    }
                    else
                    {
                        ResetLocalContactPanel();
                        // The three cache flags are reset before the cache-reading thread starts,
                        // so they describe only this run.
                        Common_s.IsReadCacheToGetNewConFinished = false;	//新缓存联系人列表状态
                        Common_s.IsWriteNewCacheFinished = false;	//写入新缓存结束状态
                        Common_s.IsNeedWriteNewConToNewCache = false;	//是否发送了新的经过匹配更新过的联系人到缓存用于写入到新缓存中去
                        StartThread_GetNewContactFromCache();//线程从缓存中读取新联系人
                        SaveContactCache(HtVCardString);
                        // When the server link is up, the numbers that are exactly 11 characters
                        // long are sent in one query, the same collection
                        // `WaitForSendToChatResponse` performs.
                        if (IsConnect)
                        {
                            ArrayList listVC = new ArrayList();
                            foreach (DictionaryEntry de in htVcards)
                            {
                                vCard card = de.Value as vCard;
                                string strPhoneNum = "";

                                strPhoneNum = PelbeRia.Common.getPhoneNumberFromVcard(card);
                                if (strPhoneNum.Length == 11)
                                {
                                    listVC.Add(strPhoneNum);
                                }
                            }
                            string[] phoneNumbers = new string[listVC.Count];
                            for (int isin = 0; isin < listVC.Count; isin++)
                            {
                                phoneNumbers[isin] = (string)listVC[isin];
                            }
                            sendPacketToChatServer.sendPacketQueryIsReal(phoneNumbers, true);
                        }
                    }

                }
            }
        }

    }
}
