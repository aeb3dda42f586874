// Stand-in for SQL Server: the TDS side (packets, login, requests and the tokens of the answers). RPC parameters are read
// in the TDS types System.Data.SqlClient sends for the project's values: int, bool, decimal, double, DateTime, string,
// byte[] and NULL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>One client connection: reads requests, answers them, one SQLite connection behind it.</summary>
    sealed class TdsSession
    {
        readonly TcpClient mClient;
        readonly Stream mStream;
        readonly int mSpid;
        int mPacketSize = 4096;
        SqliteConnection mDb;

        public TdsSession(TcpClient pClient, int pSpid)
        {
            mClient = pClient;
            mStream = pClient.GetStream();
            mSpid = pSpid;
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    byte[] lData = ReadMessage(out byte lType, out byte lStatus);
                    if (lData == null)
                        break;
                    TdsWriter lOut = new TdsWriter();
                    // SQL Server resets the session's state before running a request that carries
                    // this flag; this stub only sends the acknowledgement and keeps the same
                    // SQLite connection.
                    if ((lStatus & 0x08) != 0 && mDb != null)
                    {
                        // RESETCONNECTION: a pooled connection is reused; acknowledge it.
                        lOut.EnvChange(18, new byte[0], new byte[0]);
                    }
                    switch (lType)
                    {
                        case 18: PreLogin(lOut); break;
                        case 16: Login(lData, lOut); break;
                        case 1: Batch(lData, lOut); break;
                        case 3: Rpc(lData, lOut); break;
                        case 6: lOut.Done(0xFD, 0x20, 0, 0); break;
                        default:
                            lOut.Error(50000, 16, "The stand-in does not handle TDS packet type " + lType + ".");
                            lOut.Done(0xFD, 0x02, 0, 0);
                            break;
                    }
                    Send(lOut);
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (Exception ex)
            {
                Console.Error.WriteLine("session " + mSpid + ": " + ex);
            }
            finally
            {
                mDb?.Dispose();
                mClient.Close();
            }
        }

        byte[] ReadMessage(out byte pType, out byte pStatus)
        {
            MemoryStream lData = new MemoryStream();
            byte[] lHeader = new byte[8];
            pType = 0;
            pStatus = 0;
            while (true)
            {
                if (!ReadFull(lHeader, 8))
                    return null;
                pType = lHeader[0];
                pStatus |= lHeader[1];
                int lLen = (lHeader[2] << 8 | lHeader[3]) - 8;
                byte[] lBody = new byte[lLen];
                if (!ReadFull(lBody, lLen))
                    return null;
                lData.Write(lBody, 0, lLen);
                if ((lHeader[1] & 0x01) != 0)
                    return lData.ToArray();
            }
        }

        bool ReadFull(byte[] pBuf, int pCount)
        {
            int lDone = 0;
            while (lDone < pCount)
            {
                int n = mStream.Read(pBuf, lDone, pCount - lDone);
                if (n <= 0)
                    return false;
                lDone += n;
            }
            return true;
        }

        void Send(TdsWriter pOut)
        {
            byte[] lData = pOut.ToArray();
            int lMax = mPacketSize - 8, lPos = 0;
            byte lPacketId = 1;
            do
            {
                int lLen = Math.Min(lMax, lData.Length - lPos);
                bool lLast = lPos + lLen >= lData.Length;
                byte[] lPacket = new byte[lLen + 8];
                lPacket[0] = 4;
                lPacket[1] = (byte)(lLast ? 1 : 0);
                lPacket[2] = (byte)((lLen + 8) >> 8);
                lPacket[3] = (byte)(lLen + 8);
                lPacket[4] = (byte)(mSpid >> 8);
                lPacket[5] = (byte)mSpid;
                lPacket[6] = lPacketId++;
                Buffer.BlockCopy(lData, lPos, lPacket, 8, lLen);
                mStream.Write(lPacket, 0, lPacket.Length);
                lPos += lLen;
            } while (lPos < lData.Length);
            mStream.Flush();
        }

        static void PreLogin(TdsWriter pOut)
        {
            // Options VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID, MARS, then the terminator and the data.
            byte[][] lOptions = { new byte[] { 16, 0, 0x03, 0xE8, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            int lOffset = lOptions.Length * 5 + 1;
            for (int i = 0; i < lOptions.Length; i++)
            {
                pOut.Byte((byte)i);
                pOut.Byte((byte)(lOffset >> 8));
                pOut.Byte((byte)lOffset);
                pOut.Byte(0);
                pOut.Byte((byte)lOptions[i].Length);
                lOffset += lOptions[i].Length;
            }
            pOut.Byte(0xFF);
            foreach (byte[] lOption in lOptions)
                pOut.Bytes(lOption);
        }

        /// <summary>
        /// SQL Server checks the login name and password and refuses a bad login with an error;
        /// this stub reads neither and acknowledges every login. The requested database is only
        /// echoed in the ENVCHANGE, and every session uses the connection SqlRunner.Open returns,
        /// where SQL Server would switch to that database or refuse a name it does not have.
        /// </summary>
        void Login(byte[] pData, TdsWriter pOut)
        {
            string Field(int pAt) => Encoding.Unicode.GetString(pData, U16(pData, pAt), U16(pData, pAt + 2) * 2);
            int lSize = BitConverter.ToInt32(pData, 8);
            string lDatabase = Field(68);
            mDb = SqlRunner.Open();
            string lDbName = lDatabase.Length == 0 ? "master" : lDatabase;
            pOut.EnvChange(1, lDbName, "master");
            pOut.EnvChange(7, TdsWriter.Collation, new byte[0]);
            pOut.LoginAck();
            mPacketSize = lSize <= 0 ? 4096 : Math.Clamp(lSize, 512, 32767);
            pOut.EnvChange(4, mPacketSize.ToString(), "4096");
            pOut.Done(0xFD, 0, 0, 0);
        }

        void Batch(byte[] pData, TdsWriter pOut)
        {
            int lHeaders = BitConverter.ToInt32(pData, 0);
            SqlRunner.Run(mDb, Encoding.Unicode.GetString(pData, lHeaders, pData.Length - lHeaders), null, pOut, false);
        }

        void Rpc(byte[] pData, TdsWriter pOut)
        {
            string lStatement = null;
            string lProc;
            Dictionary<string, object> lParams = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            try
            {
                TdsReader lIn = new TdsReader(pData, BitConverter.ToInt32(pData, 0));
                int lNameLen = lIn.U16();
                lProc = lNameLen == 0xFFFF ? (lIn.U16() == 10 ? "sp_executesql" : "#proc") : lIn.Chars(lNameLen);
                lIn.U16();
                int lIndex = 0;
                while (lIn.More && lIn.Peek() < 0x80)
                {
                    string lName = lIn.Chars(lIn.Byte());
                    lIn.Byte();
                    object lValue = lIn.Value();
                    if (lIndex == 0)
                        lStatement = lValue as string;
                    else if (lIndex > 1)
                        lParams[lName] = lValue;
                    lIndex++;
                }
            }
            catch (Exception ex)
            {
                pOut.Error(8016, 16, "The stand-in could not read the RPC request: " + ex.Message);
                pOut.Done(0xFE, 0x02, 0xE0, 0);
                return;
            }
            // SQL Server runs any stored procedure the login may call; this stub runs only
            // sp_executesql and answers any other name or procedure ID with error 2812. It also
            // skips the second parameter, the declaration list, which SQL Server parses to type
            // the parameters.
            if (!lProc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || lStatement == null)
            {
                pOut.Error(2812, 16, "Could not find stored procedure '" + lProc + "'.");
                pOut.Done(0xFE, 0x02, 0xE0, 0);
                return;
            }
            SqlRunner.Run(mDb, lStatement, lParams, pOut, true);
        }

        static int U16(byte[] pData, int pAt) => pData[pAt] | pData[pAt + 1] << 8;
    }

    /// <summary>Reads the parameters of an RPC request.</summary>
    sealed class TdsReader
    {
        readonly byte[] mData;
        int mPos;

        public TdsReader(byte[] pData, int pPos)
        {
            mData = pData;
            mPos = pPos;
        }

        public bool More => mPos < mData.Length;
        public byte Peek() => mData[mPos];
        public byte Byte() => mData[mPos++];
        public int U16() { int v = BitConverter.ToUInt16(mData, mPos); mPos += 2; return v; }
        public string Chars(int pCount) { string s = Encoding.Unicode.GetString(mData, mPos, pCount * 2); mPos += pCount * 2; return s; }
        byte[] Take(int pCount) { byte[] b = new byte[pCount]; Buffer.BlockCopy(mData, mPos, b, 0, pCount); mPos += pCount; return b; }

        ulong Unsigned(int pCount)
        {
            ulong v = 0;
            for (int i = 0; i < pCount; i++)
                v |= (ulong)mData[mPos++] << (8 * i);
            return v;
        }

        /// <summary>TYPE_INFO followed by the value; NULL comes back as null.</summary>
        public object Value()
        {
            byte lType = Byte();
            switch (lType)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6F:
                    {
                        Byte();
                        int lLen = Byte();
                        return lLen == 0 ? null : Fixed(lType);
                    }
                case 0x6C:
                    {
                        Byte();
                        Byte();
                        byte lScale = Byte();
                        int lLen = Byte();
                        if (lLen == 0)
                            return null;
                        bool lPositive = Byte() == 1;
                        int[] lBits = new int[4];
                        for (int i = 0; i < (lLen - 1) / 4; i++)
                            lBits[i] = (int)Unsigned(4);
                        // SQL Server takes decimals of up to 38 digits, which can need this fourth
                        // 32-bit word; this stub refuses any value that uses it.
                        if (lBits[3] != 0)
                            throw new OverflowException("decimal parameter too large");
                        return new decimal(lBits[0], lBits[1], lBits[2], !lPositive, lScale);
                    }
                case 0xE7:
                    {
                        int lMax = U16();
                        mPos += 5;
                        byte[] lBytes = lMax == 0xFFFF ? Plp() : Short();
                        if (lBytes == null)
                            return null;
                        return Encoding.Unicode.GetString(lBytes);
                    }
                case 0xA5:
                    return U16() == 0xFFFF ? Plp() : Short();
                default:
                    // SQL Server accepts parameters of every TDS type; here any other type throws,
                    // and Rpc answers that with error 8016.
                    throw new NotSupportedException("parameter type 0x" + lType.ToString("X2"));
            }
        }

        object Fixed(byte pType)
        {
            switch (pType)
            {
                case 0x26: return (int)Unsigned(4);
                case 0x68: return Byte() != 0;
                case 0x6D: return BitConverter.Int64BitsToDouble((long)Unsigned(8));
                default:
                    int lDays = (int)Unsigned(4);
                    return new DateTime(1900, 1, 1).AddDays(lDays).AddTicks((long)Math.Round(Unsigned(4) * (TimeSpan.TicksPerSecond / 300.0)));
            }
        }

        byte[] Short()
        {
            int lLen = U16();
            return lLen == 0xFFFF ? null : Take(lLen);
        }

        byte[] Plp()
        {
            ulong lTotal = Unsigned(8);
            if (lTotal == ulong.MaxValue)
                return null;
            MemoryStream lOut = new MemoryStream();
            for (int lChunk = (int)Unsigned(4); lChunk > 0; lChunk = (int)Unsigned(4))
                lOut.Write(Take(lChunk));
            return lOut.ToArray();
        }
    }

    /// <summary>Builds the token stream of an answer; the session cuts it into packets.</summary>
    sealed class TdsWriter
    {
        // SQL_Latin1_General_CP1_CI_AS
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        readonly MemoryStream mOut = new MemoryStream();

        public long Length { get => mOut.Length; set => mOut.SetLength(value); }
        public byte[] ToArray() => mOut.ToArray();
        public void Byte(byte b) => mOut.WriteByte(b);
        public void Bytes(byte[] b) => mOut.Write(b, 0, b.Length);
        public void U16(int v) { Byte((byte)v); Byte((byte)(v >> 8)); }
        public void I32(int v) => Bytes(BitConverter.GetBytes(v));
        public void I64(long v) => Bytes(BitConverter.GetBytes(v));
        public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        public void Done(byte pToken, int pStatus, int pCmd, long pCount)
        {
            Byte(pToken);
            U16(pStatus);
            U16(pCmd);
            I64(pCount);
        }

        /// <summary>Clears DONE_MORE on the DONE token that ends the stream.</summary>
        public void EndDone() => mOut.GetBuffer()[mOut.Length - 12] &= 0xFE;

        public void Error(int pNumber, byte pClass, string pMessage)
        {
            if (pMessage.Length > 4000)
                pMessage = pMessage.Substring(0, 4000);
            Byte(0xAA);
            U16(4 + 1 + 1 + 2 + pMessage.Length * 2 + 1 + 1 + 4);
            I32(pNumber);
            Byte(1);
            Byte(pClass);
            U16(pMessage.Length);
            Bytes(Encoding.Unicode.GetBytes(pMessage));
            Byte(0);
            Byte(0);
            I32(1);
        }

        public void EnvChange(byte pType, string pNew, string pOld)
        {
            Byte(0xE3);
            U16(1 + 1 + pNew.Length * 2 + 1 + pOld.Length * 2);
            Byte(pType);
            BVarChar(pNew);
            BVarChar(pOld);
        }

        public void EnvChange(byte pType, byte[] pNew, byte[] pOld)
        {
            Byte(0xE3);
            U16(1 + 1 + pNew.Length + 1 + pOld.Length);
            Byte(pType);
            Byte((byte)pNew.Length);
            Bytes(pNew);
            Byte((byte)pOld.Length);
            Bytes(pOld);
        }

        public void LoginAck()
        {
            const string lName = "Microsoft SQL Server";
            Byte(0xAD);
            U16(1 + 4 + 1 + lName.Length * 2 + 4);
            Byte(1);
            Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(lName);
            Bytes(new byte[] { 16, 0, 0x03, 0xE8 });
        }
    }
}
