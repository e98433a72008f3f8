/*
 * Backs up the phone's contacts, SMS and call logs into one zip file and sends a backup back to
 * the phone. Backup runs on a background thread: contacts go to a vCard file through
 * BackupContact, SMS and call logs to Backup.db through BackupDBOperator, both in a work folder
 * that Helper.ZipFiles packs into the zip beside it; the folder is then removed and the zip is
 * recorded in AssistantConfig.xml. Progress of each item (type 0 contacts, 1 SMS, 2 call logs)
 * comes through BackupEvent and the outcome through BackupIfFinishEvent. RestoringForm fills
 * ContactList, SmsList and CallLogList from an unpacked backup; Restore then sends the chosen kinds
 * to the phone: contacts one by one from the vCard file, SMS and call logs in batches of ten.
 * Helper.isStopBackup and Helper.isStopRestore stop either run between items.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using LitJson;

namespace PelveRex
{
    class BackupLogic
    {
        public delegate void BackupDelegate(byte type, int currValue, int totalValue);
        public delegate void BackupIfFinishDelegate(bool isFinished);

        public event BackupDelegate BackupEvent;
        public event BackupIfFinishDelegate BackupIfFinishEvent;

        /// <summary>
        /// 恢复时每个数据包中的短信/通话记录条数
        /// </summary>
        private const int RESTORE_BATCH_SIZE = 10;
        private const string VCARD_FILE_NAME = "Contacts.vcf";
        private const string DB_FILE_NAME = "Backup.db";

        private Hashtable contactList = new Hashtable();
        private ArrayList smsList = new ArrayList();
        private ArrayList callLogList = new ArrayList();

        public Hashtable ContactList
        {
            get { return contactList; }
            set { contactList = value; }
        }

        public ArrayList SmsList
        {
            get { return smsList; }
            set { smsList = value; }
        }

        public ArrayList CallLogList
        {
            get { return callLogList; }
            set { callLogList = value; }
        }

        #region 备份
        /// <summary>
        /// Starts the backup thread and returns true, or returns false at once when nothing is
        /// chosen or a name is blank.
        /// </summary>
        /// <param name="backupFileName">zip文件名(带.zip)</param>
        /// <param name="filePath">保存目录加不带扩展名的文件名, 用作临时目录</param>
        public bool Backup(bool isContact, bool isSms, bool isCallLog, string backupFileName, string filePath,
            string backupDate, ArrayList smsListValue, ArrayList callLogListValue, Hashtable contactListValue)
        {
            if ((!isContact && !isSms && !isCallLog) || string.IsNullOrWhiteSpace(backupFileName) || string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }
            contactList = contactListValue;
            smsList = smsListValue;
            callLogList = callLogListValue;

            Thread backupThread = new Thread(delegate ()
            {
                bool isFinished = false;
                try
                {
                    isFinished = DoBackup(isContact, isSms, isCallLog, backupFileName, filePath, backupDate);
                }
                catch (Exception e)
                {
                    Console.WriteLine("备份失败: " + e.Message);
                }
                if (BackupIfFinishEvent != null)
                {
                    BackupIfFinishEvent(isFinished);
                }
            });
            backupThread.IsBackground = true;
            backupThread.Start();
            return true;
        }

        private bool DoBackup(bool isContact, bool isSms, bool isCallLog, string backupFileName, string filePath, string backupDate)
        {
            // 临时目录: 先清空, 写入后打包到其所在目录, 最后删除
            if (Directory.Exists(filePath))
            {
                Directory.Delete(filePath, true);
            }
            Directory.CreateDirectory(filePath);

            try
            {
                if (isContact)
                {
                    int total = contactList == null ? 0 : contactList.Count;
                    BackupContact backupCont = new BackupContact();
                    backupCont.WriteVCardEvent += delegate (int currValue) { OnBackup(0, currValue, total); };
                    if (!backupCont.Backup(filePath + "\\" + VCARD_FILE_NAME, contactList))
                    {
                        // 联系人为空时进度直接满
                        OnBackup(0, 0, 0);
                    }
                }

                if (Helper.isStopBackup)
                {
                    return false;
                }

                if (isSms || isCallLog)
                {
                    BackupDBOperator backupDb = new BackupDBOperator(DB_FILE_NAME, filePath);
                    backupDb.WriteDbEvent += delegate (int currValue, int totalValue, byte type) { OnBackup(type, currValue, totalValue); };
                    if (isSms)
                    {
                        backupDb.BackupSMSService(smsList);
                    }
                    if (isCallLog)
                    {
                        backupDb.BackupCallLogService(callLogList);
                    }
                    backupDb.CloseDbConn();
                }

                if (Helper.isStopBackup)
                {
                    return false;
                }

                if (!Helper.ZipFiles(filePath, backupFileName))
                {
                    return false;
                }
            }
            finally
            {
                Directory.Delete(filePath, true);
            }

            string zipFilePath = Path.GetDirectoryName(filePath) + "\\" + backupFileName;
            return Helper.WriteBackupFileConfig(zipFilePath, backupFileName, backupDate);
        }

        private void OnBackup(byte type, int currValue, int totalValue)
        {
            if (BackupEvent != null)
            {
                BackupEvent(type, currValue, totalValue);
            }
        }
        #endregion

        #region 恢复
        /// <summary>
        /// Sends the chosen kinds to the phone on a background thread. The phone answers with its
        /// own progress packets, which Form1 passes on to RestoringForm.
        /// </summary>
        public void Restore(bool isContact, bool isSms, bool isCallLog, string vcfFilePath, SendPacketToMobileServer mobileServer)
        {
            if (mobileServer == null)
            {
                return;
            }

            Thread restoreThread = new Thread(delegate ()
            {
                try
                {
                    if (isContact && !Helper.isStopRestore)
                    {
                        new BackupContact().Restore(vcfFilePath, mobileServer);
                    }
                    if (isSms)
                    {
                        SendInBatches("MSGS", smsList, mobileServer);
                    }
                    if (isCallLog)
                    {
                        SendInBatches("CALLLOGS", callLogList, mobileServer);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("恢复失败: " + e.Message);
                }
            });
            restoreThread.IsBackground = true;
            restoreThread.Start();
        }

        /// <summary>
        /// 按每包RESTORE_BATCH_SIZE条发送, 格式与手机发来的列表相同: {"MSGS":[...]} / {"CALLLOGS":[...]}
        /// </summary>
        private void SendInBatches(string listName, ArrayList list, SendPacketToMobileServer mobileServer)
        {
            if (list == null)
            {
                return;
            }
            for (int start = 0; start < list.Count; start += RESTORE_BATCH_SIZE)
            {
                if (Helper.isStopRestore)
                {
                    return;
                }
                JsonWriter writer = new JsonWriter();
                writer.WriteObjectStart();
                writer.WritePropertyName(listName);
                writer.WriteArrayStart();
                for (int i = start; i < list.Count && i < start + RESTORE_BATCH_SIZE; i++)
                {
                    writer.WriteObjectStart();
                    if (list[i] is SMSObject)
                    {
                        SMSObject sms = list[i] as SMSObject;
                        WriteItem(writer, sms.Id, sms.Type, sms.PhoneNum, sms.Name, sms.Date);
                        writer.WritePropertyName("MP");
                        writer.Write((int)sms.SmsProtocolType);
                        writer.WritePropertyName("BODY");
                        writer.Write(sms.Content);
                    }
                    else
                    {
                        CallLogObject call = list[i] as CallLogObject;
                        WriteItem(writer, call.Id, call.Type, call.PhoneNum, call.Name, call.Date);
                        writer.WritePropertyName("TIME_LENGTH");
                        writer.Write(call.TalkTimeLength);
                    }
                    writer.WriteObjectEnd();
                }
                writer.WriteArrayEnd();
                writer.WriteObjectEnd();

                if (listName == "MSGS")
                {
                    mobileServer.SendPacket_RestoreSms(writer.ToString());
                }
                else
                {
                    mobileServer.SendPacket_RestoreCallLog(writer.ToString());
                }
            }
        }

        private static void WriteItem(JsonWriter writer, int id, byte type, string phoneNum, string name, long date)
        {
            writer.WritePropertyName("ID");
            writer.Write(id);
            writer.WritePropertyName("TYPE");
            writer.Write((int)type);
            writer.WritePropertyName("ADR");
            writer.Write(phoneNum);
            writer.WritePropertyName("FN");
            writer.Write(name);
            writer.WritePropertyName("DATE");
            writer.Write(date.ToString());
        }
        #endregion
    }
}
