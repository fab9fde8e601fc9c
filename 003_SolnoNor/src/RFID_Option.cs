using SolnoNor.MyHelper;
using SolnoNor.Protocol;
using System;

namespace SolnoNor
{
    public class RFID_Option
    {
        private const string S_TIMEOUT = "Communication timeout！";
        private const string S_EXCPTION = "Parameter error！";

        /// <summary>
        /// 01010,Get reader parameters
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.GetReaderProperty();
        /// Returns：Success:0|9D0732022000415000000E0023006C89CF64
        ///     Error:error message
        /// </summary>
        /// <returns>The general information of the reader</returns>
        public string GetReaderProperty(string connID)
        {
            string result = S_TIMEOUT;

            try
            {
                //Step 1：Create a reader connection (eg: serial port, network port or USB port, invoke SDK interface）;
                //Step 2：Set reader connection parameters (eg: serial port, which requires setting the serial port number and baud rate, invoke SDK interface）;
                //Step 3：Connect the reader (eg: call the port opening function of the API, such as opening the serial port;
                //To read tags, you need to establish a connection in advance, after the connection was successfull excute all previous steps.（This step can be ignored, if the connection has been built and the connection was not lost. If the connection between Reader and computer has been broken, you must reconnect.）
                BaseFrame bf = new Frame_0010_00();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(bf);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_00>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            //step 4：Off reader (eg: start inventory instructions，and get tag data (in this step, you can set the callbackfunction) and close the reader）
            return result;
        }


        /// <summary>
        /// 01011,Stop read
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.StopReader();
        /// Returns：Success: 0|Success
        ///     Error: error message
        /// </summary>
        /// <returns> Returns stop success flag </returns>
        public string StopReader(string connID)
        {
            string result = S_TIMEOUT;

            try
            {
                //Step 1 - 3：Connect the reader
                //Step 4：Off reader (eg: start inventory instructions，and get tag data (in this step, you can set the callbackfunction) and close the reader）
                BaseFrame bf = new Frame_0010_FF();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(bf);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_FF>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }



        /// <summary>
        /// 01012,Set reader output power
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.SetReaderPower();
        /// Param：param - "Hex"
        ///     "03" Maximum power level
        ///     "02" Suggested power level
        ///     "01" Minimum power level
        /// Returns：Success： 0|Success
        ///     Error：error message
        /// </summary>
        /// <returns>Returns reader operation status message</returns>
        public string SetReaderPower(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_01(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_01>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }



        /// <summary>
        /// 01013,Get reader output power
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.GetReaderPower();
        /// Returns：Success：26
        ///     Error：error message
        /// </summary>
        /// <returns> Returns reader operation status message </returns>
        public string GetReaderPower(string connID)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame bf = new Frame_0010_02();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(bf);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_02>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }


        /// <summary>
        /// 01014,Set RF
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.SetReaderRF(param)
        /// Param：param - 8 US slots
        ///        "00000000" Min band freq index为0x00,Max band 0x128
        /// Returns：Success： 0|Success
        ///          Error：error message
        /// </summary>
        /// <returns></returns>
        public string SetReaderRF(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_03(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_03>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }


        /// <summary>
        /// 01015,Get RF
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.GetRederRF(param)
        /// Return：Success： 0|Success|8 US slots and index(0x80 US)
        ///        Error：error message
        /// </summary>
        /// <returns>8 US slots and index(0x80 US) </returns>
        public string GetRederRF(string connID)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_04();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_04>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }



        /// <summary>
        /// 01016,Set EPC baseband parameters
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.SetEPCBaseBandParam();
        /// Param：param - BLF&
        ///          BLF 4 Bytes 40：40kHz(M=8,DR=64/3) 41：40kHz(M=4,DR=64/3)
        ///                 400：40kHz(M=2,DR=64/3) 401：40kHz(M=1,DR=64/3)
        ///                 640：64kHz(M=2,DR=64/3) 641：64kHz(M=1,DR=64/3)
        ///                 800：80kHz(M=2,DR=64/3) 801：80kHz(M=1,DR=64/3)
        ///                 960：96kHz(M=2,DR=64/3) 961：96kHz(M=1,DR=64/3)
        ///                 1280：128kHz(M=4,DR=64/3) 12801：128kHz(M=2,DR=64/3)
        ///                 12802：128kHz(M=1,DR=64/3)
        ///                 2560：256kHz(M=4,DR=64/3) 25601：256kHz(M=2,DR=64/3)
        ///                 25602：256kHz(M=1,DR=64/3)
        /// Returns：Success：0|Success
        ///          Error：error message
        /// </summary>
        /// <returns>Returns reader operation status message</returns>
        public string SetEPCBaseBandParam(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_0B(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_0B>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }

        /// <summary>
        /// 01017,Get EPC baseband parameters
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.GetEPCBaseBandParam();
        /// Return：Success：0|BLF|Midx|TR|DR|Q|Session|InventoryFlag|Sel
        ///          Error：error message
        /// </summary>
        /// <returns> Returns reader operation status message </returns>
        public string GetEPCBaseBandParam(string connID)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame bf = new Frame_0010_0C();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(bf);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_0C>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }


        /// <summary>
        /// 01012,Set antenna port power
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.SetANTPowerParam();
        /// Param：param - DataLen&|1|OpAntID&Power&DwellTime&NumberInventoryCycles&
        ///          1.DataLen:Data length of parameter 
        ///          2.1:Support multiple data, 1 is to set the antenna power
        ///          3.OpAntID:Antenna number
        ///          4.Power:Antenna power(The actual corresponding power is 100 times of the setting value)
        /// Returns：Success：0|Success
        ///          Error：error message
        /// </summary>
        /// <returns>Returns reader operation status message</returns>
        public string SetANTPowerParam(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_01(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_01>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }

        /// <summary>
        /// 01013,Read antenna power parameters
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.GetANTPowerParam();
        /// Return：Success：0|DataLen&1|OpAntID&Power|DataLen&1|OpAntID&Power|DataLen&4|
        ///            OpAntID&Power|DataLen&4|OpAntID&Power
        ///          Error：error message
        /// </summary>
        /// <returns>Returns the antenna power parameters</returns>
        public string GetANTPowerParam(string connID)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame bf = new Frame_0010_02();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(bf);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_02>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }


        /// <summary>
        /// 01018,Set work frequency
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.SetReaderWorkFrequency();
        /// Param：param - DataLen&CID|StartFreq&EndFreq&ChannelSpace&ChannelNumber&Dwell|Option&
        ///          DataLen:“10” n 16
        ///          CID:Domain ID       Domain ID= "01" China/840-845MHz
        ///                              Domain ID= “02” China/920-925MHz1
        ///                              Domain ID= “04” Europe/865-868MHz
        ///                              Domain ID= “08” USA/902-928MHz
        ///                              Domain ID= “16” Korea/917-923MHz
        ///                              Domain ID= “32” Japan/952-953MHz
        ///                              Domain ID= “64” China/865-868MHz
        ///                              Domain ID= “FF” 自定义FrequencyPoints
        ///          StartFreq:Start frequency
        ///          EndFreq:End frequency
        ///          ChannelSpace:Channel spacing (Example： 25 = 250KHz)
        ///          ChannelNumber: Channel Nnmber(Example： 3 = 3)
        ///          Dwell:Dwell time
        ///                Dwell= "01" The reader does not hop frequency
        ///                Dwell= “11~FA” The reader needs to hop (17ms~25s)
        ///          Option:Customize FrequencyPoints format:the Frequency Point=FrequencyPoints+FrequencyBand
        ///                    if not set,FrequencyBand Means Frequency Band
        /// Returns：Success：0|Success
        ///          Error：error message
        /// </summary>
        /// <returns>Returns reader operation status message</returns>
        public string SetReaderWorkFrequency(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_05(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_05>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }

        /// <summary>
        /// 01019,Get work frequency
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.GetReaderWorkFrequency();
        /// Return：Success：0|DataLen&CID|StartFreq&EndFreq&ChannelSpace&ChannelNumber&Dwell|Option&
        ///         Error：error message
        /// </summary>
        /// <returns> Get work frequency parameters </returns>
        public string GetReaderWorkFrequency(string connID)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame bf = new Frame_0010_06();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(bf);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_06>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }


        /// <summary>
        /// 01020,Set antenna port status
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.SetReaderANT();
        /// Param：param - Valid Ports&WorkingModel&Scanoutport&interval|
        ///           Valid Ports:Enable port flag bit
        ///           Example：0x3C=5FH;the value's Binary bit is 1101001 for Enable, that the 2, 4, 6, 7, 8 in ml enabled
        ///           WorkingModel:0x01:Turn on a antenna:Inventory time=Inventory parameters/Number of enabled ports
        ///                        0x02:Turn on a antenna:Inventory time: The inventory parameters are independent
        ///                            of the number of ports enabled
        ///           Scanoutport:1 The inventory parameters=Select to take effect of port's power*10
        ///           interval:The time interval for repeated inventory (20ms)
        /// Returns：Success：0|Success
        ///          Error：error message
        /// </summary>
        /// <returns>Returns reader operation status message</returns>
        public string SetReaderANT(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_07(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_07>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }

        /// <summary>
        /// 01021,Read enabled antenna port
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.GetReaderANT();
        /// Return：Success：0|Valid Ports&WorkingModel&Scanoutport|	interval
        ///        Error：error message
        /// </summary>
        /// <returns> Get port information </returns>
        public string GetReaderANT(string connID)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame bf = new Frame_0010_08();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(bf);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_08>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }


        /// <summary>
        /// 01022,Tag update interval
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.SetTagUpdateParam();
        /// Param：param - interval: Parameter interval=Set value*10ms
        /// Returns：Success：0|Success
        ///          Error：error message
        /// </summary>
        /// <returns>Returns reader operation status message</returns>
        public string SetTagUpdateParam(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_09(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_09>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }

        /// <summary>
        /// 01023,Read tag update time interval
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.GetTagUpdateParam();
        /// Return：Success：0|interval*10ms&OutPutMode:02
        ///         Error：error message
        /// </summary>
        /// <returns> Get the interval for tags updates</returns>
        public string GetTagUpdateParam(string connID)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame bf = new Frame_0010_0A();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(bf);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_0A>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }


        /// <summary>
        /// 01024,Set automatic sleep time
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.SetReaderAutoSleepParam();
        /// Param：param - DormancyTime：Parameter is DormancyTime
        ///                 Is in minutes if it's 0xFFFF;
        ///                 Is in seconds if other;
        /// Returns：Success：0|Success
        ///          Error：error message
        /// </summary>
        /// <returns>Returns reader operation status message</returns>
        public string SetReaderAutoSleepParam(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_0D(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_0D>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }

        /// <summary>
        /// 01025,Read automatic sleep time
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.GetReaderAutoSleepParam();
        /// Return：Success：0|0|DormancyTime
        ///         Error：error message
        ///DormancyTime：Parameter is DormancyTime*seconds If it's 0xFFFF:Parameter is DormancyTime*minutes 
        /// </summary>
        /// <returns> Get the auto-acknowledgement parameters </returns>
        public string GetReaderAutoSleepParam(string connID)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame bf = new Frame_0010_0E();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(bf);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_0E>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }


        /// <summary>
        /// 01280,Read EPC Tag data
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.GetEPC(param,callback);
        /// Param：param - ReadOption&AntID,
        ///        Read option ECP/TID/USR/Reserved
        /// ReadOption Byte
        /// EPD section
        /// TID section
        /// USR section (DATA|Address|Len|MemBank)
        /// Reserved district (DATA|Address|Len|MemBank)
        /// Return：Success：Robject.Result:
        ///         Error：
        ///         Robject.Result Error value：
        /// 0x10-No Tag
        /// 0x17-Specifies the antenna number does not exist
        /// 0x19-The Select parameter is not supported
        /// 0x1A-Return error code:The tag does not support the block read commandb,
        /// 0x21-Insufficient tag energy
        /// 0x23-Parameters block overflow
        /// 0x24-The required number of endpoints was not found
        /// 0xF8-CRC check error
        /// 0xF9-Command execution error
        /// 0xFA-Inventory overtime
        /// 0xFB-Unkown error
        /// 0xFC-no tag
        /// Return Success Tag returns the data
        /// Example：Return Tag data：0|C3C51512040023000015|-44|25|1|0|FFFF|01|FFFC
        /// Return value
        /// FFFF-The maximum power level
        ///  
        /// Error
        /// Return result code description error value(Hex)-0x10-No Tag 0x17-Specifies the antenna number does not exist 0x19-The Select parameter is not supported 0x1A-Return error code:
        /// The tag does not support the block read commandb 0x21-Insufficient tag energy 0x23-Parameters block overflow 0x24-The required number 
        /// 0xF8-CRC check error 0xF9-Command execution error 0xFA-Inventory overtime 0xFB-Unkown error 0xFC-no tag of endpoints was not found
        /// </summary>
        /// <returns>Return error value or data</returns>
        public string GetEPC(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                //Step 1：Create a reader connection (eg: serial port, network port or USB port, invoke SDK interface）;
                //Step 2：Set reader connection parameters (eg: serial port, which requires setting the serial port number and baud rate, invoke SDK interface）;
                //Step 3：Connect the reader (eg: call the port opening function of the API, such as opening the serial port;
                //To read tags, you need to establish a connection in advance, after the connection was successfull excute all previous steps.（This step can be ignored, if the connection has been built and the connection was not lost. If the connection between Reader and computer has been broken, you must reconnect.）
                //Step 4：Off reader (eg: start inventory instructions，and get tag data (in this step, you can set the callbackfunction) and close the reader）
                BaseFrame bf = new Frame_0010_10(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(bf);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_10>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }
        /// <summary>
        /// Builds the GetEPC() command frame as a hex string without sending it
        /// </summary>
        public string GetEPC_Command(string connID, string param)
        {
            string result = "";

            try
            {
                BaseFrame reqBF = new Frame_0010_10(param);
                result = MyString.ByteToString(reqBF.GetFreamData(false));
                if (result.Length > 3)
                {
                    result = result.Substring(2, result.Length - 6);
                }
            }
            catch (Exception)
            {
                result = "";
            }

            return result;
        }


        /// <summary>
        /// 01017,Write to the tag memory
        /// </summary>
        /// <summary>
        /// Example： RFID_Option.WriteEPC(param,callback);
        /// Param：param - storage区&AntID
        ///          DATA|Address|永久性|Len|WriteData|AccessPsw|EPC&
        ///          Write data | Write address | Permanent | Parameter length | Write data | Access password | EPC
        ///          Write address 00 EPC storage area
        ///          Permanent 00 Is not affected by a tag power outage
        /// Return：Success：Robject.Result: 
        ///         Error：
        ///         Robject.Result value：
        /// 0x10-No Tag
        /// 0x17-Specifies the antenna number does not exist
        /// 0x19-The Select parameter is not supported
        /// 0x1A-Return error code:The tag does not support the block read commandb,
        /// 0x21-Insufficient tag energy
        /// 0x23-Parameters block overflow
        /// 0x24-The required number of endpoints was not found
        /// 0xF8-CRC check error
        /// 0xF9-Command execution error
        /// 0xFA-Inventory overtime
        /// 0xFB-Unkown error
        /// 0xFC-no tag
        /// </summary>
        /// <returns> Return error value or data</returns>
        public string WriteEPC(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_11(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_11>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }

        /// <summary>
        /// 02040,Lock EPC tag memory area
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.LockEPC(param,callback)
        /// Param Param - Access Password&Lock Zone&AntID
        /// Return：Success：Return 0 lock success
        ///         Error：
        /// 
        /// Robject.Result Error value：
        /// 
        /// 0x10-No Tag
        /// 0x17-Specifies the antenna number does not exist
        /// 0x19-The Select parameter is not supported
        /// 0x1A-Return error code:The tag does not support the block read commandb,
        /// 0x21-Insufficient tag energy
        /// 0x23-Parameters block overflow
        /// 0x24-The required number of endpoints was not found
        /// 0XF8-CRC check error
        /// 0XF9-Command execution error
        /// 0XFA-Inventory overtime
        /// 0XFB-Unkown error
        /// 0XFC-no tag
        /// </summary>
        /// <returns>Return error value or data</returns>
        public string LockEPC(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_12(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_12>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }



        /// <summary>
        /// GB6B,Read 6B Tag data
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.Get6B(param,callback);
        /// Param：param - Address&Len&AntID
        /// Return：Success：Returns the data on the tag's, the callback function return that lable data
        ///         Error：
        /// Robject.Result Error value：
        /// 0x25-Module does not support protocol parameters：GB/T 29768-2013
        /// 0x0F-No Tag
        /// 0x51-An error occurred while reading the label
        /// 0x53-Label was lost
        /// 0x17-Specifies the antenna number does not exist
        /// 0x10-No Tag
        /// 0xFC-no tag
        /// 0x20-Read data error
        /// 0x22-Tag returns an error code:Read permission is not satisfied
        /// 0x23-Parameters block overflow
        /// 0x50-An error occurred while selecting the label
        /// </summary>
        /// <returns>Return error value or data</returns>
        public string Get6B(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_40(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_40>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }
        public string Get6B_Command(string connID, string param)
        {
            string result = "";

            try
            {
                BaseFrame reqBF = new Frame_0010_40(param);
                result = MyString.ByteToString(reqBF.GetFreamData(false));
                if (result.Length > 3)
                {
                    result = result.Substring(2, result.Length - 6);
                }
            }
            catch (Exception)
            {
                result = "";
            }

            return result;
        }


        /// <summary>
        /// 01010,Write 6B memory
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.Write6B(param,callback);
        /// Param：param - Address&EPC_Len&EPCData&AntID
        /// Return：Success：Writer success
        ///         Error：
        /// Robject.Result Error value：
        /// 0x21-Is read-only and no write command is issued
        /// 0x22-No 6B protocol tags found
        /// ox25-Read and write modules have insufficient power,
        /// 0x17-Specifies the antenna number does not exist
        /// 0x10-No Tag
        /// 0x20-Read data error
        /// 0x22-Tag returns an error code:Read permission is not satisfied,
        /// 0x23-Parameters block overflow
        /// 0x51-An error occurred while reading the label
        /// 0x50-An error occurred while selecting the label
        /// 0x53-Label was lost
        /// 0xFC-no tag
        /// </summary>
        /// <returns> Writer success</returns>
        public string Write6B(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_41(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_41>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }

        /// <summary>
        /// 02041,Lock 6B tag memory area
        /// </summary>
        /// <summary>
        /// Example： RFID_Option.Lock6B(param,callback);
        /// Param： param - 锁定IDD&AntID
        /// Return：Success：Return 0 lock success
        ///         Error：
        /// 
        /// Robject.Result Error value：
        /// 
        /// 0x10-No Tag
        /// 0x17-Specifies the antenna number does not exist
        /// 0x20-Read data error
        /// 0x21-Is read-only and no write command is issued
        /// 0x22-Tag returns an error code:Read permission is not satisfied
        /// 0x23-Parameters block overflow
        /// 0x22-No 6B protocol tags found
        /// 0x20-Is in unused
        /// 0x25-Read and write modules have insufficient power
        /// 0x50-An error occurred while selecting the label
        /// 0x51-An error occurred while reading the label
        /// 0x53-Label was lost
        /// 0xFC-no tag
        /// </summary>
        /// <returns> Return error value or data </returns>
        public string Lock6B(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_42(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_42>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }



        /// <summary>
        /// 02042,Query 6B tag memory lock
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.GetLock6B(param,callback);
        /// Param：param - 查询IDD&AntID
        /// Return：Success：0:Not locked|Lock success
        ///          Error：
        /// 
        /// Robject.Result Error value：
        /// 
        /// 0x10-No Tag
        /// 0x17-Specifies the antenna number does not exist
        /// 0x20-Read data error
        /// 0x21-Is read-only and no write command is issued
        /// 0x22-Tag returns an error code:Read permission is not satisfied
        /// 0x23-Parameters block overflow
        /// 0x22-No 6B protocol tags found
        /// 0x20-Is in unused
        /// 0x25-Read and write modules have insufficient power
        /// 0x50-An error occurred while selecting the label
        /// 0x51-An error occurred while reading the label
        /// 0x53-Label was lost
        /// 0xFC-no tag
        /// </summary>
        /// <returns>Return error value or data</returns>
        public string GetLock6B(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_43(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_43>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }

        /// <summary>
        /// 01040,Destroy the EPC tag
        /// </summary>
        /// <summary>
        /// Example： RFID_Option.DestroyEPC(param,callback);
        /// Param：  param - 销毁密码&AntID
        /// Return：Success：Destroyed successfully
        ///         Error：
        /// 
        /// Robject.Result Error value：
        /// 
        /// 0x10-No Tag
        /// 0x17-Specifies the antenna number does not exist
        /// 0x19-The Select parameter is not supported
        /// 0x1A-Return error code:The tag does not support the block read commandb,
        /// 0x21-Insufficient tag energy
        /// 0x23-Parameters block overflow
        /// 0x24-The required number of endpoints was not found
        /// 0xF8-CRC check error
        /// 0xF9-Command execution error
        /// 0xFA-Inventory overtime
        /// 0xFB-Unkown error
        /// 0xFC-no tag
        /// </summary>
        /// <returns>Return error value or data</returns>
        public string DestroyEPC(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0010_13(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0010_13>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }


        /// <summary>
        /// 01050,The reader continuously outputs sine wave
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.SendCarrier(repeat,frequency);
        /// param：repeat - Continuous output interval:1 Default settings interval
        ///        frequency - Point frequency
        /// Returns：Success：0|Success
        ///          Error：error message
        /// </summary>
        /// <returns>Returns reader operation status message</returns>
        public string SendCarrier(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                string[] sInfo = param.Split('|');
                BaseFrame req = new Frame_0101_00(Byte.Parse(sInfo[0]), Byte.Parse(sInfo[1]));
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0101_00>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }


        /// <summary>
        /// 01051,Reader-sine waves are continuously outputted at different power levels
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.Set_0101_01（)
        /// Param：param - Change interval:interval（Default 1 s）
        ///        Frequency is the index of the frequency
        /// Returns：Success：0|Success
        ///          Error：error message
        /// </summary>
        /// <returns>Returns reader operation status message</returns>
        public string Set_0101_01(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                string[] sInfo = param.Split('|');
                BaseFrame req = new Frame_0101_01(SByte.Parse(sInfo[0]), Byte.Parse(sInfo[1]));
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0101_01>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }

        /// <summary>
        /// 01052,Sets the continuous output parameters of the sine wave
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.Get_0101_02();
        /// Return：Success：0|	TestTimeöŒ0|0
        ///        Error：error message
        /// </summary>
        /// <returns> Get port information </returns>
        public string Get_0101_02(string connID)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame bf = new Frame_0101_02();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(bf);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0101_02>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }


        /// <summary>
        /// 01536,Set the RSSI with different frequency
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.Set_0101_03();
        /// Param：param - 1|startFrequency&EndFrequency&measureTime&dwell,1|Hopping CID&index
        ///          1|Continue，start frequency&stop frequency&dwell time measurement&residence time of hopping 1 CID&point of index of absolute frequency
        /// Returns：Success：0|Success
        ///          Error：error message
        /// </summary>
        /// <returns>Returns reader operation status message</returns>
        public string Set_0101_03(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                string[] sInfo = param.Split('|');
                BaseFrame req = new Frame_0101_03(Byte.Parse(sInfo[0]), Byte.Parse(sInfo[1]), Byte.Parse(sInfo[2]), Byte.Parse(sInfo[3]));
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0101_03>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }

        /// <summary>
        /// 01537,RSSI for reading different frequency points and antenna ports
        /// </summary>
        /// <summary>
        /// Example：RFID_Option，Get_0101_04(param)；
        /// param：1|Frequency&Ant,Read s Frequency value&Read the antenna port
        /// Return：Success：47|00|OP_Ant|BLF|Point|Raw_RSSI|Actual_RSSI|DwellTime|InventoryTime|CH_Num|C>
        ///        Error：error message
        /// </summary>
        /// <returns> Get port information </returns>
        public string Get_0101_04(string connID, string param)
        {
            string result = S_TIMEOUT;

            try
            {
                string[] sInfo = param.Split('|');
                BaseFrame req = new Frame_0101_04(Byte.Parse(sInfo[0]), Byte.Parse(sInfo[1]));
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0101_04>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }


        /// <summary>
        /// 01538,Read RSSI cycle at different frequency
        /// </summary>
        /// <summary>
        /// Example：RFID_Option.Get_0101_05()；
        /// Return：Success：0:Locked|1:Success
        ///         Error：error message
        /// </summary>
        /// <returns>Return error value or data</returns>
        public string Get_0101_05(string connID)
        {
            string result = S_TIMEOUT;

            try
            {
                BaseFrame req = new Frame_0101_05();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(req);

                //Frame
                BaseFrame bfRes = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0101_05>();
                if (bfRes != null) result = bfRes.GetReturnData();
            }
            catch (Exception)
            {
                result = S_EXCPTION;
            }

            return result;
        }
    }
}
