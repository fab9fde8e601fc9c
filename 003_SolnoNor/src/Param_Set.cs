/*
 * Runs reader configuration queries and settings as request and reply exchanges over a connection
 * looked up by connID in BraneTo.DIC_CONNECT. Each call builds one frame object and sends it with
 * SendSingleFrame. It then waits in WaitResponse for a reply of that same frame type and returns
 * the reply's GetReturnData string. A null reply becomes the timeout text and any exception
 * becomes the parameter-error text. The two update methods instead resend a frame up to three
 * times and return an empty string on failure, while ReSetReader sends without waiting or
 * catching.
 */
namespace SolnoNor
{
    using SolnoNor.Models;
    using SolnoNor.MyHelper;
    using SolnoNor.Protocol;
    using System;
    using System.Runtime.CompilerServices;

    public class Param_Set
    {
        /// <summary>
        /// Result texts for the query and set methods: the first stands for any thrown exception,
        /// the second for a missing reply. The methods write the same text as string literals.
        /// </summary>
        private const string S_EXCPTION = "Parameter error！";
        private const string S_TIMEOUT = "Communication timeout！";

        /// <summary>
        /// Each method passes its own request class as the WaitResponse type argument, pairing each
        /// request with its reply by type. Here both are Frame_0001_16.
        /// </summary>
        public string GetReader485(string connID)
        {
            // Preset to the timeout text so that a null reply leaves it in place; only a non-null
            // frame replaces it.
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_16();
                // Anything thrown by the connID lookup, the send or the wait is caught below and
                // reported as the parameter-error text.
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_16>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// Base-band software version query. It takes nothing beyond connID and uses Frame_0001_01
        /// for both request and reply.
        /// </summary>
        public string GetReaderBaseBandSoftVersion(string connID)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_01();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_01>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// The only query that forwards a caller string, param, into its request frame.
        /// Frame_0001_0C also names the reply type.
        /// </summary>
        public string GetReaderGPIParam(string connID, string param)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_0C(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_0C>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// GPI state is read with Frame_0001_0A, while outputs are set through SetReaderGPOState
        /// with Frame_0001_09.
        /// </summary>
        public string GetReaderGPIState(string connID)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_0A();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_0A>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// Information query with Frame_0001_00. The returned string is whatever GetReturnData
        /// builds from the reply, passed through unchanged.
        /// </summary>
        public string GetReaderInformation(string connID)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_00();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_00>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// MAC parameter query with Frame_0001_06. The write counterpart is SetReaderMacParam with
        /// Frame_0001_13.
        /// </summary>
        public string GetReaderMacParam(string connID)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_06();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_06>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// Network port query with Frame_0001_05, paired with the Frame_0001_04 write in
        /// SetReaderNetworkPortParam.
        /// </summary>
        public string GetReaderNetworkPortParam(string connID)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_05();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_05>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// Serial port query with Frame_0001_03, paired with the Frame_0001_02 write in
        /// SetReaderSerialPortParam.
        /// </summary>
        public string GetReaderSerialPortParam(string connID)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_03();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_03>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// Server or client mode query with Frame_0001_08. SetReaderServerOrClient writes the mode
        /// with Frame_0001_07.
        /// </summary>
        public string GetReaderServerOrClient(string connID)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_08();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_08>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// UTC query with Frame_0001_11. SetReaderUTC writes with Frame_0001_10.
        /// </summary>
        public string GetReaderUTC(string connID)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_11();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_11>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// WG query with Frame_0001_0E. SetReaderWG writes with Frame_0001_0D.
        /// </summary>
        public string GetReaderWG(string connID)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_0E();
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_0E>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// Sends Frame_0001_0F and returns without waiting for any reply. It has no try block, so a
        /// lookup or send failure reaches the caller as an exception.
        /// </summary>
        public void ReSetReader(string connID)
        {
            BaseFrame frm = new Frame_0001_0F();
            BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
        }

        /// <summary>
        /// The setters follow the query pattern but pass param to the frame constructor. A
        /// constructor that throws on param is caught too, giving the parameter-error text before
        /// anything is sent.
        /// </summary>
        public string SetReader485(string connID, string param)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_15(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_15>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// GPI parameter write with Frame_0001_0B. GetReaderGPIParam reads it back with
        /// Frame_0001_0C.
        /// </summary>
        public string SetReaderGPIParam(string connID, string param)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_0B(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_0B>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// GPO state write with Frame_0001_09. The reply text is returned as is, so any success or
        /// failure wording comes from that frame class.
        /// </summary>
        public string SetReaderGPOState(string connID, string param)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_09(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_09>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// MAC parameter write with Frame_0001_13, which waits for a Frame_0001_13 reply.
        /// </summary>
        public string SetReaderMacParam(string connID, string param)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_13(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_13>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// Network port write with Frame_0001_04. A null reply returns the timeout text even though
        /// the request was already sent.
        /// </summary>
        public string SetReaderNetworkPortParam(string connID, string param)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_04(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_04>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// Restore-factory request, which also carries param. Like the other setters, it returns
        /// the timeout text when no Frame_0001_14 reply arrives.
        /// </summary>
        public string SetReaderRestoreFactory(string connID, string param)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_14(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_14>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// Serial port write with Frame_0001_02, read back by GetReaderSerialPortParam with
        /// Frame_0001_03.
        /// </summary>
        public string SetReaderSerialPortParam(string connID, string param)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_02(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_02>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// Mode write with Frame_0001_07, matched to a Frame_0001_07 reply.
        /// </summary>
        public string SetReaderServerOrClient(string connID, string param)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_07(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_07>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// UTC write with Frame_0001_10. The format of param is left to that frame's constructor.
        /// </summary>
        public string SetReaderUTC(string connID, string param)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_10(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_10>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// WG write with Frame_0001_0D, matched to a Frame_0001_0D reply.
        /// </summary>
        public string SetReaderWG(string connID, string param)
        {
            string result = "Communication timeout！";
            try
            {
                BaseFrame frm = new Frame_0001_0D(param);
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0001_0D>();
                if (baseFrame != null)
                {
                    result = baseFrame.GetReturnData();
                }
            }
            catch (Exception)
            {
                result = "Parameter error！";
            }
            return result;
        }

        /// <summary>
        /// Sends the same Frame_0100_00, built once from dataIndex and param, up to three times and
        /// stops at the first non-empty reply string. Example: if the first wait returns null and
        /// the second returns a frame with text, two sends happen and that text is returned.
        /// </summary>
        public string UpdateApplication(string connID, uint dataIndex, byte[] param)
        {
            string returnData = "";
            try
            {
                BaseFrame frm = new Frame_0100_00(dataIndex, param);
                for (int i = 0; i < 3; i++)
                {
                    BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                    BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0100_00>();
                    // A null reply leaves returnData empty, since any earlier non-empty value
                    // would already have been returned.
                    if (baseFrame != null)
                    {
                        returnData = baseFrame.GetReturnData();
                    }
                    // A reply whose GetReturnData is null or empty counts like a missing reply and
                    // leads to another send.
                    if (!string.IsNullOrEmpty(returnData))
                    {
                        return returnData;
                    }
                }
                // After three empty attempts the result is "", not the timeout text that the other
                // methods use.
                return returnData;
            }
            catch (Exception)
            {
                // Exceptions also map to "", the same value returned after three empty attempts.
                return "";
            }
        }

        /// <summary>
        /// Same retry scheme as UpdateApplication, using Frame_0100_01 for both the request and the
        /// expected reply.
        /// </summary>
        public string UpdateBaseBand(string connID, uint dataIndex, byte[] param)
        {
            string returnData = "";
            try
            {
                BaseFrame frm = new Frame_0100_01(dataIndex, param);
                for (int i = 0; i < 3; i++)
                {
                    BraneTo.DIC_CONNECT[connID].SendSingleFrame(frm);
                    BaseFrame baseFrame = BraneTo.DIC_CONNECT[connID].WaitResponse<Frame_0100_01>();
                    if (baseFrame != null)
                    {
                        returnData = baseFrame.GetReturnData();
                    }
                    if (!string.IsNullOrEmpty(returnData))
                    {
                        return returnData;
                    }
                }
                // Reached only when all three attempts gave no text, so this returns "".
                return returnData;
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
