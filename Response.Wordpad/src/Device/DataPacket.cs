namespace MILATOR.Response.Wordpad.Device
{
    /// <summary>
    /// One report exchanged with the receiver. With a one-indexed packet, byte 0 is the report id,
    /// byte 1 the length byte and byte 2 the code byte; the payload follows. Bytes are appended at
    /// a write cursor that starts at the code byte.
    /// </summary>
    public class DataPacket
    {
        private readonly int lengthPosition;
        private int position;

        public DataPacket(int length, bool isOneIndexed)
        {
            Data = new byte[length];
            lengthPosition = isOneIndexed ? 1 : 0;
            position = lengthPosition + 1;
        }

        public byte[] Data { get; private set; }

        public byte LengthByte
        {
            get { return Data[lengthPosition]; }
        }

        public byte CodeByte
        {
            get { return Data[lengthPosition + 1]; }
        }

        /// <summary>
        /// Sets the length byte to the count of bytes written from the code byte on. A packet
        /// filled directly through Data keeps the length byte it was given.
        /// </summary>
        public void CalculateLengthByte()
        {
            if (position > lengthPosition + 1)
            {
                Data[lengthPosition] = (byte)(position - lengthPosition - 1);
            }
        }

        public void AddByte(byte value)
        {
            Data[position++] = value;
        }

        /// <summary>
        /// Appends the bytes, preceded by their count when prependLength is set.
        /// </summary>
        public void AddBytes(byte[] values, bool prependLength)
        {
            if (prependLength)
            {
                AddByte((byte)values.Length);
            }
            foreach (byte value in values)
            {
                AddByte(value);
            }
        }

        public void AddIntBigEndian(uint value)
        {
            AddByte((byte)(value >> 24));
            AddByte((byte)(value >> 16));
            AddByte((byte)(value >> 8));
            AddByte((byte)value);
        }

        public void AddShortLittleEndian(ushort value)
        {
            AddByte((byte)(value & 0xFF));
            AddByte((byte)(value >> 8));
        }

        /// <summary>
        /// Writes the low five bits of the value with the three flags in bits 7, 6 and 5.
        /// </summary>
        public void AddWithFlags(byte value, bool flagBit7, bool flagBit6, bool flagBit5)
        {
            byte data = (byte)(value & 0x1F);
            if (flagBit7)
            {
                data |= 0x80;
            }
            if (flagBit6)
            {
                data |= 0x40;
            }
            if (flagBit5)
            {
                data |= 0x20;
            }
            AddByte(data);
        }

        public byte GetByte(int index)
        {
            return Data[index];
        }

        public uint GetIntBigEndian(int index)
        {
            return (uint)(Data[index] << 24 | Data[index + 1] << 16 | Data[index + 2] << 8 | Data[index + 3]);
        }

        public uint GetIntLittleEndian(int index)
        {
            return (uint)(Data[index] | Data[index + 1] << 8 | Data[index + 2] << 16 | Data[index + 3] << 24);
        }

        public ushort GetShortLittleEndian(int index)
        {
            return (ushort)(Data[index] | Data[index + 1] << 8);
        }
    }
}
