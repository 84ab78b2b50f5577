using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using MILATOR.Response.Wordpad.Interface.Wordpad2;

namespace MILATOR.Response.Wordpad.Device
{
    /// <summary>
    /// The host side of the link to a receiver. Reports of 65 bytes travel over a stream: a HID
    /// device, or a loopback socket to a stand-in. Outgoing packets are written in order by a
    /// sender thread; buffered ones wait while the receiver reports its buffer near full. Incoming
    /// packets either answer a waiting handshake or go to the attached interface on a dispatch
    /// thread, so an interface may send and wait for handshakes while it handles them.
    /// </summary>
    public class WordpadDevice
    {
        public const int ReportLength = 65;

        private readonly object sync = new object();
        private readonly List<IWordpadStatusListener> statusListeners = new List<IWordpadStatusListener>();
        private volatile WordpadStatusEnum status = WordpadStatusEnum.Disconnected;
        private volatile Connection connection;

        public IWordpadInterface Interface { get; set; }

        /// <summary>
        /// Every change is passed to the status listeners, with the availability before and after.
        /// </summary>
        public WordpadStatusEnum Status
        {
            get
            {
                return status;
            }
            set
            {
                WordpadStatusEnum oldStatus;
                bool wasAvailable;
                IWordpadStatusListener[] listeners;
                lock (sync)
                {
                    if (status == value)
                    {
                        return;
                    }
                    oldStatus = status;
                    wasAvailable = IsAvailable;
                    status = value;
                    listeners = statusListeners.ToArray();
                }
                bool isAvailable = IsAvailable;
                foreach (IWordpadStatusListener listener in listeners)
                {
                    listener.OnWordpadStatusChanged(this, oldStatus, value, wasAvailable, isAvailable);
                }
            }
        }

