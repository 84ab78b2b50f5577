/*
 * Builds a byte-coded command stream. Each command is a one-byte code followed by operand bytes,
 * and coordinates are checked against a 160 by 128 area. Some operands refer to sprites, palettes
 * or other streams whose numeric ids are not known yet. These are written as zero or flag-only
 * placeholder bytes, and their positions are queued in four unresolved lists. Once ids are
 * assigned, ResolveProgressBar, ResolveResourceIds, ResolveBroadcastIndices and ResolvePaintIds
 * patch those positions and empty the lists; only then will ConstructBroadcastPacket cut the bytes
 * into 30-byte packets. ConstructPaintPacket instead wraps the whole stream in one packet.
 * Length-prefixed blocks reserve a byte with StartMark and patch it with EndMark, and an open
 * polyline blocks every other command until EndPolyLine.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Interface.Image;

namespace MILATOR.Response.Wordpad.Interface
{
    public class PaintStream
    {
        // constants
        private const byte ScreenWidth = 160;
        private const byte ScreenHeight = 128;
        /// <summary>
        /// MaxAllowedX and MaxAllowedY are the largest valid coordinates. The code also uses
        /// MaxAllowedY (127) as a seven-bit mask and MaxAllowedHeight (128) as the bit 7 flag in
        /// many operand bytes, so changing these values changes the byte encoding, not only the
        /// bounds checks.
        /// </summary>
        private const int MaxAllowedX = 159;
        private const int MaxAllowedY = 127;
        private const int MaxAllowedWidth = 160;
        private const int MaxAllowedHeight = 128;
        /// <summary>
        /// Matches PaintMax: paint ids run from 0 to 23.
        /// </summary>
        public const int PaintSlotCount = 24;
        /// <summary>
        /// Paint ids top out at 23 (0x17), so each fits in the low five bits of a byte.
        /// AddBroadcastReference relies on this when it sets 0x20 and 0x40 beside the id.
        /// PaintIndividual and PaintUnits are aliases sharing the values of Paint1 and Paint2.
        /// </summary>
        public enum PaintEnum : byte
        {
            Paint1 = 0,
            Paint2 = 1,
            Paint3 = 2,
            Paint4 = 3,
            Paint5 = 4,
            Paint6 = 5,
            Paint7 = 6,
            Paint8 = 7,
            Paint9 = 8,
            Paint10 = 9,
            Paint11 = 10,
            Paint12 = 11,
            Paint13 = 12,
            Paint14 = 13,
            Paint15 = 14,
            Paint16 = 15,
            Paint17 = 16,
            Paint18 = 17,
            Paint19 = 18,
            Paint20 = 19,
            Paint21 = 20,
            Paint22 = 21,
            Paint23 = 22,
            Paint24 = 23,
            PaintUpperLimit = 23,
            PaintMax = PaintUpperLimit + 1,
            PaintIndividual = Paint1,
            PaintUnits = Paint2,
        }
        /// <summary>
        /// Sprite ids run from 0 to 31, so they need only the low five bits of the byte they are
        /// written into.
        /// </summary>
        public enum SpriteEnum : byte
        {
            Sprite1 = 0,
            Sprite2 = 1,
            Sprite3 = 2,
            Sprite4 = 3,
            Sprite5 = 4,
            Sprite6 = 5,
            Sprite7 = 6,
            Sprite8 = 7,
            Sprite9 = 8,
            Sprite10 = 9,
            Sprite11 = 10,
            Sprite12 = 11,
            Sprite13 = 12,
            Sprite14 = 13,
            Sprite15 = 14,
            Sprite16 = 15,
            Sprite17 = 16,
            Sprite18 = 17,
            Sprite19 = 18,
            Sprite20 = 19,
            Sprite21 = 20,
            Sprite22 = 21,
            Sprite23 = 22,
            Sprite24 = 23,
            Sprite25 = 24,
            Sprite26 = 25,
            Sprite27 = 26,
            Sprite28 = 27,
            Sprite29 = 28,
            Sprite30 = 29,
            Sprite31 = 30,
            Sprite32 = 31,
            SpriteUpperLimit = 31,
        }
        /// <summary>
        /// Palette ids run from 0 to 15, so two of them fit in one byte, which the nybble-packing
        /// helpers use.
        /// </summary>
        public enum PaletteEnum : byte
        {
            Palette1 = 0,
            Palette2 = 1,
            Palette3 = 2,
            Palette4 = 3,
            Palette5 = 4,
            Palette6 = 5,
            Palette7 = 6,
            Palette8 = 7,
            Palette9 = 8,
            Palette10 = 9,
            Palette11 = 10,
            Palette12 = 11,
            Palette13 = 12,
            Palette14 = 13,
            Palette15 = 14,
            Palette16 = 15,
            PaletteUpperLimit = 15,
        }
        /// <summary>
        /// Each value is a single bit (bits 2 to 6). AddCreateTextbox combines it with bit 0
        /// (numbers), bit 1 (text) and bit 7 (extended) in one flags byte without overlap.
        /// </summary>
        public enum TextboxDefaultEnum
        {
            Number = 4,
            LowerCase = 8,
            UpperCase = 16,
            LowerCaseExtended = 32,
            UpperCaseExtended = 64,
        }

        // fields
        private List<byte> dataBytes = new List<byte>();
        /// <summary>
        /// Each unresolved entry records a byte position in dataBytes whose final value is only
        /// known later. The matching Resolve method patches it and clears its list, and
        /// ConstructBroadcastPacket throws while any list still has entries.
        /// </summary>
        private List<UnresolvedProgressBar> unresolvedProgressBars = new List<UnresolvedProgressBar>();
        private List<UnresolvedResourceId> unresolvedResourceIds = new List<UnresolvedResourceId>();
        private List<UnresolvedBroadcastIndex> unresolvedBroadcastIndices = new List<UnresolvedBroadcastIndex>();
        private List<UnresolvedPaintId> unresolvedPaintIds = new List<UnresolvedPaintId>();

        /// <summary>
        /// True between BeginPolyLine and EndPolyLine. While it is set, Add(CodeEnum) throws, so no
        /// other command can be written into the middle of the point list.
        /// </summary>
        private bool PolyLineOpen = false;

        // enums
        private enum CodeEnum
        {
            /// <summary>
            /// First byte of each command. ListReturn and TextboxReturn both have the value 49, so
            /// either name writes the same byte.
            /// </summary>
            Null = 0,
            Clear = 1,
            InLine = 2,
            Call = 3,
            EditLock = 5,
            SystemPalette = 7,
            Reset = 9,
            AnimSync = 11,
            AnimAsync = 12,
            Redraw = 13,
            Update = 14,
            Sleep = 113,
            Package = 112,
            KeyRoller = 114,
            TabSpace = 53,
            FontTable = 54,
            CreateText = 16,
            CreateRect = 17,
            CreateBitmap = 18,
            CreateTextMode = 19,
            CreatePalette = 21,
            CreateTextbox = 23,
            CreateTextCount = 24,
            CreateProgressBar = 26,
            CreatePolyLine = 27,
            CreateList = 28,
            CreateDuplicate = 30,
            CreateGrid = 31,
            MotionLinear = 32,
            MotionRadial = 33,
            MotionColour = 34,
            MotionBlink = 35,
            MotionWait = 36,
            MotionClear = 39,
            TextboxSet = 48,
            TextboxReturn = 49,
            TextboxClear = 50,
            TextboxCursor = 51,
            TextboxCondition = 52,
            TextboxTrigger = 55,
            TextboxTapMap = 56,
            ListSelect = 65,
            ListCheck = 66,
            ListMultiCheck = 67,
            ListMap = 70,
            ListReturn = 49,
            ChangeText = 80,
            ChangePosition = 81,
            ChangeColour = 82,
            ChangeVisibility = 83,
            ChangePalette = 84,
            ChangeTextData = 87,
            TransformPalette = 85,
            GridReport = 96,
            GridPosition = 97,
            KeyActionColour = 86,
            KeyActionExecute = 4,
            KeyEmulate = 8,
            KeyLock = 10,
            KeyUnlock = 15,
        }

        // ctor and properties
        private int? InLineMarker = null;

        /// <summary>
        /// While a list map is open, listMapMarker holds the position of its reserved count byte
        /// and listMapCounter counts the AddListMap calls; EndListMap stores that count, not a byte
        /// length. InLineMarker plays the same role for BeginInLine/EndInLine, but EndInLine stores
        /// a byte length.
        /// </summary>
        private int? listMapMarker = null;
        private int listMapCounter;

        /// <summary>
        /// A new stream has no bytes at all, since only Clear adds the leading null. It has no
        /// resolved ids and is marked as referenced by paint id.
        /// </summary>
        public PaintStream(string debugName = null)
        {
            DebugName = debugName;
            ResolvedPaintId = null;
            ResolvedBroadcastIndex = null;
            IsReferencedByPaintId = true;
        }

        /// <summary>
        /// Copies only the data bytes. The source's unresolved lists, resolved ids and flags are
        /// not carried over, so placeholders copied from an unresolved source stay zero unless
        /// patched some other way.
        /// </summary>
        public PaintStream(PaintStream copyDataFrom, string debugName = null)
            : this(debugName)
        {
            this.dataBytes.AddRange(copyDataFrom.dataBytes);
        }

        public string DebugName { get; set; }

        public bool IsReferencedByPaintId { get; set; }

        /// <summary>
        /// Counts every byte written so far, placeholders and reserved length bytes included.
        /// </summary>
        public int Length { get { return this.dataBytes.Count; } }

        /// <summary>
        /// Set from outside this class. Other streams read these when resolving references to this
        /// one, and AddKeyAction(key, PaintStream) uses ResolvedPaintId directly if it is already
        /// set.
        /// </summary>
        public ushort? ResolvedBroadcastIndex { get; set; }

        public PaintEnum? ResolvedPaintId { get; set; }

        /// <summary>
        /// Every pending progress bar gets the same three bytes: broadcastCount big-endian in two
        /// bytes, then fontCount. For example, 300 broadcasts and 5 fonts give 0x01, 0x2C, 0x05.
        /// These are plain assignments, so anything already in the placeholders is overwritten.
        /// </summary>
        public void ResolveProgressBar(int broadcastCount, int fontCount)
        {
            int completeCount = broadcastCount;

            foreach (var bar in this.unresolvedProgressBars)
            {
                this.dataBytes[bar.Position] = (byte)(completeCount >> 8);
                this.dataBytes[bar.Position + 1] = (byte)(completeCount & 0xFF);
                this.dataBytes[bar.Position + 2] = (byte)fontCount;
            }

            this.unresolvedProgressBars.Clear();
        }

        /// <summary>
        /// A resource with no AbsoluteId yet but with a CopySource gets CopyOffset called before
        /// its id is read. A resource with neither throws, leaving this list and any bytes already
        /// patched in this pass as they are.
        /// </summary>
        public void ResolveResourceIds()
        {
            foreach (var u in this.unresolvedResourceIds)
            {
                if (u.Resource.AbsoluteId == null)
                {
                    if (u.Resource.CopySource != null)
                    {
                        u.Resource.CopyOffset();
                    }
                    else
                    {
                        throw new InvalidOperationException("unresolved resource not offset yet");
                    }
                }

                // Ids are ORed in so that flag bits already written into the placeholder survive.
                // An upper-nybble entry shifts the id left by four; for example, id 3 upper and id
                // 5 lower at the same position give 0x35.
                if (u.UpperNybble)
                    this.dataBytes[u.Position] =
                        (byte) (this.dataBytes[u.Position] | (byte) ((byte) u.Resource.AbsoluteId.Value << 4));
                else
                    this.dataBytes[u.Position] =
                        (byte) (this.dataBytes[u.Position] | (byte) u.Resource.AbsoluteId.Value);
            }

            this.unresolvedResourceIds.Clear();
        }

        /// <summary>
        /// Writes the other stream's 16-bit broadcast index big-endian into two consecutive
        /// placeholder bytes, ORing with what is there. Index 0x0105 over a first byte already
        /// holding 0x80 gives 0x81, 0x05.
        /// </summary>
        public void ResolveBroadcastIndices()
        {
            foreach (var u in this.unresolvedBroadcastIndices)
            {
                if (u.Paint.ResolvedBroadcastIndex == null)
                {
                    throw new InvalidOperationException("unresolved broadcast index offset not set");
                }

                this.dataBytes[u.Position] =
                    (byte)
                        (this.dataBytes[u.Position] |
                         (byte) (u.Paint.ResolvedBroadcastIndex >> 8));
                this.dataBytes[u.Position + 1] =
                    (byte) (this.dataBytes[u.Position + 1] | (byte) (u.Paint.ResolvedBroadcastIndex & 0xFF));
            }

            this.unresolvedBroadcastIndices.Clear();
        }

        /// <summary>
        /// ORs the referenced stream's paint id into its single placeholder byte, keeping any bit 7
        /// flag set by AddWithFlag.
        /// </summary>
        public void ResolvePaintIds()
        {
            foreach (var u in this.unresolvedPaintIds)
            {
                if (u.Paint.ResolvedPaintId == null)
                {
                    throw new InvalidOperationException("unresolved paint id offset not set");
                }

                this.dataBytes[u.Position] = (byte)(this.dataBytes[u.Position] | (byte)u.Paint.ResolvedPaintId.Value);
            }

            this.unresolvedPaintIds.Clear();
        }

        // adding
        public void Clear()
        {
            this.dataBytes.Clear();
            // nulls code ensures that any nested streams can be referenced, even if empty
            this.dataBytes.Add(0);
            // Only the data and the four unresolved lists are reset. PolyLineOpen, the inline and
            // list-map markers and IsListItem keep their values. Because one byte remains, Length
            // becomes 1 and AddListItem on a cleared stream throws.
            this.unresolvedResourceIds.Clear();
            this.unresolvedPaintIds.Clear();
            this.unresolvedProgressBars.Clear();
            this.unresolvedBroadcastIndices.Clear();
        }

        /// <summary>
        /// Writes a zero placeholder for another stream's paint id, filled in by ResolvePaintIds.
        /// Null or this stream itself is rejected with ArgumentException before anything is
        /// written.
        /// </summary>
        private void Add(PaintStream paintStream)
        {
            if (paintStream == null || paintStream == this)
            {
                throw new ArgumentException("invalid paint stream");
            }

            this.unresolvedPaintIds.Add(new UnresolvedPaintId(paintStream, this.dataBytes.Count));
            this.AddNull();
        }

        /// <summary>
        /// The zero placeholder is replaced by 128, so after ResolvePaintIds the byte holds bit 7
        /// plus the paint id.
        /// </summary>
        private void AddWithFlag(PaintStream paintStream, bool flag)
        {
            this.Add(paintStream);

            if (flag)
            {
                this.dataBytes[this.dataBytes.Count - 1] = MaxAllowedHeight;
            }
        }

        /// <summary>
        /// Writes a zero placeholder for a sprite or palette id, filled in by ResolveResourceIds. A
        /// null reference throws before anything is written.
        /// </summary>
        private void Add(ResourceReference resourceReference)
        {
            if (resourceReference == null)
            {
                throw new ArgumentNullException();
            }

            this.unresolvedResourceIds.Add(new UnresolvedResourceId(resourceReference, this.dataBytes.Count, false));
            this.AddNull();
        }

        /// <summary>
        /// Same as Add(ResourceReference), but the placeholder starts as 128 when flag is set, so
        /// the resolved byte is bit 7 plus the id.
        /// </summary>
        private void AddWithFlag(ResourceReference resourceReference, bool flag)
        {
            this.Add(resourceReference);

            if (flag)
            {
                this.dataBytes[this.dataBytes.Count - 1] = MaxAllowedHeight;
            }
        }

        /// <summary>
        /// The placeholder becomes 64 for flagBit6 and 128 for flagBit7; for example, both set give
        /// 0xC0 before the id is ORed in.
        /// </summary>
        private void AddWithFlags(ResourceReference resourceReference, bool flagBit7, bool flagBit6)
        {
            byte flagBits = 0;
            this.Add(resourceReference);

            if (flagBit6)
            {
                flagBits = 64;
            }
            if (flagBit7)
            {
                flagBits |= MaxAllowedHeight;
            }

            this.dataBytes[this.dataBytes.Count - 1] = flagBits;
        }

        /// <summary>
        /// The placeholder takes the whole datum, which carries other fields of the command, and
        /// the resource id is ORed into the same byte later.
        /// </summary>
        private void AddWithByte(ResourceReference resourceReference, byte datum)
        {
            this.Add(resourceReference);
            this.dataBytes[this.dataBytes.Count - 1] = datum;
        }

        /// <summary>
        /// Both references are queued at the same position: the upper one with UpperNybble set,
        /// then the lower one through Add. ResolveResourceIds therefore builds one byte as upper id
        /// times 16 plus lower id.
        /// </summary>
        private void AddNybbles(ResourceReference lowerNybble, ResourceReference upperNybble)
        {
            if (upperNybble == null)
            {
                throw new ArgumentNullException();
            }

            this.unresolvedResourceIds.Add(new UnresolvedResourceId(upperNybble, this.dataBytes.Count, true));
            this.Add(lowerNybble);
        }

        private void Add(byte data)
        {
            this.dataBytes.Add(data);
        }

        /// <summary>
        /// Keeps only the low eight bits, so 300 would be written as 44. Most callers rely on the
        /// bounds checks to keep coordinates below 256.
        /// </summary>
        private void Add(int data)
        {
            this.dataBytes.Add((byte)data);
        }

        private void AddNull()
        {
            this.dataBytes.Add(0);
        }

        /// <summary>
        /// The only place command codes are written, which makes it the enforcement point for the
        /// open-polyline rule.
        /// </summary>
        private void Add(CodeEnum code)
        {
            if (this.PolyLineOpen)
            {
                throw new InvalidOperationException("cannot start new command until EndPolyLine is called");
            }

            this.dataBytes.Add((byte)code);
        }

        private void Add(SpriteEnum spriteId)
        {
            this.dataBytes.Add((byte)spriteId);
        }

        private void Add(PaintEnum paintId)
        {
            this.dataBytes.Add((byte)paintId);
        }

        private void AddArray(byte[] data)
        {
            this.dataBytes.AddRange(data);
        }

        /// <summary>
        /// The lower value is masked to four bits and the upper is shifted into the top four; lower
        /// 0x3 and upper 0xA give 0xA3. Any upper value above 15 loses its high bits in the shift.
        /// </summary>
        private void AddNybbles(byte lowerNybble, byte upperNybble)
        {
            lowerNybble &= 0x0F;
            upperNybble <<= 4;
            this.Add((byte)(lowerNybble | upperNybble));
        }

        /// <summary>
        /// Keeps the low seven bits and puts the flag in bit 7; 5 with the flag set gives 0x85.
        /// </summary>
        private void AddWithFlag(byte data, bool flagBit7)
        {
            data &= MaxAllowedY;

            if (flagBit7)
            {
                data |= MaxAllowedHeight;
            }

            this.Add(data);
        }

        /// <summary>
        /// Plain OR of two values that are expected to occupy different bits.
        /// </summary>
        private void AddWithByte(byte data1, byte data2)
        {
            this.Add((byte)(data1 | data2));
        }

        /// <summary>
        /// Keeps six bits of data and puts the flags in bits 6 and 7; 10 with both flags gives
        /// 0xCA.
        /// </summary>
        private void AddWithFlags(byte data, bool flagBit7, bool flagBit6)
        {
            data &= 63;

            if (flagBit6)
            {
                data |= 64;
            }
            if (flagBit7)
            {
                data |= MaxAllowedHeight;
            }

            this.Add(data);
        }

        /// <summary>
        /// 0x1234 is written as 0x34, 0x12 here and as 0x12, 0x34 by AddShortBigEndian.
        /// </summary>
        private void AddShortLittleEndian(ushort data)
        {
            this.Add((byte)(data & 0xFF));
            this.Add((byte)(data >> 8));
        }

        private void AddShortBigEndian(ushort data)
        {
            this.Add((byte)(data >> 8));
            this.Add((byte)(data & 0xFF));
        }

        /// <summary>
        /// With prependLength, a length byte is reserved before the string bytes and patched
        /// afterwards. A null text then yields a single zero length byte, and without prependLength
        /// a null text writes nothing.
        /// </summary>
        private void AddString(WordpadString text, bool prependLength)
        {
            int? mark = null;

            if (prependLength)
            {
                this.StartMark(ref mark);
            }

            if (text != null)
            {
                this.AddArray(text.GetDataStream());
            }

            if (prependLength)
            {
                this.EndMark(ref mark);
            }
        }

        /// <summary>
        /// Valid points run from 0 to 159 in x and 0 to 127 in y. Callers check before writing
        /// their first byte, so a rejected point leaves the stream unchanged.
        /// </summary>
        private void TestPointValid(int x, int y)
        {
            if (x > MaxAllowedX || y > MaxAllowedY || x < 0 || y < 0)
            {
                throw new ArgumentOutOfRangeException("(x,y) out of screen bounds");
            }
        }

        /// <summary>
        /// Both corners must be on screen and the second must not lie left of or above the first.
        /// Equal corners, a single pixel, are accepted.
        /// </summary>
        private void TestRectValid(int x1, int y1, int x2, int y2)
        {
            this.TestPointValid(x1, y1);
            this.TestPointValid(x2, y2);

            if (x2 < x1 || y2 < y1)
            {
                throw new ArgumentOutOfRangeException("width or height of rectangle cannot be negative");
            }
        }

        /// <summary>
        /// Width must be 1 to 160 and height 1 to 128.
        /// </summary>
        private void TestSizeValid(int width, int height)
        {
            if (width > MaxAllowedWidth || height > MaxAllowedHeight || width < 1 || height < 1)
            {
                throw new ArgumentOutOfRangeException("(width x height) out of screen bounds");
            }
        }

        /// <summary>
        /// Records where the length byte will go and writes a zero there.
        /// </summary>
        public void StartMark(ref int? m)
        {
            m = this.dataBytes.Count;
            this.AddNull();
        }

        public void EndMark(ref int? m)
        {
            if (m == null)
            {
                throw new InvalidOperationException("PaintData : no marker begin");
            }

            // Stores how many bytes follow the marker byte: marker at 10 and Count 16 gives 5.
            // Only the low eight bits are kept, and the marker is cleared so a second EndMark
            // throws.
            this.dataBytes[m.Value] = (byte)(this.dataBytes.Count - m.Value - 1);
            m = null;
        }

        public void EndMark(ref int? m, int value)
        {
            if (m == null)
            {
                throw new InvalidOperationException("PaintData : no marker begin");
            }

            // Stores a caller-supplied value instead of a byte length, as EndListMap does with its
            // entry count.
            this.dataBytes[m.Value] = (byte)value;
            m = null;
        }

        // broadcast packet
        public int GetBroadcastPacketCount()
        {
            // Rounds up to whole 30-byte packets with at least one. 61 bytes give (61+29)/30 = 3,
            // and an empty stream still counts as one packet.
            return Math.Max((this.dataBytes.Count + 29) / 30, 1);
        }

        /// <summary>
        /// Every unresolved list must be empty, broadcastId must be at most 1023, and index must be
        /// below GetBroadcastPacketCount, or this throws before building anything.
        /// </summary>
        public DataPacket ConstructBroadcastPacket(ushort broadcastId, int index)
        {
            if (this.unresolvedProgressBars.Count != 0 ||
                this.unresolvedPaintIds.Count != 0 ||
                this.unresolvedResourceIds.Count != 0 ||
                this.unresolvedBroadcastIndices.Count != 0)
            {
                throw new InvalidOperationException("unresolved indices and ids must not remain in packet if export is to succeed");
            }

            const int maxId = 1024 - 1;
            if (broadcastId > maxId)
            {
                throw new InvalidOperationException();
            }

            var packetCount = this.GetBroadcastPacketCount();
            if (index < 0 || index >= packetCount)
            {
                throw new ArgumentOutOfRangeException("broadcast packet index out-of-range");
            }

            DataPacket packet = new DataPacket(65, true);
            packet.AddByte(194);

            // Each packet carries its own id, broadcastId plus index, little-endian.
            packet.AddShortLittleEndian((ushort)(broadcastId + index));

            // Packet index selects a 30-byte slice. With 61 bytes, index 2 covers byte 60 only,
            // and an empty stream yields a header with no data bytes.
            var startIndex = 30 * index;
            var stopIndex = Math.Min(this.dataBytes.Count, startIndex + 30);
            for (int i = startIndex; i < stopIndex; i++)
            {
                packet.AddByte(this.dataBytes[i]);
            }

            return packet;
        }

        // paint packet
        public DataPacket ConstructPaintPacket(byte rotate, byte id, PaintEnum? paintId, bool clear, bool execute, bool persistent)
        {
            // Requires at least one byte, but unlike ConstructBroadcastPacket it does not look at
            // the unresolved lists. Any unpatched placeholder goes out as it stands, and all bytes
            // go into one packet with no 30-byte split.
            if (this.dataBytes.Count == 0)
            {
                throw new InvalidOperationException("paint packet length zero");
            }

            // A null paint id is sent as Paint1.
            var painter = paintId != null ? paintId.Value : PaintEnum.Paint1;
            DataPacket packet = new DataPacket(65, true);
            packet.AddByte(192);

            packet.AddByte(rotate);
            packet.AddByte(id);
            packet.AddWithFlags((byte)painter, persistent, clear, execute);

            foreach (var d in this.dataBytes)
            {
                packet.AddByte(d);
            }

            return packet;
        }

        public void AddSystemNull() { this.Add(CodeEnum.Null); }

        public void AddClear() { this.Add(CodeEnum.Clear); }

        /// <summary>
        /// Writes the code and target paint id, then reserves a length byte that EndInLine fills
        /// with the count of bytes added in between.
        /// </summary>
        public void BeginInLine(PaintEnum paintId)
        {
            this.Add(CodeEnum.InLine);
            this.Add(paintId);
            this.StartMark(ref this.InLineMarker);
        }

        public void EndInLine()
        {
            this.EndMark(ref this.InLineMarker);
        }

        public void AddCall(PaintEnum paintId)
        {
            this.Add(CodeEnum.Call);
            this.Add(paintId);
        }

        /// <summary>
        /// The called stream's paint id is a placeholder until ResolvePaintIds runs.
        /// </summary>
        public void AddCall(PaintStream paintStream)
        {
            this.Add(CodeEnum.Call);
            this.Add(paintStream);
        }

        /// <summary>
        /// Lock flags are bit 0 for textboxes, bit 1 for lists and bit 2 for grids; all three give
        /// 7.
        /// </summary>
        public void AddEditLock(
            bool lockTextbox,
            bool lockListbox,
            bool lockGrid)
        {
            byte editLock = 0;

            if (lockTextbox)
            {
                editLock |= 1;
            }
            if (lockListbox)
            {
                editLock |= 2;
            }
            if (lockGrid)
            {
                editLock |= 4;
            }

            this.Add(CodeEnum.EditLock);
            this.Add(editLock);
        }

        /// <summary>
        /// Writes the colour index as one byte, then the 16-bit colour little-endian.
        /// </summary>
        public void AddChangeSystemPalette(ColourEnum colour, Wp2Colour value)
        {
            this.Add(CodeEnum.SystemPalette);
            this.Add((byte)colour);
            this.AddShortLittleEndian(value.GetRgb16());
        }

        public void AddReset() { this.Add(CodeEnum.Reset); }

        public void AddAnimSync() { this.Add(CodeEnum.AnimSync); }

        public void AddAnimAsync() { this.Add(CodeEnum.AnimAsync); }

        public void AddRedraw() { this.Add(CodeEnum.Redraw); }

        public void AddUpdate(ResourceReference sprite)
        {
            this.Add(CodeEnum.Update);
            this.Add(sprite);
        }

        /// <summary>
        /// The first sprite must have a smaller RelativeOffset than the last. It is written with
        /// bit 7 set, which separates this two-sprite form from the single-sprite AddUpdate.
        /// </summary>
        public void AddUpdateRange(ResourceReference spriteIdFirst, ResourceReference spriteIdLast)
        {
            if (spriteIdFirst.RelativeOffset >= spriteIdLast.RelativeOffset)
            {
                throw new ArgumentException("the first sprite ID in the update range must be smaller than the last");
            }

            this.Add(CodeEnum.Update);
            this.AddWithFlag(spriteIdFirst, true);
            this.Add(spriteIdLast);
        }

        /// <summary>
        /// Writes the literal 0x40 in the sprite position instead of a sprite id.
        /// </summary>
        public void AddUpdateAll()
        {
            this.Add(CodeEnum.Update);
            this.Add(0x40);
        }

        public void AddSleep() { this.Add(CodeEnum.Sleep); }

        /// <summary>
        /// Tab space must be 1 to 160. The check runs before any byte is written.
        /// </summary>
        public void AddTabSpace(int tabSpace)
        {
            if (tabSpace < 1 | tabSpace > MaxAllowedWidth)
            {
                throw new ArgumentOutOfRangeException();
            }

            this.Add(CodeEnum.TabSpace);
            this.Add(tabSpace);
        }

        public void AddFontTable(int fontTableSize)
        {
            this.Add(CodeEnum.FontTable);
            this.Add(fontTableSize);
        }

        /// <summary>
        /// Only the point is validated. The sprite byte carries the font size bits, plus 0x20 when
        /// fill is set, with the sprite id ORed in later; the text follows with a length byte.
        /// </summary>
        public void AddCreateText(
            ResourceReference sprite,
            WordpadString text,
            int x,
            int y,
            bool fill = false,
            TextAlignEnum align = TextAlignEnum.Left)
        {
            this.TestPointValid(x, y);

            this.Add(CodeEnum.CreateText);
            byte fontSizeBits = (byte)text.FontSize;
            if (fill)
            {
                fontSizeBits |= 0x20;
            }
            this.AddWithByte(sprite, fontSizeBits);

            // For Center and Right alignment the x argument is ignored and 159 or 160 is written
            // in its place; Left writes x itself.
            switch (align)
            {
                case TextAlignEnum.Left:
                    {
                        this.Add(x);
                        break;
                    }
                case TextAlignEnum.Center:
                    {
                        this.Add(MaxAllowedX);
                        break;
                    }
                case TextAlignEnum.Right:
                    {
                        this.Add(MaxAllowedWidth);
                        break;
                    }
            }

            this.Add(y);
            this.AddString(text, true);
        }

        /// <summary>
        /// Writes the far corner rather than the size: x 10 and width 20 give a right edge of 29.
        /// Only the top-left point is validated.
        /// </summary>
        public void AddCreateRectangle(
            ResourceReference sprite,
            int x,
            int y,
            int width,
            int height,
            ColourEnum colour,
            bool fill)
        {
            this.TestPointValid(x, y);

            this.Add(CodeEnum.CreateRect);
            this.AddWithFlag(sprite, fill);
            this.Add(x);
            this.Add(y);
            this.Add(x + width - 1);
            this.Add(y + height - 1);
            this.Add((byte)colour);
        }

        /// <summary>
        /// Writes the sprite, bits per pixel, position, width, height and a little-endian pixel
        /// data length, then the pixel data itself.
        /// </summary>
        public void AddCreateBitmap(ResourceReference sprite, int x, int y, Wp2Bitmap bitmap)
        {
            this.TestPointValid(x, y);

            if (bitmap == null)
            {
                throw new ArgumentNullException("bitmap cannot be null");
            }

            this.Add(CodeEnum.CreateBitmap);
            this.Add(sprite);
            this.Add(bitmap.GetBitsPerPixel());
            this.Add(x);
            this.Add(y);
            this.Add(bitmap.GetWidth());
            this.Add(bitmap.GetHeight());

            UInt16 size = bitmap.GetLength();
            this.AddShortLittleEndian(size);
            this.AddArray(bitmap.GetPixelData());
        }

        public void AddCreateTextMode(ResourceReference sprite, int x, int y)
        {
            this.TestPointValid(x, y);

            this.Add(CodeEnum.CreateTextMode);
            this.Add(sprite);
            this.Add(x);
            this.Add(y);
        }

        /// <summary>
        /// The palette reference is always written with bit 7 set, followed by the palette size and
        /// its raw data.
        /// </summary>
        public void AddCreatePalette(ResourceReference palette, Wp2Palette wp2Palette)
        {
            if (palette == null)
            {
                throw new ArgumentNullException("palette cannot be null");
            }

            this.Add(CodeEnum.CreatePalette);
            this.AddWithFlag(palette, true);
            this.Add(wp2Palette.GetPaletteSize());
            this.AddArray(wp2Palette.GetPaletteData());
        }

        /// <summary>
        /// Creates the bitmap, then its palette, then attaches the palette to the sprite. The
        /// palette must exist before AddChangePalette refers to it.
        /// </summary>
        public void AddCreateImage(ResourceReference sprite, ResourceReference palette, int x, int y, Wp2Image image)
        {
            this.AddCreateBitmap(sprite, x, y, image.GetBitmap());
            this.AddCreatePalette(palette, image.GetPalette());
            this.AddChangePalette(sprite, palette);
        }

        /// <summary>
        /// Creates both palettes but attaches only the primary one; the alternative stays available
        /// for a later palette switch.
        /// </summary>
        public void AddCreateImage(
            ResourceReference sprite,
            ResourceReference palette,
            ResourceReference alternativePalette,
            int x, int y,
            Wp2FlipImage image)
        {
            AddCreateBitmap(sprite, x, y, image.GetBitmap());
            AddCreatePalette(palette, image.GetPalette());
            AddCreatePalette(alternativePalette, image.GetAlternativePalette());
            AddChangePalette(sprite, palette);
        }

        /// <summary>
        /// Adds a key action that switches the sprite between the two palettes. The primary palette
        /// goes in the upper nybble and the alternative in the lower.
        /// </summary>
        public void AddCreateImage(ResourceReference sprite,
            ResourceReference palette,
            ResourceReference alternativePalette,
            int x, int y,
            Wp2FlipImage image,
            KeyEnum keyToFlipImage)
        {
            AddCreateImage(sprite, palette, alternativePalette, x, y, image);
            AddKeyAction(keyToFlipImage, sprite, palette, alternativePalette);
        }

        /// <summary>
        /// At least one of numbers and text must be allowed. Rows of 0 are treated as one row for
        /// the size check only; the rows byte is written as given.
        /// </summary>
        private void AddCreateTextbox(
            ResourceReference sprite,
            FontSizeEnum fontSize,
            int x,
            int y,
            int width,
            int maxCharacters,
            int rows,
            bool allowNumber,
            bool allowText,
            bool allowExtended,
            TextboxDefaultEnum defaultMode,
            bool underscoreMode = false,
            bool sendKeyHolds = false)
        {
            if (!allowNumber && !allowText)
            {
                throw new ArgumentException("allowNumber and allowText cannot both be false");
            }

            this.TestPointValid(x, y);
            // For example, 3 rows of a font 8 pixels high check a height of 24 against the 128
            // limit.
            this.TestSizeValid(width, Math.Max(1, rows) * WordpadString.GetPixelHeight(fontSize));

            byte flags = (byte)defaultMode;

            if (allowText)
            {
                flags |= 2;
            }
            if (allowNumber)
            {
                flags |= 1;
            }
            if (allowExtended)
            {
                flags |= MaxAllowedHeight;
            }

            byte fontSizeBits = (byte)fontSize;
            if (sendKeyHolds)
            {
                fontSizeBits |= 0x20;
            }

            this.Add(CodeEnum.CreateTextbox);
            this.AddWithByte(sprite, fontSizeBits);
            this.Add(flags);
            this.Add(x);
            this.Add(y);
            this.Add(width);
            this.AddWithFlag((byte)rows, underscoreMode);
            // One more than the maximum character count is written, capped at 250: 20 gives 21 and
            // 300 gives 250.
            this.Add(Math.Min(250, maxCharacters + 1));
        }

        /// <summary>
        /// Single-line form: rows 0, no underscore mode and no key-hold reporting.
        /// </summary>
        public void AddCreateTextbox(
            ResourceReference sprite,
            FontSizeEnum fontSize,
            int x,
            int y,
            int width,
            int maxCharacters,
            bool allowNumber,
            bool allowText,
            bool allowExtended,
            TextboxDefaultEnum defaultMode)
        {
            this.AddCreateTextbox(sprite, fontSize, x, y, width, maxCharacters, 0, allowNumber, allowText, allowExtended, defaultMode);
        }

        /// <summary>
        /// The scroll rectangle is validated before the textbox, so a bad rectangle leaves the
        /// stream untouched. Its four coordinates follow the textbox bytes, with the scroll colour
        /// and bit 7 for fill.
        /// </summary>
        public void AddCreateMultilineTextbox(
            ResourceReference sprite,
            FontSizeEnum fontSize,
            int x,
            int y,
            int width,
            int maxCharacters,
            int rows,
            bool allowNumber,
            bool allowText,
            bool allowExtended,
            TextboxDefaultEnum defaultMode,
            int scrollLeft,
            int scrollTop,
            int scrollRight,
            int scrollBottom,
            ColourEnum scrollColour,
            bool scrollFill)
        {
            this.TestRectValid(scrollLeft, scrollTop, scrollRight, scrollBottom);

            this.AddCreateTextbox(sprite, fontSize, x, y, width, maxCharacters, rows, allowNumber, allowText, allowExtended, defaultMode);
            this.Add(scrollLeft);
            this.Add(scrollTop);
            this.Add(scrollRight);
            this.Add(scrollBottom);
            this.AddWithFlag((byte)scrollColour, scrollFill);
        }

        /// <summary>
        /// Writes a fixed 4, then the map length as one byte, then each map byte.
        /// </summary>
        public void AddTextboxTapMap(byte[] keyTapMap)
        {
            this.Add(CodeEnum.TextboxTapMap);
            this.Add(4);
            this.Add(keyTapMap.Length);

            foreach (byte b in keyTapMap)
            {
                this.Add(b);
            }
        }

        public void AddCreateTextCount(ResourceReference sprite, int x, int y)
        {
            this.TestPointValid(x, y);

            this.Add(CodeEnum.CreateTextCount);
            this.Add(sprite);
            this.Add(x);
            this.Add(y);
        }

        /// <summary>
        /// After the rectangle and colour come three bytes that ResolveProgressBar fills later,
        /// then a placeholder for the stream to run on completion. That stream must not be null or
        /// this stream.
        /// </summary>
        public void AddCreateProgressBar(
            ResourceReference sprite,
            int left,
            int top,
            int right,
            int bottom,
            ColourEnum colour,
            bool isFill,
            PaintStream executeOnComplete)
        {
            this.TestRectValid(left, top, right, bottom);

            this.Add(CodeEnum.CreateProgressBar);
            this.AddWithFlag(sprite, isFill);
            this.Add(left);
            this.Add(top);
            this.Add(right);
            this.Add(bottom);
            this.Add((byte)colour);

            // The recorded position is that of the first of the three reserved bytes.
            this.unresolvedProgressBars.Add(new UnresolvedProgressBar(this.dataBytes.Count));
            this.AddNull();
            this.AddNull();
            this.AddNull();

            this.Add(executeOnComplete);
        }

        /// <summary>
        /// Expands to a two-point polyline: begin, two points, end.
        /// </summary>
        public void AddLine(ResourceReference sprite, ColourEnum colour, int x1, int y1, int x2, int y2)
        {
            this.BeginPolyLine(sprite, colour);
            this.AddPolyLinePoint(x1, y1);
            this.AddPolyLinePoint(x2, y2);
            this.EndPolyLine();
        }

        /// <summary>
        /// The code and sprite are written before PolyLineOpen is set, because Add(CodeEnum) would
        /// throw once it is true. The starting colour byte follows immediately.
        /// </summary>
        public void BeginPolyLine(ResourceReference sprite, ColourEnum colour)
        {
            if (this.PolyLineOpen)
            {
                throw new InvalidOperationException("only one polyline can be created at a time: call endpolyline first");
            }

            this.Add(CodeEnum.CreatePolyLine);
            this.Add(sprite);
            this.PolyLineOpen = true;
            this.AddPolyLineColour(colour);
        }

        public void AddPolyLineColour(ColourEnum colour)
        {
            if (!this.PolyLineOpen)
            {
                throw new InvalidOperationException("polyline has not begun");
            }

            // Colour bytes carry 0xA0 in their top bits. Every valid x is at most 0x9F, so a
            // colour can also be inserted between points.
            this.Add((byte)(0xA0 | (byte)colour));
        }

        /// <summary>
        /// Each point is two bytes, x then y, after the same bounds check as other points.
        /// </summary>
        public void AddPolyLinePoint(int x, int y)
        {
            if (!this.PolyLineOpen)
            {
                throw new InvalidOperationException("polyline has not begun");
            }

            this.TestPointValid(x, y);

            this.Add(x);
            this.Add(y);
        }

        /// <summary>
        /// Like a point, but y carries bit 7, which is free because valid y values stop at 127.
        /// </summary>
        public void AddPolyLineTerminus(int x, int y)
        {
            if (!this.PolyLineOpen)
            {
                throw new InvalidOperationException("polyline has not begun");
            }

            this.TestPointValid(x, y);

            this.Add(x);
            this.Add((byte)(y | MaxAllowedHeight));
        }

        /// <summary>
        /// Writes 255 to close the point list and reopens the stream to other commands.
        /// </summary>
        public void EndPolyLine()
        {
            if (!this.PolyLineOpen)
            {
                throw new InvalidOperationException("polyline has not begun");
            }

            this.Add(255);
            this.PolyLineOpen = false;
        }

        /// <summary>
        /// The sprite byte starts as 64 with the id ORed in later, and the rows byte carries
        /// notifyOnCheck in bit 7.
        /// </summary>
        public void AddCreateList(
            ResourceReference sprite,
            int x,
            int y,
            int width,
            int rows,
            int maxItems,
            PaintStream firstItem,
            ListEnum typeOfList,
            KeyEnum keyPressToCheck,
            bool notifyOnCheck,
            int checkCount,
            int xScroll1,
            int yScroll1,
            int xScroll2,
            int yScroll2,
            ColourEnum scrollColour,
            bool scrollFill)
        {
            this.TestPointValid(x, y);
            this.Add(CodeEnum.CreateList);
            this.AddWithByte(sprite, (byte)64);
            this.Add(x);
            this.Add(y);
            this.Add(width);
            this.AddWithFlag((byte)rows, notifyOnCheck);
            // Two big-endian placeholder bytes for the first item's broadcast index, filled by
            // ResolveBroadcastIndices.
            this.unresolvedBroadcastIndices.Add(new UnresolvedBroadcastIndex(firstItem, this.dataBytes.Count));
            this.AddNull();
            this.AddNull();
            this.Add(maxItems);
            // The key goes in the low bits and the list type in the top two bits of the same byte.
            this.AddWithByte((byte)keyPressToCheck, (byte)((byte)typeOfList << 6));
            this.Add(xScroll1);
            this.Add(yScroll1);
            this.Add(xScroll2);
            this.Add(yScroll2);
            this.AddWithFlag((byte)scrollColour, scrollFill);

            // Only checkbox lists get the trailing check count byte.
            if (typeOfList == ListEnum.CheckBoxes)
            {
                this.Add(checkCount);
            }
        }

        /// <summary>
        /// Same layout as the full overload, but the scroll rectangle collapses to the single point
        /// at the list's right edge and top row. With x 10 and width 50 that is (59, y), in colour
        /// 15 with no fill.
        /// </summary>
        public void AddCreateList(ResourceReference sprite, int x, int y, int width, int rows, int maxItems, PaintStream firstItem, ListEnum typeOfList, KeyEnum keyPressToCheck, bool notifyOnCheck, int checkCount)
        {
            this.TestPointValid(x, y);
            this.Add(CodeEnum.CreateList);
            this.AddWithByte(sprite, (byte)64);
            this.Add(x);
            this.Add(y);
            this.Add(width);
            this.AddWithFlag((byte)rows, notifyOnCheck);
            this.unresolvedBroadcastIndices.Add(new UnresolvedBroadcastIndex(firstItem, this.dataBytes.Count));
            this.AddNull();
            this.AddNull();
            this.Add(maxItems);
            this.AddWithByte((byte)keyPressToCheck, (byte)((byte)typeOfList << 6));
            this.Add(x + width - 1);
            this.Add(y);
            this.Add(x + width - 1);
            this.Add(y);
            this.AddWithFlag((byte)15, false);

            if (typeOfList == ListEnum.CheckBoxes)
            {
                this.Add(checkCount);
            }
        }

        /// <summary>
        /// Each sprite byte carries its own bit 7 flag: contents on the source and palette on the
        /// destination.
        /// </summary>
        public void AddDuplicate(
            ResourceReference sourceSprite,
            ResourceReference destinationSprite,
            int x,
            int y,
            bool duplicateContents,
            bool duplicatePalette)
        {
            this.TestPointValid(x, y);

            this.Add(CodeEnum.CreateDuplicate);
            this.AddWithFlag(sourceSprite, duplicateContents);
            this.AddWithFlag(destinationSprite, duplicatePalette);
            this.Add(x);
            this.Add(y);
        }

        /// <summary>
        /// The rate must be 2 to 255 and is checked first. With no keys only a zero count follows
        /// the code and the rate is left out. Otherwise up to eight non-zero keys follow the count
        /// and rate.
        /// </summary>
        public void AddKeyRoller(int rate, KeyEnum[] keys)
        {
            if (rate < 2 || rate > 255)
            {
                throw new ArgumentOutOfRangeException();
            }

            this.Add(CodeEnum.KeyRoller);

            if (keys == null || keys.Length == 0)
            {
                this.Add(0);
                return;
            }
            if (keys.Length > 8)
            {
                throw new ArgumentOutOfRangeException();
            }

            this.Add(keys.Length);
            this.Add(rate);

            foreach (KeyEnum key in keys)
            {
                if ((byte)key == 0)
                {
                    throw new ArgumentOutOfRangeException();
                }

                this.Add((byte)key);
            }
        }

        /// <summary>
        /// Writes the same command as AddCreateGrid, but with a screen-bounds check and with
        /// columns and rows written exactly as given rather than minus one. Bit 7 is quickErase and
        /// bit 6 is autoReport.
        /// </summary>
        public void AddGrid(
            ResourceReference sprite,
            int x,
            int y,
            int width,
            int height,
            int columns,
            int rows,
            bool quickErase,
            bool autoReport)
        {
            this.TestPointValid(x, y);
            this.TestSizeValid(width, height);

            this.Add(CodeEnum.CreateGrid);
            this.AddWithFlags(sprite, quickErase, autoReport);
            this.Add(x);
            this.Add(y);
            this.Add(width);
            this.Add(height);
            this.Add(columns);
            this.Add(rows);
        }

        // modifications
        public void AddChangeText(ResourceReference sprite, WordpadString text)
        {
            this.Add(CodeEnum.ChangeText);
            this.Add(sprite);
            this.AddString(text, true);
        }

        /// <summary>
        /// Instead of inline text, two placeholder bytes take the broadcast index of the stream
        /// holding the text.
        /// </summary>
        public void AddChangeText(ResourceReference sprite, PaintStream broadcastStream)
        {
            this.Add(CodeEnum.ChangeTextData);
            this.Add(sprite);
            this.unresolvedBroadcastIndices.Add(new UnresolvedBroadcastIndex(broadcastStream, this.dataBytes.Count));
            this.AddNull();
            this.AddNull();
        }

        /// <summary>
        /// Each stream gets a two-byte broadcast index placeholder. An empty array writes only the
        /// code and sprite.
        /// </summary>
        public void AddChangeText(ResourceReference sprite, PaintStream[] broadcastStreams)
        {
            this.Add(CodeEnum.ChangeTextData);
            this.Add(sprite);

            var last = broadcastStreams.Length - 1;
            for (int i = 0; i < broadcastStreams.Length; i++)
            {
                var paint = broadcastStreams[i];

                this.unresolvedBroadcastIndices.Add(new UnresolvedBroadcastIndex(paint, this.dataBytes.Count));
                // Bit 7 of the high byte is set on every entry but the last, and
                // ResolveBroadcastIndices ORs the index in around it. Three streams therefore give
                // high bytes 0x80, 0x80 and 0x00 before resolution.
                this.Add(i == last ? 0 : MaxAllowedHeight);
                this.Add(0);
            }
        }

        /// <summary>
        /// Only the point is validated, and the sprite byte is always written with bit 7 set.
        /// </summary>
        public void AddChangePosition(
            ResourceReference sprite,
            int x,
            int y,
            bool redraw)
        {
            this.TestPointValid(x, y);

            this.Add(CodeEnum.ChangePosition);
            this.AddWithFlag(sprite, true);
            this.Add(x);
            this.Add(y);
        }

        public void AddChangeColour(ResourceReference sprite, ColourEnum colour)
        {
            this.Add(CodeEnum.ChangeColour);
            this.Add(sprite);
            this.Add((byte)colour);
        }

        /// <summary>
        /// Bit 7 carries redraw and bit 6 carries show.
        /// </summary>
        public void AddChangeVisibility(ResourceReference sprite, bool show, bool redraw)
        {
            this.Add(CodeEnum.ChangeVisibility);
            this.AddWithFlags(sprite, redraw, show);
        }

        public void AddChangePalette(ResourceReference sprite, ResourceReference palette)
        {
            this.Add(CodeEnum.ChangePalette);
            this.Add(sprite);
            this.Add(palette);
        }

        /// <summary>
        /// The palette id carries createCopy in bit 7. The nine colour values follow, each cut to
        /// its low eight bits.
        /// </summary>
        public void AddTransformPalette(PaletteEnum paletteId, bool createCopy, int r1, int g1, int b1, int r2, int g2, int b2, int r3, int g3, int b3)
        {
            this.Add(CodeEnum.TransformPalette);
            this.AddWithFlag((byte)paletteId, createCopy);
            this.Add(r1);
            this.Add(g1);
            this.Add(b1);
            this.Add(r2);
            this.Add(g2);
            this.Add(b2);
            this.Add(r3);
            this.Add(g3);
            this.Add(b3);
        }

        /// <summary>
        /// The up colour goes in the low nybble and the down colour in the high nybble.
        /// </summary>
        public void AddKeyAction(KeyEnum key, ResourceReference sprite, ColourEnum colourUp, ColourEnum colourDown)
        {
            this.Add(CodeEnum.KeyActionColour);
            this.Add(sprite);
            this.Add((byte)key);
            this.AddNybbles((byte)colourUp, (byte)colourDown);
        }

        /// <summary>
        /// If the target stream already has a paint id it is written at once. Otherwise a
        /// placeholder is queued for ResolvePaintIds; in both cases bit 7 marks key-up.
        /// </summary>
        public void AddKeyAction(KeyEnum key, PaintStream paint, bool up = false)
        {
            this.Add(CodeEnum.KeyActionExecute);

            if (paint.ResolvedPaintId != null)
            {
                this.AddWithFlag((byte)paint.ResolvedPaintId.Value, up);
            }
            else
            {
                this.AddWithFlag(paint, up);
            }

            this.Add((byte)key);
        }

        public void AddKeyAction(KeyEnum key, PaintEnum paint, bool up = false)
        {
            this.Add(CodeEnum.KeyActionExecute);
            this.AddWithFlag((byte)paint, up);
            this.Add((byte)key);
        }

        /// <summary>
        /// The sprite always carries bit 7 here, which separates this palette form from the colour
        /// form using the same code. The down palette goes in the low nybble and the up palette in
        /// the high nybble.
        /// </summary>
        public void AddKeyAction(KeyEnum key, ResourceReference sprite, ResourceReference paletteUp, ResourceReference paletteDown)
        {
            this.Add(CodeEnum.KeyActionColour);
            this.AddWithFlag(sprite, true);
            this.Add((byte)key);
            this.AddNybbles(paletteDown, paletteUp);
        }

        /// <summary>
        /// 0xFF takes the place of the paint id, and no paint reference is queued.
        /// </summary>
        public void AddKeyAction(KeyEnum key)
        {
            this.Add(CodeEnum.KeyActionExecute);
            this.Add(0xFF);
            this.Add((byte)key);
        }

        public void AddKeyLock() { this.Add(CodeEnum.KeyLock); }

        public void AddKeyUnlock() { this.Add(CodeEnum.KeyUnlock); }

        /// <summary>
        /// Reports 0 to 17 are sent as emulated key values 45 to 62; for example, index 3 becomes
        /// key value 48.
        /// </summary>
        public void AddAppReport(int index)
        {
            if (index < 0 || index > 17)
            {
                throw new ArgumentOutOfRangeException("app report must be in range 0-17");
            }

            this.AddKeyEmulate((KeyEnum)(index + 45));
        }

        public void AddKeyEmulate(KeyEnum key)
        {
            this.Add(CodeEnum.KeyEmulate);
            this.Add((byte)key);
        }

        /// <summary>
        /// Without a completion stream the sprite byte is plain. With one, the sprite carries bit 7
        /// and a paint id placeholder follows, so the extra byte appears only when the flag is set.
        /// </summary>
        private void AddMotionHeader(ResourceReference sprite, PaintStream executeOnComplete)
        {
            if (executeOnComplete == null)
            {
                // send unflagged sprite ID
                this.Add(sprite);
            }
            else
            {
                // send flagged sprite ID
                this.AddWithFlag(sprite, true);
                this.Add(executeOnComplete);
            }
        }

        public void AddMotionLinear(ResourceReference sprite, int targetX, int targetY, int step, PaintStream executeOnComplete = null)
        {
            this.TestPointValid(targetX, targetY);

            this.Add(CodeEnum.MotionLinear);
            this.AddMotionHeader(sprite, executeOnComplete);
            this.Add(targetX);
            this.Add(targetY);
            this.Add(step);
        }

        /// <summary>
        /// A null end angle is written as 255 and is rejected when a completion stream is given.
        /// Both checks run before any byte is written.
        /// </summary>
        public void AddMotionRadial(ResourceReference sprite, int radius, int centerX, int centerY, int startAngle, int? endAngle, int delay, int step, PaintStream executeOnComplete = null)
        {
            if (endAngle == null && executeOnComplete != null)
            {
                throw new ArgumentNullException("end angle cannot be null if executeOnComplete is not null");
            }

            this.TestPointValid(centerX, centerY);

            this.Add(CodeEnum.MotionRadial);
            this.AddMotionHeader(sprite, executeOnComplete);
            this.Add(radius);
            this.Add(centerX);
            this.Add(centerY);
            this.Add(startAngle);

            if (endAngle == null)
            {
                this.Add(255);
            }
            else
            {
                this.Add(endAngle.Value);
            }

            this.Add(delay);
            this.Add(step);
        }

        /// <summary>
        /// End colour in the low nybble and start colour in the high nybble, then delay in the low
        /// nybble and mode in the high nybble. Delay is masked to four bits, so 20 would become 4.
        /// </summary>
        public void AddMotionColour(ResourceReference sprite, ColourEnum startColour, ColourEnum endColour, MotionColourEnum mode, byte delay, PaintStream executeOnComplete = null)
        {
            this.Add(CodeEnum.MotionColour);
            this.AddMotionHeader(sprite, executeOnComplete);
            this.AddNybbles((byte)endColour, (byte)startColour);
            this.AddNybbles(delay, (byte)mode);
        }

        public void AddMotionFade(ResourceReference sprite, ColourEnum startColour, ColourEnum endColour, PaintStream executeOnComplete = null)
        {
            this.AddMotionColour(sprite, startColour, endColour, MotionColourEnum.Fade, 0, executeOnComplete);
        }

        /// <summary>
        /// 255 takes the place of the duty byte.
        /// </summary>
        public void AddMotionStandardBlink(ResourceReference sprite)
        {
            this.Add(CodeEnum.MotionBlink);
            this.Add(sprite);
            this.Add(255);
        }

        /// <summary>
        /// Delay is twice halfDelay, duty is halfDelay and offset is 0. halfDelay 5 gives delay 10
        /// and duty 5, but delay shares a nybble, so halfDelay 8 or more loses the high bits of its
        /// delay.
        /// </summary>
        public void AddMotionRegularBlink(ResourceReference sprite, int halfDelay)
        {
            this.AddMotionCustomBlink(sprite, halfDelay * 2, halfDelay, 0);
        }

        /// <summary>
        /// Duty is a full byte; delay (low) and offset (high) share the following byte.
        /// </summary>
        public void AddMotionCustomBlink(ResourceReference sprite, int delay, int duty, int offset)
        {
            this.Add(CodeEnum.MotionBlink);
            this.Add(sprite);
            this.Add(duty);
            this.AddNybbles((byte)delay, (byte)offset);
        }

        /// <summary>
        /// The paint id comes before the little-endian delay. The PaintStream overload uses a
        /// placeholder for the id instead.
        /// </summary>
        public void AddMotionWait(ushort delay, PaintEnum executeOnComplete)
        {
            this.Add(CodeEnum.MotionWait);
            this.Add(executeOnComplete);
            this.AddShortLittleEndian(delay);
        }

        public void AddMotionWait(ushort delay, PaintStream executeOnComplete)
        {
            this.Add(CodeEnum.MotionWait);
            this.Add(executeOnComplete);
            this.AddShortLittleEndian(delay);
        }

        public void AddMotionClear() { this.Add(CodeEnum.MotionClear); }

        /// <summary>
        /// Columns and rows must be at least 1 and are written minus one, so 8 columns become 7.
        /// Unlike AddGrid, there is no screen-bounds check.
        /// </summary>
        public void AddCreateGrid(
            ResourceReference gridSprite,
            int left,
            int top,
            int width,
            int height,
            int columns,
            int rows,
            bool blackOut,
            bool autoReport)
        {
            if (columns < 1 || rows < 1)
            {
                throw new ArgumentOutOfRangeException();
            }

            this.Add(CodeEnum.CreateGrid);
            this.AddWithFlags(gridSprite, blackOut, autoReport);
            this.Add(left);
            this.Add(top);
            this.Add(width);
            this.Add(height);
            this.Add(columns - 1);
            this.Add(rows - 1);
        }

        public void AddGridReport()
        {
            this.Add(CodeEnum.GridReport);
        }

        public void AddGridPosition(int gridX, int gridY)
        {
            this.Add(CodeEnum.GridPosition);
            this.Add(gridX);
            this.Add(gridY);
        }

        /// <summary>
        /// Any negative index is sent as 255.
        /// </summary>
        public void AddListSelect(int listIndex)
        {
            if (listIndex < 0)
            {
                listIndex = 255;
            }

            this.Add(CodeEnum.ListSelect);
            this.Add(listIndex);
        }

        public void AddListCheck(int listIndex)
        {
            this.Add(CodeEnum.ListCheck);
            this.Add(listIndex);
        }

        /// <summary>
        /// Takes 1 to 250 flags, packed eight per byte with the first flag in bit 0. Ten flags with
        /// items 0, 2 and 9 set give the count 10, then 0x05 and 0x02.
        /// </summary>
        public void AddListMultiCheck(bool[] isListChecked)
        {
            if (isListChecked == null || isListChecked.Length == 0)
            {
                throw new ArgumentNullException("multi-check list is null or zero length");
            }
            if (isListChecked.Length > 250)
            {
                throw new ArgumentOutOfRangeException("multi-check list cannot be more than 250 items");
            }

            this.Add(CodeEnum.ListMultiCheck);
            this.Add((byte)isListChecked.Length);
            byte bit = 1;
            byte list = 0;

            foreach (bool b in isListChecked)
            {
                if (b)
                {
                    list |= bit;
                }

                // After eight shifts the byte wraps to 0, which triggers the flush below and
                // restarts at bit 1.
                bit <<= 1;

                if (bit == 0)
                {
                    this.Add(list);
                    list = 0;
                    bit = 1;
                }
            }

            // Flushes a final partial byte. A count that is a multiple of eight leaves bit at 1,
            // so no extra byte is added.
            if (bit != 1)
            {
                this.Add(list);
            }
        }

        // list map
        public bool IsListItem { get; private set; }

        /// <summary>
        /// Only allowed on a stream with no bytes at all that is not already a list item. The text
        /// is written without a length byte, so the stream holds nothing but the string.
        /// </summary>
        public void AddListItem(WordpadString text, bool isReferencedByPaintId)
        {
            if (this.IsListItem || this.dataBytes.Count > 0)
            {
                throw new InvalidOperationException("list item must be one and only data in a stream");
            }

            this.IsListItem = true;
            this.IsReferencedByPaintId = isReferencedByPaintId;
            this.AddString(text, false);
        }

        /// <summary>
        /// Resets the entry counter and reserves the byte that EndListMap will fill with the number
        /// of entries.
        /// </summary>
        public void BeginListMap()
        {
            this.Add(CodeEnum.ListMap);
            this.listMapCounter = 0;
            this.StartMark(ref this.listMapMarker);
        }

        public void EndListMap()
        {
            this.EndMark(ref this.listMapMarker, this.listMapCounter);
        }

        /// <summary>
        /// A coloured entry carries bit 7 on its length byte, followed by the normal colour in the
        /// low nybble and the selected colour in the high nybble. A plain entry is just its length
        /// byte.
        /// </summary>
        public void AddListMap(int len, ColourEnum normalColour, ColourEnum selectedColour)
        {
            if (this.listMapMarker == null)
            {
                throw new InvalidOperationException("addlistmap must be between beginlistmap and endlistmap");
            }

            this.AddWithFlag((byte)len, true);
            this.AddNybbles((byte)normalColour, (byte)selectedColour);
            this.listMapCounter++;
        }

        public void AddListMap(int len)
        {
            if (this.listMapMarker == null)
            {
                throw new InvalidOperationException("addlistmap must be between beginlistmap and endlistmap");
            }

            this.Add(len);
            this.listMapCounter++;
        }

        public void AddListReturn(SpriteEnum spriteId)
        {
            // same code as TextboxReturn
            this.Add(CodeEnum.TextboxReturn);
            this.Add(spriteId);
        }

        // textbox
        public void AddTextboxSet(ResourceReference sprite, bool insertAtCursor, WordpadString text)
        {
            // Bit 7 on the sprite byte selects inserting at the cursor. The text follows with a
            // length byte.
            this.Add(CodeEnum.TextboxSet);
            this.AddWithFlag(sprite, insertAtCursor);
            this.AddString(text, true);
        }

        public void AddTextboxReturn(ResourceReference sprite)
        {
            this.Add(CodeEnum.TextboxReturn);
            this.Add(sprite);
        }

        /// <summary>
        /// 255 takes the place of a sprite id.
        /// </summary>
        public void AddTextboxReturnAll()
        {
            this.Add(CodeEnum.TextboxReturn);
            this.Add(255);
        }

        public void AddTextboxClear(SpriteEnum spriteId)
        {
            this.Add(CodeEnum.TextboxClear);
            this.Add(spriteId);
        }

        public void AddTextboxCursor(ResourceReference sprite, int cursorPosition)
        {
            this.Add(CodeEnum.TextboxCursor);
            this.Add(sprite);
            this.Add(cursorPosition);
        }

        public void AddTextboxCondition(
            ResourceReference sprite,
            bool abortOnEmpty)
        {
            // Bit 7 on the sprite byte carries abortOnEmpty.
            this.Add(CodeEnum.TextboxCondition);
            this.AddWithFlag(sprite, abortOnEmpty);
        }

        public void AddTextboxTrigger(
            PaintEnum paintId,
            int triggerLength)
        {
            this.Add(CodeEnum.TextboxTrigger);
            this.Add(paintId);
            this.Add(triggerLength);
        }

        // broadcast
        public void AddPackage(BroadcastReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("broadcast reference cannot be null");
            }

            this.Add(CodeEnum.Package);

            // Indices below 128 take one byte. Larger ones take two: the high byte with bit 7 set,
            // then the low byte, so 300 gives 0x81, 0x2C.
            if (reference.BroadcastIndex < MaxAllowedHeight)
            {
                this.Add(reference.BroadcastIndex);
            }
            else
            {
                this.AddWithFlag((byte)(reference.BroadcastIndex >> 8), true);
                this.Add(reference.BroadcastIndex & 0xFF);
            }
        }

        /// <summary>
        /// Picks one of three encodings. Each first byte has bit 7 set plus the paint id in the low
        /// five bits; bit 5 marks the compact form, and bit 6 without bit 5 marks the duplicate
        /// form.
        /// </summary>
        public void AddBroadcastReference(BroadcastReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("broadcast reference cannot be null");
            }

            var duplicate = reference.ReferencedPaintCount;

            // Duplicate form: the first byte has bit 6 set, then the count, then the packet count
            // with the index's bits 8 and 9 in its top two bits, then the low index byte. Index
            // 677 with 5 packets gives 0x85, 0xA5.
            if (duplicate > 1)
            {
                this.AddWithFlag((byte)(0x40 | (byte)reference.PaintId), true);
                this.Add(duplicate);

                var indexUpperNybble = reference.BroadcastIndex >> 8;
                this.AddWithByte(reference.PacketCount, (byte)(indexUpperNybble << 6));
                this.Add(reference.BroadcastIndex & 0xFF);
            }
            else if (reference.BroadcastIndex < 64 && reference.PacketCount < 9)
            {
                // Compact form for index below 64 and at most 8 packets: packet count minus one is
                // split into bit 2 (moved to bit 6 of the first byte) and bits 0–1 (top of the
                // second byte). Paint 3, index 10, 6 packets give 0xE3, 0x4A.
                var countAdjusted = (byte)(reference.PacketCount - 1);
                this.AddWithFlag((byte)(0x20 | ((countAdjusted & 4) << 4) | (byte)reference.PaintId), true);
                this.Add(reference.BroadcastIndex | ((countAdjusted & 3) << 6));
            }
            else
            {
                // Long form: the first byte is only bit 7 and the paint id, followed by the same
                // packet count and index bytes as the duplicate form.
                this.AddWithFlag((byte)reference.PaintId, true);

                var indexUpperNybble = reference.BroadcastIndex >> 8;
                this.AddWithByte(reference.PacketCount, (byte)(indexUpperNybble << 6));
                this.Add(reference.BroadcastIndex & 0xFF);
            }
        }

        // overriding
        public override string ToString()
        {
            // Each byte is written as two hex digits and a dot, then the debug name in brackets if
            // one is set, as in "1B.00.A3. [name]".
            string dataString = "";

            foreach (byte b in this.dataBytes)
            {
                dataString += string.Format("{0:X2}.", b);
            }
            if (!string.IsNullOrWhiteSpace(this.DebugName))
            {
                dataString += " [" + this.DebugName + "]";
            }

            return dataString;
        }
    }
}
