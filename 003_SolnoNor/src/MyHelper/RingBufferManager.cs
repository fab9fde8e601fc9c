/*
 * Keeps received bytes in a fixed array that wraps around: start marks the oldest byte, DataCount
 * counts the bytes after it, and indexes wrap modulo the capacity. A write larger than the free
 * space throws. A read copies from the oldest byte without removing anything, and Clear then drops
 * those bytes.
 */
using System;

namespace SolnoNor.MyHelper
{
    /// <summary>
    /// 环形接收缓冲区：写入追加到尾部，读取从头部复制，Clear 从头部丢弃
    /// </summary>
    public class RingBufferManager
    {
        private readonly byte[] buffer;
        private int start = 0;

        public RingBufferManager(int capacity)
        {
            buffer = new byte[capacity];
        }

        public int DataCount { get; private set; }

        public byte this[int index]
        {
            get { return buffer[(start + index) % buffer.Length]; }
        }

        public void WriteBuffer(byte[] data, int offset, int count)
        {
            if (count > buffer.Length - DataCount) throw new Exception("缓冲区已满！");
            for (int i = 0; i < count; i++)
                buffer[(start + DataCount + i) % buffer.Length] = data[offset + i];
            DataCount += count;
        }

        public void ReadBuffer(byte[] target, int offset, int count)
        {
            for (int i = 0; i < count; i++)
                target[offset + i] = this[i];
        }

        public void Clear(int count)
        {
            count = Math.Min(count, DataCount);
            // With capacity 8 and start 6, clearing 3 bytes moves start to 1.
            start = (start + count) % buffer.Length;
            DataCount -= count;
        }
    }
}
