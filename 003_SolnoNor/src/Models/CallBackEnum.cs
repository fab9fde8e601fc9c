/*
 * Kinds of actively uploaded data; the values jump from 0x02 to 0x09 for GPI status.
 */
namespace SolnoNor.Models
{
    public enum CallBackEnum
    {
        Tag = 0x00, //标签上传
        TagOver = 0x01,//标签结束
        CommandRec = 0x02,//非标签主动上传数据集合
        GPIO = 0x09,          //主动上传GPI状态
    }
}