        /// <summary>
        /// True while a receiver is open and neither failed nor left out of date.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                return connection != null &&
                    (status == WordpadStatusEnum.Connected || status == WordpadStatusEnum.Initialized ||
                     status == WordpadStatusEnum.Active || status == WordpadStatusEnum.Sleeping);
            }
        }

        public bool IsOpen
        {
            get { return connection != null; }
        }

        /// <summary>
        /// A listener attached while a receiver is open is told its status at once, as a change
        /// from Disconnected, so it does not miss a receiver found before it was attached.
        /// </summary>
        public void AttachStatusListener(IWordpadStatusListener listener)
        {
            WordpadStatusEnum current;
            lock (sync)
            {
                if (statusListeners.Contains(listener))
                {
                    return;
                }
                statusListeners.Add(listener);
                current = status;
            }
            if (current != WordpadStatusEnum.Disconnected)
            {
                listener.OnWordpadStatusChanged(this, WordpadStatusEnum.Disconnected, current, false, IsAvailable);
            }
        }

        /// <summary>
        /// Starts talking to a receiver over the transport, closing any earlier one.
        /// </summary>
        public void Open(Stream transport)
        {
            Dispose();
            connection = new Connection(this, transport);
            connection.Start();
        }

        /// <summary>
        /// Closes the link to the receiver. Sends are then dropped and handshakes fail at once;
        /// the status is left to the caller.
        /// </summary>
        public void Dispose()
        {
            Connection closing = connection;
            connection = null;
            if (closing != null)
            {
                closing.Close();
            }
        }

        public void OnOutDataPacket(DataPacket packet, bool async, bool buffered)
        {
            Connection current = connection;
            if (current != null)
            {
                current.Send(packet, buffered, !async);
            }
        }

        /// <summary>
        /// Sends the packet and waits for the reply that has the code at the position. Returns
        /// null when none arrives within the timeout.
        /// </summary>
        public DataPacket OnOutDataPacketHandshake(DataPacket packet, byte code, int position, int timeout)
        {
            Connection current = connection;
            if (current == null)
            {
                return null;
            }
            return current.SendHandshake(packet, code, position, timeout);
        }

        /// <summary>
        /// Drops queued packets: all of them, or those whose bytes match every non-null entry of
        /// the mask.
        /// </summary>
        public void OnOutPurge(byte?[] removalMask)
        {
            Connection current = connection;
            if (current != null)
            {
                current.Purge(removalMask);
            }
        }

        /// <summary>
        /// While the receiver's buffer is near full, buffered packets are held back.
        /// </summary>
        public void OnOutBufferOverrun(bool isOverrun)
        {
            Connection current = connection;
            if (current != null)
            {
                current.SetOverrun(isOverrun);
            }
        }

        private void OnConnectionLost(Connection lost)
        {
            if (connection == lost)
            {
                connection = null;
                Status = WordpadStatusEnum.Disconnected;
            }
        }

        private void OnInDataPacket(DataPacket packet)
        {
            IWordpadInterface current = Interface;
            if (current != null)
            {
                current.OnWordpadDevicePacket(packet);
            }
        }

        private class Outgoing
        {
            public byte[] Data;
            public bool Buffered;
            public ManualResetEvent Done;
        }

        private class Handshake
        {
            public byte Code;
            public int Position;
            public DataPacket Reply;
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
        }

        /// <summary>
        /// One open transport with its reader, sender and dispatch threads.
        /// </summary>
        private class Connection
        {
            private readonly WordpadDevice device;
            private readonly Stream transport;
            private readonly LinkedList<Outgoing> outQueue = new LinkedList<Outgoing>();
            private readonly Queue<DataPacket> inQueue = new Queue<DataPacket>();
            private readonly List<Handshake> handshakes = new List<Handshake>();
            private bool isOverrun;
            private volatile bool isClosed;

            public Connection(WordpadDevice device, Stream transport)
            {
                this.device = device;
                this.transport = transport;
            }

            public void Start()
            {
                StartThread(ReadLoop, "Wordpad receiver in");
                StartThread(SendLoop, "Wordpad receiver out");
                StartThread(DispatchLoop, "Wordpad receiver dispatch");
            }

            private static void StartThread(ThreadStart start, string name)
            {
                Thread thread = new Thread(start);
                thread.IsBackground = true;
                thread.Name = name;
                thread.Start();
            }

            public void Close()
            {
                lock (outQueue)
                {
                    if (isClosed)
                    {
                        return;
                    }
                    isClosed = true;
                    foreach (Outgoing outgoing in outQueue)
                    {
                        if (outgoing.Done != null)
                        {
                            outgoing.Done.Set();
                        }
                    }
                    outQueue.Clear();
                    Monitor.PulseAll(outQueue);
                }
                lock (inQueue)
                {
                    Monitor.PulseAll(inQueue);
                }
                lock (handshakes)
                {
                    foreach (Handshake handshake in handshakes)
                    {
                        handshake.Done.Set();
                    }
                }
                try
                {
                    transport.Close();
                }
                catch (IOException)
                {
                }
            }

            public void Send(DataPacket packet, bool buffered, bool wait)
            {
                Outgoing outgoing = new Outgoing();
                // Callers reuse and resend packets, so the bytes are copied as they are now.
                outgoing.Data = (byte[])packet.Data.Clone();
                outgoing.Buffered = buffered;
                outgoing.Done = wait ? new ManualResetEvent(false) : null;
                lock (outQueue)
                {
                    if (isClosed)
                    {
                        return;
                    }
                    outQueue.AddLast(outgoing);
                    Monitor.PulseAll(outQueue);
                }
                if (wait)
                {
                    outgoing.Done.WaitOne();
                }
            }

            public DataPacket SendHandshake(DataPacket packet, byte code, int position, int timeout)
            {
                Handshake handshake = new Handshake();
                handshake.Code = code;
                handshake.Position = position;
                lock (handshakes)
                {
                    handshakes.Add(handshake);
                }
                Send(packet, false, false);
                handshake.Done.WaitOne(timeout);
                lock (handshakes)
                {
                    handshakes.Remove(handshake);
                }
                return handshake.Reply;
            }

            public void Purge(byte?[] removalMask)
            {
                lock (outQueue)
                {
                    LinkedListNode<Outgoing> node = outQueue.First;
                    while (node != null)
                    {
                        LinkedListNode<Outgoing> next = node.Next;
                        if (IsMatch(node.Value.Data, removalMask))
                        {
                            if (node.Value.Done != null)
                            {
                                node.Value.Done.Set();
                            }
                            outQueue.Remove(node);
                        }
                        node = next;
                    }
                }
            }

            private static bool IsMatch(byte[] data, byte?[] mask)
            {
                if (mask == null)
                {
                    return true;
                }
                for (int i = 0; i < mask.Length && i < data.Length; i++)
                {
                    if (mask[i] != null && mask[i].Value != data[i])
                    {
                        return false;
                    }
                }
                return true;
            }

            public void SetOverrun(bool isOverrun)
            {
                lock (outQueue)
                {
                    this.isOverrun = isOverrun;
                    Monitor.PulseAll(outQueue);
                }
            }

            /// <summary>
            /// Takes the first queued packet that may go now: buffered packets wait while the
            /// receiver reports an overrun. Returns null once the connection is closed.
            /// </summary>
            private Outgoing TakeNext()
            {
                lock (outQueue)
                {
                    while (!isClosed)
                    {
                        for (LinkedListNode<Outgoing> node = outQueue.First; node != null; node = node.Next)
                        {
                            if (!(node.Value.Buffered && isOverrun))
                            {
                                outQueue.Remove(node);
                                return node.Value;
                            }
                        }
                        Monitor.Wait(outQueue);
                    }
                    return null;
                }
            }

            private void SendLoop()
            {
                Outgoing outgoing;
                while ((outgoing = TakeNext()) != null)
                {
                    try
                    {
                        transport.Write(outgoing.Data, 0, outgoing.Data.Length);
                        transport.Flush();
                    }
                    catch (Exception)
                    {
                        Lose();
                    }
                    finally
                    {
                        if (outgoing.Done != null)
                        {
                            outgoing.Done.Set();
                        }
                    }
                }
            }

            private void ReadLoop()
            {
                try
                {
                    while (true)
                    {
                        DataPacket packet = new DataPacket(ReportLength, true);
                        int read = 0;
                        while (read < ReportLength)
                        {
                            int count = transport.Read(packet.Data, read, ReportLength - read);
                            if (count <= 0)
                            {
                                throw new EndOfStreamException();
                            }
                            read += count;
                        }

                        if (!AnswerHandshake(packet))
                        {
                            lock (inQueue)
                            {
                                inQueue.Enqueue(packet);
                                Monitor.PulseAll(inQueue);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    Lose();
                }
            }

            private bool AnswerHandshake(DataPacket packet)
            {
                lock (handshakes)
                {
                    foreach (Handshake handshake in handshakes)
                    {
                        if (handshake.Reply == null && packet.GetByte(handshake.Position) == handshake.Code)
                        {
                            handshake.Reply = packet;
                            handshake.Done.Set();
                            return true;
                        }
                    }
                }
                return false;
            }

            private void DispatchLoop()
            {
                while (true)
                {
                    DataPacket packet;
                    lock (inQueue)
                    {
                        while (inQueue.Count == 0 && !isClosed)
                        {
                            Monitor.Wait(inQueue);
                        }
                        if (isClosed)
                        {
                            return;
                        }
                        packet = inQueue.Dequeue();
                    }
                    device.OnInDataPacket(packet);
                }
            }

            /// <summary>
            /// The transport failed or ended: the receiver is gone.
            /// </summary>
            private void Lose()
            {
                bool wasClosed;
                lock (outQueue)
                {
                    wasClosed = isClosed;
                }
                Close();
                if (!wasClosed)
                {
                    device.OnConnectionLost(this);
                }
            }
        }
    }
}
