/*
 * Keeps the chat connection alive: once the main view is up it sends a ping (type 2) every
 * PING_INTERVAL while the client is connected. Every packet the server sends is passed to
 * ParasePacket, which notes when the server was last heard; when it stays silent for three
 * intervals the socket is closed, so the receive loop reports the lost connection.
 */
using System;
using System.Timers;
using PelbeRia;

namespace PelveRex
{
    public class PacketTimer
    {
        public const int PING_INTERVAL = 60000;

        private Form1 _form1;
        private Timer _pingTimer;
        private DateTime _lastRecvTime = DateTime.Now;

        public PacketTimer(Form1 form1)
        {
            _form1 = form1;
        }

        /// <summary>
        /// Starts the pings, once.
        /// </summary>
        public void SetPingPacketTimer()
        {
            _lastRecvTime = DateTime.Now;
            if (_pingTimer == null)
            {
                _pingTimer = new Timer(PING_INTERVAL);
                _pingTimer.Elapsed += new ElapsedEventHandler(PingTimer_Elapsed);
                _pingTimer.Start();
            }
        }

        public void Stop()
        {
            if (_pingTimer != null)
            {
                _pingTimer.Stop();
            }
        }

        /// <summary>
        /// Any packet from the server shows it is alive.
        /// </summary>
        public void ParasePacket(CFusionPacket packet)
        {
            _lastRecvTime = DateTime.Now;
        }

        private void PingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!_form1.IsConnect)
            {
                _lastRecvTime = DateTime.Now;
                return;
            }
            try
            {
                if ((DateTime.Now - _lastRecvTime).TotalMilliseconds > PING_INTERVAL * 3)
                {
                    _form1.chatServer.Close();
                }
                else
                {
                    _form1.sendPacketToChatServer.sendPacketPing();
                }
            }
            catch (Exception ex)
            {
                TextLog.GetInstance().WriteLog("心跳包发送失败" + ex.ToString());
            }
        }
    }
}
