/*
 * Turns received bytes into protocol frames and dispatches them on two thread-pool loops. Bytes
 * placed in receiveBufferManager are parsed by the StartProcess loop. That loop finds 0xAA-headed
 * frames, checks the CRC and the 485 address, then queues command replies or handles upload frames
 * at once. The ProcessCallBack loop drains CallBackQueue and, for command replies, publishes the
 * frame in LastProcessFrame, where WaitResponse picks it up by control word. Both loops run while
 * IsStartReceive is true and block in Monitor.Wait on LockReceiveBuffer and CallBackQueueLock, so
 * they move on only when those locks are pulsed.
 */
using SolnoNor.Models;
using SolnoNor.MyHelper;
using SolnoNor.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace SolnoNor.MyConnect
{
    public abstract class BaseConnect
    {
        /// <summary>
        /// Capacity of the ring buffer that holds received bytes not yet parsed.
        /// </summary>
        public const int MAX_BUFFER_LEN = 1 * 1024 * 1024; //设置最大缓冲区长度 1M
        /// <summary>
        /// StartProcess queues this many parser loops; with one, frames are parsed in arrival
        /// order.
        /// </summary>
        public const int PROCESS_THREAD_COUNT = 1;

        //存储收到的缓冲区数据
        public RingBufferManager receiveBufferManager = new RingBufferManager(MAX_BUFFER_LEN);

        //消息队列
        public Queue<object> CallBackQueue = new Queue<object>();
        /// <summary>
        /// Guards CallBackQueue; AddCallBack pulses it, and the ProcessCallBack loop waits on it
        /// when the queue is empty.
        /// </summary>
        public object CallBackQueueLock = new object();

        /// <summary>
        /// Guards receiveBufferManager; the parser waits on it when too few bytes are buffered and
        /// pulses it after taking a frame.
        /// </summary>
        public object LockReceiveBuffer = new object();
        public byte[] receiveBuffer = new byte[1024];
        /// <summary>
        /// Counts upload frames the parser has handled; ClearTagData resets it to 0.
        /// </summary>
        public long ProcessCount = 0;

        //存储返回包
        public BaseFrame LastProcessFrame = null;
        /// <summary>
        /// Holds at most one command reply not yet taken by WaitResponse; CallBack sets it and
        /// pulses this lock.
        /// </summary>
        public object LastProcessFrameLock = new object();

        //连接唯一标识
        //3:tcp,4:serial
        private string _ConnectName = "";
        

        /// <summary>
        /// Stays -1 unless set; CloseTcpServer closes connections whose value is 3.
        /// </summary>
        private int _ConnectType = -1;
        //是否开始接收数据
        private bool _IsStartReceive = true;
        //是否开始推送数据
        public ActiveUploadMessageCallback amc = null;
        //设置日志
        public SolnoNor.BelroroInterface.IAsynchronousMessage log = null;
        //是否掉线重连，默认为true
        private bool _IsReConnect = true;
        /// <summary>
        /// Tags keyed by EPC and TID joined with '|'; see AddTags.
        /// </summary>
        public Dictionary<string, Tag_Model> dic_NowTags = new Dictionary<string, Tag_Model>();

        private bool _NetByteOrder = true;
        private bool _Is485 = false;
        /// <summary>
        /// Compared with each frame's Serial_Mac when Is485 is true; frames with another address
        /// are dropped.
        /// </summary>
        private byte __485Mac = 0;

        public bool IsStartRead = false;

        private object _Tag = null;

        protected BaseConnect() { }

        public string ConnectName
        {
            get { return _ConnectName; }
            set { _ConnectName = value; }
        }

        public int ConnectType
        {
            get { return _ConnectType; }
            set { _ConnectType = value; }
        }

        public bool IsStartReceive
        {
            get { return _IsStartReceive; }
            set { _IsStartReceive = value; }
        }

        public bool IsReConnect
        {
            get { return _IsReConnect; }
            set { _IsReConnect = value; }
        }

        public bool NetByteOrder
        {
            get { return _NetByteOrder; }
            set { _NetByteOrder = value; }
        }

        public bool Is485
        {
            get { return _Is485; }
            set { _Is485 = value; }
        }

        public byte _485Mac
        {
            get { return __485Mac; }
            set { __485Mac = value; }
        }

        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        public abstract bool IsConnected();
        public abstract bool OpenConnect();
        public abstract void CloseConnect();
        public abstract bool SendSingleFrame(BaseFrame frame);
        public abstract void StartReceive();

        #region 连接输出错误信息

        public void WriteDebugMsg(string msg)
        {
            if (log != null)
            {
                // Prefixes the message with ConnectName; does nothing when no log is set.
                log.WriteDebugMsg("Reader：" + ConnectName + "--" + msg);
            }
        }

        #endregion

        /// <summary>
        /// Each call queues new parser loops, so calling it twice would run two loops over the same
        /// buffer under the same lock.
        /// </summary>
        public void StartProcess()
        {
            for (int i = 0; i < PROCESS_THREAD_COUNT; i++)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(o =>
                    {
                        // IsStartReceive is checked only between iterations, so a loop blocked in
                        // Monitor.Wait stops only after it is next pulsed.
                        while (IsStartReceive)
                        {
                            //在剩余缓冲区寻找 0xAA 帧头标识
                            lock (LockReceiveBuffer)
                            {
                                ushort dateLen = 0;
                                try
                                {
                                    byte[] frameBuffer = null;

                                    //AA+LenH+LenL+ReseverByte+CRCH+CRCL==7
                                    if (receiveBufferManager.DataCount <= 7)
                                    {
                                        Monitor.Wait(LockReceiveBuffer);
                                        continue;
                                    }
                                    else
                                    {
                                        // Resynchronises by dropping one byte at a time until the
                                        // buffer starts with the 0xAA header.
                                        if (receiveBufferManager[0] != 0xAA)
                                        {
                                            receiveBufferManager.Clear(1);
                                            continue;
                                        }

                                        // From 0xAA through the two length bytes is 5 bytes; a 485
                                        // frame carries one extra address byte, making 6.
                                        int readLength = 5;//帧头到长度字段的字节数

                                        //在Is485的情况下多读取
                                        if (this._Is485)
                                        {
                                            readLength = readLength + 1;
                                        }

                                        byte[] lenBytes = new byte[readLength];

                                        // Copies the header from the start of the buffer; nothing
                                        // is removed until the Clear call below, so the full frame
                                        // is read again from offset 0.
                                        receiveBufferManager.ReadBuffer(
                                            lenBytes
                                            , 0, lenBytes.Length);

                                        // The length sits in the last two header bytes, at index
                                        // 3, or at index 4 for 485.
                                        dateLen = Helper_Protocol.ReverseBytesToU16(lenBytes, readLength - 2);//倒数第二位开始，获取后面数据长度

                                        //长度不合法 || 长度过大
                                        if (dateLen < 0 || dateLen > 1024)
                                        {
                                            receiveBufferManager.Clear(1);
                                            WriteDebugMsg("数据长度错误！");
                                            continue;
                                        }

                                        // Header plus data plus two CRC bytes; for example, a
                                        // non-485 frame with data length 4 is 5 + 4 + 2 = 11
                                        // bytes.
                                        int allframelen = dateLen + readLength + 2;

                                        // Waits when only part of the frame has arrived; the same
                                        // header is parsed again after the next pulse.
                                        if (receiveBufferManager.DataCount < allframelen)
                                        {
                                            Monitor.Wait(LockReceiveBuffer);
                                            continue;
                                        }
                                        else
                                        {
                                            frameBuffer = new byte[allframelen];

                                            receiveBufferManager.ReadBuffer(
                                                frameBuffer, 0, allframelen);

                                            //清楚数据,更换为已读取
                                            receiveBufferManager.Clear(allframelen);

                                            // Wakes another waiter on LockReceiveBuffer now that
                                            // buffer space has been freed.
                                            Monitor.Pulse(LockReceiveBuffer);
                                        }
                                    }

                                    if (frameBuffer != null)
                                    {
                                        // The frame is already removed from the buffer, so a
                                        // failed CRC check or a 485 address mismatch simply
                                        // discards it.
                                        BaseFrame frame = new BaseFrame(frameBuffer);

                                        //CRC校验
                                        if (frame.CheckCRC())
                                        {
                                            //两边都是485，则判断Mac
                                            if (this._Is485 && frame.Serial_Mac != this._485Mac)
                                            {
                                                //不一致则丢弃
                                                continue;
                                            }

                                            // Bit 12 of the control word at "0" marks a reply to a
                                            // command: it is queued for ProcessCallBack, which
                                            // hands it to WaitResponse.
                                            if (frame.CW.CW_12.Equals("0"))
                                            {
                                                WriteDebugMsg("Recive：" + MyString.ByteToString(frame.GetFreamData(this._Is485)));
                                                AddCallBack(CallBackEnum.CommandRec, frame);
                                            }
                                            else //命令上传模式--处理上传事件--命令ID不唯一
                                            {
                                                // Any other frame is an upload and is handled right
                                                // here on the parser thread while LockReceiveBuffer
                                                // is still held.
                                                ProcessUploadMsg(frame);
                                                ProcessCount++;
                                            }
                                        }
                                        else //crc校验不通过
                                        {
                                            // Thrown so the catch below logs it; the bytes were
                                            // already cleared, so parsing continues after this
                                            // frame.
                                            throw new Exception("CRC较验失败！" + MyString.ByteToString(frameBuffer));
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any parse error is logged and the loop goes on.
                                    WriteDebugMsg("解析帧异常！" + ex.Message+ex.StackTrace);
                                }
                            } //endlock
                        } //endwheile
                    })
                    );
            }
        }

        /// <summary>
        /// 等待命令回复（sent：按已发送帧的控制字等待，用于自定义命令）
        /// </summary>
        /// <returns></returns>
        public T WaitResponse<T>(BaseFrame sent = null) where T : BaseFrame, new()
        {
            string cw8_11 = "";
            byte cwMid = 0xFF;
            // Without a sent frame, the expected control word comes from T's name: for
            // SolnoNor.Protocol.Frame_0001_0A the parts after '_' give CW_8_11 "0001" and MID
            // 0x0A. Other type names leave "" and 0xFF.
            string type = typeof(T).ToString();
            if (type.StartsWith("SolnoNor.Protocol.Frame_"))
            {
                try
                {
                    string[] temp = type.Split('_');
                    cw8_11 = temp[1];
                    cwMid = MyString.StringToByte(temp[2])[0];
                }
                catch { }
            }
            // A sent frame overrides the type-derived values with its own CW_8_11 and MID.
            if (sent != null)
            {
                cw8_11 = sent.CW.CW_8_11;
                cwMid = sent.CW.CW_MID;
            }

            T ret = new T();

            BaseFrame tempFrame = null;
            // A reply that arrived before this call is used if it matches; a stored reply that
            // does not match is discarded.
            lock (LastProcessFrameLock)
            {
                if (LastProcessFrame != null)
                {
                    if (cw8_11.Equals(LastProcessFrame.CW.CW_8_11)
                        && (cwMid == LastProcessFrame.CW.CW_MID)
                        )
                    {
                        tempFrame = LastProcessFrame;
                        LastProcessFrame = null;
                    }
                    else
                    {
                        LastProcessFrame = null;
                    }
                }
                if (tempFrame == null)
                {
                    // Up to three waits of 3 s each, so at most about 9 s. Each non-matching reply
                    // that wakes the wait is discarded and uses up one of the three tries.
                    for (int i = 0; i < 3; i++)
                    {
                        Monitor.Wait(LastProcessFrameLock, 3 * 1000);

                        if (LastProcessFrame != null)
                        {
                            if (cw8_11.Equals(LastProcessFrame.CW.CW_8_11) && (cwMid == LastProcessFrame.CW.CW_MID))
                            {
                                tempFrame = LastProcessFrame;
                                LastProcessFrame = null;
                                break;
                            }
                            else
                            {
                                LastProcessFrame = null;
                                continue;
                            }
                        }

                    }
                }
            }

            if (tempFrame != null)
            {
                // Fields are copied into a new T so the caller gets T's own GetReturnData parsing
                // of the reply.
                ret.CW = tempFrame.CW;
                ret.Serial_Mac=tempFrame.Serial_Mac;
                ret.Data_Len = tempFrame.Data_Len;
                ret.Data = tempFrame.Data;
                ret.CRC = tempFrame.CRC;
            }
            else
            {
                // Null signals that no matching reply came in time.
                return null;
            }

            return ret;
        }
        /// <summary>
        /// 处理上传的消息
        /// </summary>
        /// <param name="bf"></param>
        public void ProcessUploadMsg(BaseFrame bf)
        {
            //标签上传104
            if (bf.CW.CW_MID == 0 && bf.CW.CW_8_11.Equals("0010"))
            {
                // Tag upload with MID 0 in group "0010": the tag is parsed with mode 0 and queued,
                // so ProcessCallBack delivers it to the log.
                Tag_Model tag_6C = new Tag_Model(bf.Data, 0, this.ConnectName);
                AddCallBack(CallBackEnum.Tag, tag_6C);
            }
            //标签上传EPC模式
            else if (bf.CW.CW_MID == 32 && bf.CW.CW_8_11.Equals("0010"))
            {
                // MID 32 parses the tag with mode 1 and, unlike MID 0, passes it to the log
                // directly on the parser thread.
                Tag_Model tag_6C = new Tag_Model(bf.Data, 1, this.ConnectName);
                log.OutPutTags(tag_6C);
            }
            //标签盘存结束0x1A
            else if (bf.CW.CW_MID == 1 && bf.CW.CW_8_11.Equals("0010"))
            {
                // MID 1 in group "0010" queues an end-of-inventory notice with no payload.
                AddCallBack(CallBackEnum.TagOver, new object());
            }
            //主动连接确认帧0x12
            else if (bf.CW.CW_MID == 0x12 && bf.CW.CW_8_11.Equals("0001"))
            {
                // The first four data bytes are reversed before BitConverter reads them, so on a
                // little-endian host they are taken as a big-endian count. That count is echoed
                // back in a Frame_0001_12 reply.
                byte[] timebytes = new byte[4];
                Array.Copy(bf.Data, 0, timebytes, 0, 4);
                Array.Reverse(timebytes);
                int count = BitConverter.ToInt32(timebytes, 0);
                BaseFrame send = new Frame_0001_12(count);
                WriteDebugMsg("收到连接确认帧：" + MyString.ByteToString(bf.Data));
                SendSingleFrame(send);
                WriteDebugMsg("已回复连接确认...");
            }
            //GPIO触发开始
            else if (bf.CW.CW_MID == 0 && bf.CW.CW_8_11.Equals("0001"))
            {
                // GPI start and end in group "0001" pass Data[0] and Data[1] to the log, with 0
                // for start and 1 for end.
                WriteDebugMsg(bf.Data[0] + "-GPI触发开始");
                log.GPIControlMsg(bf.Data[0], bf.Data[1], 0);
            }
            //GPIO触发结束
            else if (bf.CW.CW_MID == 1 && bf.CW.CW_8_11.Equals("0001"))
            {
                // Combinations of MID and group not listed above fall through and are ignored.
                WriteDebugMsg(bf.Data[0] + "-GPI触发结束");
                log.GPIControlMsg(bf.Data[0], bf.Data[1], 1);
            }
        }

        #region 公共方法

        public void AddTags(Tag_Model tag_6C)
        {
            // The key joins EPC and TID, so a repeat of the same pair keeps the first Tag_Model
            // and ignores later ones.
            string key = tag_6C.EPC + "|" + tag_6C.TID;
            if (!dic_NowTags.ContainsKey(key))
            {
                dic_NowTags.Add(key, tag_6C);
            }
        }

        public void ClearTagData()
        {
            dic_NowTags.Clear();
            // Also resets the upload-frame counter.
            ProcessCount = 0;
        }

        public void AddCallBack(CallBackEnum type, object param)
        {
            CallBackModel model = new CallBackModel();
            model.CallBackType = type;
            model.CallBackParam = param;

            // Enqueue and Pulse happen under the same lock, so a consumer waiting on an empty
            // queue is woken.
            lock (CallBackQueueLock)
            {
                CallBackQueue.Enqueue(model);
                Monitor.Pulse(CallBackQueueLock);
            }
        }

        /// <summary>
        /// Runs on the ProcessCallBack thread: Tag and TagOver go to the log, CommandRec is
        /// published for WaitResponse, and GPIO does nothing.
        /// </summary>
        public void CallBack(CallBackModel callBack)
        {
            if (callBack.CallBackType == CallBackEnum.Tag)
            {
                Tag_Model tag_6C = callBack.CallBackParam as Tag_Model;
                if (tag_6C != null)
                {
                    log.OutPutTags(tag_6C);
                }
            }
            else if (callBack.CallBackType == CallBackEnum.TagOver)
            {
                log.OutPutTagsOver();
            }
            else if (callBack.CallBackType == CallBackEnum.CommandRec)
            {
                BaseFrame frame = callBack.CallBackParam as BaseFrame;
                if (frame != null)
                {
                    //添加到全局对象
                    lock (LastProcessFrameLock)
                    {
                        // A newer reply overwrites one that WaitResponse has not taken yet; the
                        // Pulse wakes a WaitResponse blocked on this lock.
                        LastProcessFrame = frame;
                        Monitor.Pulse(LastProcessFrameLock);
                    }
                }
            }
            else if (callBack.CallBackType == CallBackEnum.GPIO)
            {

            }
        }

        public void ProcessCallBack()
        {
            // The outer lock is held while CallBack runs, so AddCallBack on the parser thread
            // blocks until a callback finishes; the inner lock on the same object just re-enters.
            ThreadPool.QueueUserWorkItem(new WaitCallback(o =>
            {
                while (IsStartReceive)
                {
                    CallBackModel callBack;
                    lock (CallBackQueueLock)
                    {
                        try
                        {
                            callBack = null;

                            lock (CallBackQueueLock)
                            {
                                if (CallBackQueue.Count > 0)
                                {
                                    callBack = CallBackQueue.Dequeue() as CallBackModel;
                                }
                                else
                                {
                                    // Wait fully releases the re-entered lock until AddCallBack
                                    // pulses, then the loop re-checks IsStartReceive.
                                    Monitor.Wait(CallBackQueueLock);
                                    continue;
                                }
                            }

                            if (callBack != null)
                            {
                                CallBack(callBack);
                            }
                        }
                        catch (Exception ex) { WriteDebugMsg("处理消息队列出现异常：" + ex.Message); }
                    }
                }
            }), new object());
        }

        #endregion
    }
}
