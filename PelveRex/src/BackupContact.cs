/*
 * Moves contacts between the phone and a vCard text file. Backup serializes each vCard object in a
 * Hashtable to standard vCard text, hands it to ExportVcards for the target file, and reports a
 * running count through WriteVCardEvent. For restore, GetVCardList cuts the file text at each
 * END:VCARD into the htToImport table, keyed 0, 1, 2 and so on. Restore then sends those strings
 * one by one to the phone, while GetContactList parses a file and returns that same table. Both
 * loops poll Helper's stop flags before each item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections;
using System.Threading;
using RealComVcard;

namespace PelveRex
{
    class BackupContact
    {
        //创建委托
        public delegate void writeVCardDelegate(int currValue);

        /// <summary>
        /// 委托变量 
        /// </summary>
        private writeVCardDelegate dg;
        //每写成功一条记录时 通过该事件通知当前写入的序号
        public event writeVCardDelegate WriteVCardEvent
        {
            add
            {
                //读取那个名字叫dg的共享成员变量(读到的可能是原来的也有可能是增加之后的)
                BackupContact.writeVCardDelegate current = dg;
                //每执行一次 就检查一下当前这个变量的最新值是否与刚才记录下的值相同
                //如果不是证明还有别人也在修这个共享变量的值,那么就继续执行,直到成功为止
                for (; ; )
                {
                    //变量可能是原来的变量 也可能是增加之后的变量
                    BackupContact.writeVCardDelegate updated = (writeVCardDelegate)Delegate.Combine(current, value);
                    //检查那个名为dg共享变量的值是否与当前相符
                    //如果相符 则向这个名为dg的共享变量里面写入新值updated(刚在计算出来那个)
                    //返回那个共享成员变量 在操作之前 所存储的原值
                    writeVCardDelegate previous = System.Threading.Interlocked.CompareExchange(ref dg, updated, current);
                    //不相符就重试  相符就退出循环
                    if (previous == current)
                    {
                        break;
                    }
                    current = previous;
                }
            }
            remove
            {
                BackupContact.writeVCardDelegate current = dg;
                for (; ; )
                {
                    BackupContact.writeVCardDelegate updated = (writeVCardDelegate)Delegate.Remove(current,value);
                    writeVCardDelegate previous = System.Threading.Interlocked.CompareExchange(ref dg, updated, current);
                    if (previous == current)
                    {
                        break;
                    }
                    current = previous;
                }
            }
        }
        /// <summary>
        /// 用于恢复时缓存恢复文件的内容(先读取)
        /// </summary>
        private Hashtable htToImport = new Hashtable();

        public BackupContact() { }
        /// <summary>
        /// 把Hashtable对象中的vCard数据写入指定文件
        /// 便于操作 每一个vCard被作为一个Hashtable的Value对象出现
        /// </summary>
        /// <param name="vCardFilePath">导出的vCard文件全路径</param>
        /// <param name="ht"></param>
        public bool Backup(string vCardFilePath, Hashtable ht)
        {
            if (string.IsNullOrWhiteSpace(vCardFilePath) || ht == null || ht.Count <= 0)
            {
                return false;
            }

            // i counts only the vCards actually written, so the first progress report is 0 and
            // skipped int keys do not advance it; Hashtable enumeration order is unspecified, so
            // cards are not necessarily written in the order they were added.
            int i = 0;
            foreach (DictionaryEntry de in ht)
            {
                //是否界面上点击终止备份的按钮
                if (Helper.isStopBackup)
                {
                    Console.WriteLine("终止备份联系人...");
                    // Returning here leaves the cards already written in the file and reports
                    // false to the caller.
                    return false;
                }

                //Key是通讯录的id是一个标识,暂时还用不上但是不过滤的话,会导致报"参数无效"的错误
                if (de.Key is int)
                {
                    continue;
                }
                vCard v = de.Value as vCard;
                vCardWriter vw = new vCardStandardWriter();
                TextWriter w = new StringWriter();
                vw.Write(v, w);
                string strVCard = w.ToString();
                //向指定的文件中写入数据
                ExportVcards.GetInstance(vCardFilePath).WriteVcard(strVCard);
                if (dg != null)
                {
                    //通知写入进度
                    dg(i);
                }

                //从0开始就是vCard的个数
                i++;
            }
            return true;
        }

        /// <summary>
        /// 恢复
        /// </summary>
        public bool Restore(string path, SendPacketToMobileServer mobileServer)
        {
            if (string.IsNullOrWhiteSpace(path) || mobileServer == null)
            {
                return false;
            }

            //先清空缓存
            htToImport.Clear();

            // A missing file throws here, outside any try block, so the exception reaches the
            // caller.
            StreamReader sr = new StreamReader(path, System.Text.Encoding.UTF8);
            string strVCard = "";
            strVCard = sr.ReadToEnd();
            sr.Close();

            // htToImport was cleared above, so only this file's cards are sent; a table a caller
            // got from GetContactList is emptied too, because it is the same object.
            GetVCardList(strVCard);

            //标识当前正在恢复联系人
            Form1.isImPortContacts = true;
            //现在把HashTable对象中缓存的那些vCard一个一个发送到手机终端
            for (int i = 0; i < htToImport.Count; i++)
            {
                // Keys run from 0 to Count-1 as assigned in GetVCardList, so htToImport[i] finds
                // each card in file order; a stop leaves the loop and still returns true.
                if (Helper.isStopRestore)
                {
                    break;
                }

                //恢复一条联系人
                mobileServer.sendCreateContactPacket(htToImport[i] as string);
            }
            return true;
        }
        /// <summary>
        /// 把一个String对象解析成vCard列表
        /// </summary>
        /// <param name="strCardList"></param>
        public void GetVCardList(string strCardList)
        {
            if (!string.IsNullOrWhiteSpace(strCardList))
            {
                strCardList = strCardList.Trim();
                //正常情况下 这行代码执行过一次 只会解析出一个vCard
                int p = strCardList.IndexOf("END:VCARD");
                // For trimmed text of length 25 with END:VCARD at index 5, the card is the first
                // 14 characters; since 25 >= 15, the next search runs on the 10 characters from
                // index 15, skipping one separator character after the marker.
                while (p > 0)
                {
                    //左闭右开区间 但是一个END:VCARD包含9个字符 所以要到p+9
                    string strLastVCard = strCardList.Substring(0, p + 9);
                    //往Hashtable对象中添加 这一步的临时意义就是存储
                    htToImport.Add(htToImport.Count, strLastVCard);
                    //解析出来一个vCard记录之后 从String strCardList对象 这个对象中截取掉已经被解析出的部分
                    int left = strCardList.Length;
                    // When the last card ends the trimmed text, left equals p + 9, so the else
                    // branch ends the scan.
                    if (left >= p + 10)
                    {
                        //截断从p+10(就是END:VCard后面的那个回车符号)开始到最后一个字符为止
                        strCardList = strCardList.Substring(p + 10, left - 10 - p);
                        //然后继续解析截取后的strCardList对象
                        p = strCardList.IndexOf("END:VCARD");
                    }
                    else
                    {
                        p = -1;
                    }
                }
            }
        }

        /// <summary>
        /// 获取要进行恢复的联系人列表(仅仅是要恢复的,不是所有的联系人列表)
        /// </summary>
        /// <param name="vcfPath"></param>
        public Hashtable GetContactList(string vcfPath)
        {
            if (string.IsNullOrWhiteSpace(vcfPath) || !File.Exists(vcfPath))
            {
                return null;
            }
            //加载到内存
            StreamReader sr = new StreamReader(vcfPath, System.Text.Encoding.UTF8);
            string strVCard = "";
            // htToImport is not cleared here, so cards from earlier parses stay and new ones take
            // the following keys; the returned table is the instance's own cache.
            strVCard = sr.ReadToEnd();
            sr.Close();

            //把整个文件解析为vCard集合
            GetVCardList(strVCard);

            //在解析的过程中会产生这个集合
            return htToImport;
        }
    }
}
