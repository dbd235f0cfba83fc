/*
 * Covers PeltaFen's registry: typed writes and reads, single-bit writes, getAll returning a copy,
 * and reset. Also covers the padding that initialize(size, 5) adds to Write and Read but not to
 * WriteDirect or getAll, and re-initializing without padding. All test classes share PeltaFen's
 * and Cockpit's static state, so the assembly attribute runs them one at a time.
 */
using System;
using SolvoRio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolvoRio.Tests
{
    public class PeltaFenTests
    {
        [Fact]
        public void typedWritesReadBackAtOffsetPlusPadding()
        {
            PeltaFen.initialize(65536, 5);
            PeltaFen.Write(0x10, (short)-1234);
            PeltaFen.Write(0x20, 123456789);
            PeltaFen.Write(0x30, 2.5f);
            PeltaFen.Write(0x40, -7.125d);

            short s = 0;
            int i = 0;
            float f = 0;
            double d = 0;
            PeltaFen.Read(0x10, ref s);
            PeltaFen.Read(0x20, ref i);
            PeltaFen.Read(0x30, ref f);
            PeltaFen.Read(0x40, ref d);
            Assert.Equal(-1234, s);
            Assert.Equal(123456789, i);
            Assert.Equal(2.5f, f);
            Assert.Equal(-7.125d, d);

            // initialize(size, 5) keeps a padding of 4 bytes
            byte[] all = PeltaFen.getAll();
            // So the int written at 0x20 is found at 0x20 + 4 = 0x24 among getAll's raw bytes.
            Assert.Equal(BitConverter.GetBytes(123456789), new ArraySegment<byte>(all, 0x24, 4));
        }

        [Fact]
        public void writeDirectIgnoresThePadding()
        {
            PeltaFen.initialize(65536, 5);
            PeltaFen.WriteDirect(0x100, new byte[] { 0x12, 0x34 });

            Assert.Equal(0x12, PeltaFen.getAll()[0x100]);
            // Read adds the padding, so reading at 0x100 - 4 finds the bytes WriteDirect put at
            // 0x100.
            Assert.Equal(new byte[] { 0x12, 0x34 }, PeltaFen.Read(0x100 - 4, 2));
        }

        [Fact]
        public void bitWriteSetsAndClearsOneBit()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x50, (byte)0x81);

            // Setting bit 3 gives 0x81 | 0x08 = 0x89; clearing bit 7 next gives 0x89 & 0x7F =
            // 0x09.
            PeltaFen.Write(0x50, 3, true);
            Assert.Equal(0x89, PeltaFen.Read(0x50, 1)[0]);

            PeltaFen.Write(0x50, 7, false);
            Assert.Equal(0x09, PeltaFen.Read(0x50, 1)[0]);
        }

        [Fact]
        public void getAllReturnsACopy()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x60, (byte)7);

            byte[] snapshot = PeltaFen.getAll();
            // Changing the snapshot must leave the registry byte at 7.
            snapshot[0x60] = 99;

            Assert.Equal(7, PeltaFen.getAll()[0x60]);
        }

        [Fact]
        public void resetClearsTheDataAndKeepsThePadding()
        {
            PeltaFen.initialize(65536, 5);
            PeltaFen.Write(0x3A, 1000);

            PeltaFen.reset();
            int value = -1;
            PeltaFen.Read(0x3A, ref value);
            Assert.Equal(0, value);

            // After reset the write again lands padded, at 0x3A + 4 = 0x3E.
            PeltaFen.Write(0x3A, 1000);
            Assert.Equal(BitConverter.GetBytes(1000), new ArraySegment<byte>(PeltaFen.getAll(), 0x3E, 4));
        }

        [Fact]
        public void initializeWithoutPaddingAfterOneWithIt()
        {
            PeltaFen.initialize(65536, 5);
            // Initializing again without a padding argument drops the padding, so 0x70 is found at
            // 0x70.
            PeltaFen.initialize(65536);

            PeltaFen.Write(0x70, (short)42);
            Assert.Equal(42, PeltaFen.getAll()[0x70]);
        }
    }
}
