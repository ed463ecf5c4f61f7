/*
 * Drives a serial reader by sending fixed seven-byte command frames and polling the port for
 * replies. CommandSend and ImageCommandSend build the same frame (length, system id, op id, op
 * code, data, two-byte check code), clear both port buffers, write it, then poll until a reply, an
 * idle timeout or cancellation through MainMenu.token. All three port methods take one static
 * lock, so a command and its reply wait are never interleaved with another thread's port use.
 * ReadStart, ReadOn, ReadOff and ReadEnd are fixed sequences of CommandSend calls whose aiming and
 * LED steps depend on the flags passed.
 */
using System.IO.Ports;
using System;
using System.Threading;
using System.Linq;

namespace WedgeShots
{
    class ScanUtil
    {
        // リーダーのMode Ackは無視
        // コマンド送信を順次確実にリーダーへ送信する。
        // リーダーから応答がなければ、1000msでタイムアウト
        private static object lockObject = new object();
        /// <summary>
        /// Poll interval in milliseconds for CommandSend; it also sets the timeout, 1000 divided by
        /// this value in empty polls, never fewer than 10.
        /// </summary>
        public static int communicationDelay = 100;
        /// <summary>
        /// Poll interval for ImageCommandSend; at 1 ms the idle timeout is 1000 empty polls,
        /// roughly one second plus sleep overhead.
        /// </summary>
        public static int imageCommunicationDelay = 1;

        /// <summary>
        /// First byte of both five-byte replies that end a wait, one logged as success and the
        /// other as failure.
        /// </summary>
        public const byte HOST_ACK = 0x10;

        /// <summary>
        /// Returns whatever is buffered right now without waiting, or an empty array when nothing
        /// is buffered or the port throws; the shared lock keeps it from taking bytes a command is
        /// still waiting for.
        /// </summary>
        public static byte[] Serialread(SerialPort serialPort)
        {
            lock (lockObject)
            {
                try
                {
                    if (serialPort.BytesToRead > 0)
                    {
                        byte[] received = new byte[serialPort.BytesToRead];

                        serialPort.Read(received, 0, received.GetLength(0));

                        return received;
                    }
                    else
                    {
                        return new byte[] { };
                    }
                }
                catch (Exception)
                {
                    return new byte[] { };
                }
            }
        }

        /// <summary>
        /// Returns the image bytes that follow a 12-byte header, an empty array on a success or
        /// failure reply before the header, on a short first chunk or on idle timeout, and the
        /// bytes gathered so far on cancellation. Port exceptions here are not caught and reach the
        /// caller.
        /// </summary>
        public static byte[] ImageCommandSend(SerialPort serialPort, byte dwOpId, byte dwOpCode, byte dwData)
        {
            lock (lockObject)
            {
                byte dwCommandSize = 0x05;
                byte dwSysId = 0x18;

                int command_size = 1;             // 1バイト固定
                int sys_id_size = 1;              // sys_IDは、1バイト
                int op_id_size = 1;               // op_IDは、1バイト
                int op_code_size = 1;             // op_CODEは、1バイト
                int data_size = 1;                // dataは1バイト
                int check_code_size = 2;          // チェックコードは2バイト

                int location = 0;                                         // 配列の総位置に設定

                byte[] in_data;
                in_data = new byte[command_size + sys_id_size + op_id_size + op_code_size + data_size + check_code_size]; // 7個分の変数を確保

                // データ長を格納する
                in_data[location++] = dwCommandSize;

                // in_dataに格納する
                in_data[location++] = dwSysId;
                in_data[location++] = dwOpId;
                in_data[location++] = dwOpCode;
                in_data[location++] = dwData;

                // チェックコードを格納する

                // チェックコード計算（CMX814の場合）
                int calc_sum = 65535 + 1;

                // The check code is 65536 minus the sum of the first five bytes; for the frame 05
                // 18 0B 00 01 the sum is 41, giving 65495 = 0xFFD7, sent as FF then D7.
                for (int i = 0; i < command_size + sys_id_size + op_id_size + op_code_size + data_size; i++)
                {
                    calc_sum = calc_sum - in_data[i];
                }
                // Both shifted values fit in one byte, and on a little-endian machine element 0 of
                // GetBytes holds that byte.
                byte[] upper_sum = BitConverter.GetBytes(calc_sum >> 8);
                byte[] lower_sum = BitConverter.GetBytes(calc_sum & 0xFF);

                in_data[location++] = upper_sum[0];
                in_data[location++] = lower_sum[0];

                // Emptying both buffers keeps bytes left over from earlier traffic from being read
                // as this command's reply.
                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();
                serialPort.Write(in_data, 0, in_data.Length);

                int maxLength = 0;
                int totalLength = 0;

                bool isHeaderReceived = false;
                byte[] totalData = { };

                var count = 0;

                // Resetting a zero or negative delay to 1 also keeps the division below from
                // failing; the static field itself is changed.
                if(imageCommunicationDelay <= 0){
                    imageCommunicationDelay = 1;  
                }

                // For example, a delay of 200 gives 5, which is raised to 10 polls, about two
                // seconds of silence.
                var timeoutCount = 1000 / imageCommunicationDelay;
                if(timeoutCount < 10){
                    timeoutCount = 10;
                }
                
                // count holds consecutive empty polls and is reset after every accepted chunk, so
                // the timeout measures silence, not total time.
                while(count < timeoutCount) {
                    if (imageCommunicationDelay > 0)
                    {
                        Thread.Sleep(imageCommunicationDelay);
                    }

                    // Only bytes already arrived are read, so this array is often empty.
                    byte[] received = new byte[serialPort.BytesToRead];

                    serialPort.Read(received, 0, received.GetLength(0));

                    // Before the header, a chunk whose first byte is 0 counts as silence: it is
                    // dropped and does not reset the idle count. After it, every chunk is image data.
                    if (received.GetLength(0) > 0 && (isHeaderReceived || received[0] != 0))
                    {
                        // These replies end the wait only when a chunk is exactly these five
                        // bytes; data chunks of other lengths pass to the image branch.
                        if (received.Length == 5 && received[0] == HOST_ACK && received[1] == 0x0e && received[2] == 0x41 && received[3] == 0x43 && received[4] == 0x4b)
                        {
                            Console.WriteLine("Imageコマンド送信成功");
                            break;
                        }
                        else if (received.Length == 5 && received[0] == HOST_ACK && received[1] == 0x0e && received[2] == 0x4e && received[3] == 0x41 && received[4] == 0x4b)
                        {
                            Console.WriteLine("Imageコマンド送信失敗");
                            break;
                        }
                        else
                        {
                            if (!isHeaderReceived)
                            {
                                // The first accepted chunk must hold at least 12 bytes: bytes 8 to
                                // 11, read as an Int32 in machine byte order, give the expected
                                // image length, and bytes from 12 on are image data, so a chunk of
                                // exactly 12 bytes adds none yet.
                                if (received.GetLength(0) >= 12)
                                {
                                    isHeaderReceived = true;
                                    maxLength = BitConverter.ToInt32(received, 8);
                                    Console.WriteLine("maxLength:" + maxLength);
                                    if(received.Length >= 13) {
                                        byte[] data = new byte[received.GetLength(0) - 12];
                                        Array.Copy(received, 12, data, 0, received.GetLength(0) - 12);
                                        totalData = totalData.Concat(data).ToArray(); 
                                        totalLength = totalData.GetLength(0);
                                        Console.WriteLine("totalLength:" + totalLength);   
                                    }
                                    

                                    // With maxLength zero or negative this never ends the loop, so
                                    // only the idle timeout does, which then empties the result.
                                    if (maxLength > 0 && totalLength >= maxLength)
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    // A first chunk shorter than 12 bytes is logged and ends the
                                    // wait with the still empty totalData.
                                    Console.WriteLine("Image:" + BitConverter.ToString(received));
                                    break;
                                }
                            }
                            else
                            {
                                // Whole chunks are appended, so the result can run past maxLength
                                // when the last chunk carries extra bytes.
                                totalLength += received.GetLength(0);
                                totalData = totalData.Concat(received).ToArray();

                                Console.WriteLine("totalLength:" + totalLength);
                                if (maxLength > 0 && totalLength >= maxLength)
                                {
                                    break;
                                }
                            }
                        }

                        count = 0;
                    }
                    else
                    {
                        // Cancellation is checked only on empty polls, so a steady stream is not
                        // cut off; leaving here keeps count below the timeout, so gathered data is
                        // returned.
                        if (MainMenu.token.IsCancellationRequested)
                        {
                            break;
                        }

                        count++;
                    }
                }

                // Only an idle timeout discards the partial image; other exits return what was
                // gathered.
                if (count >= timeoutCount)
                {
                    totalData = new byte[] { };
                    Console.WriteLine("画像取得失敗");
                }

                return totalData;
            }
        }

        /// <summary>
        /// Sends one frame and waits for one reply: the first chunk not starting with 0 ends the
        /// wait, whatever its content. Exceptions are caught and logged, so the caller cannot tell
        /// success from failure, timeout or a port error; at the default delay each call can block
        /// about one second.
        /// </summary>
        public static void CommandSend(SerialPort serialPort, byte dwOpId, byte dwOpCode, byte dwData)
        {
            lock (lockObject)
            {
                try{
                    byte dwCommandSize = 0x05;
                    byte dwSysId = 0x18;

                    int command_size = 1;             // 1バイト固定
                    int sys_id_size = 1;              // sys_IDは、1バイト
                    int op_id_size = 1;               // op_IDは、1バイト
                    int op_code_size = 1;             // op_CODEは、1バイト
                    int data_size = 1;                // dataは1バイト
                    int check_code_size = 2;          // チェックコードは2バイト

                    int location = 0;                                         // 配列の総位置に設定

                    byte[] in_data;
                    in_data = new byte[command_size + sys_id_size + op_id_size + op_code_size + data_size + check_code_size]; // 7個分の変数を確保

                    // データ長を格納する
                    in_data[location++] = dwCommandSize;

                    // in_dataに格納する
                    in_data[location++] = dwSysId;
                    in_data[location++] = dwOpId;
                    in_data[location++] = dwOpCode;
                    in_data[location++] = dwData;

                    // チェックコードを格納する

                    // チェックコード計算（CMX814の場合）
                    int calc_sum = 65535 + 1;

                    for (int i = 0; i < command_size + sys_id_size + op_id_size + op_code_size + data_size; i++)
                    {
                        calc_sum = calc_sum - in_data[i];
                    }
                    byte[] upper_sum = BitConverter.GetBytes(calc_sum >> 8);
                    byte[] lower_sum = BitConverter.GetBytes(calc_sum & 0xFF);

                    in_data[location++] = upper_sum[0];
                    in_data[location++] = lower_sum[0];

                    serialPort.DiscardInBuffer();
                    serialPort.DiscardOutBuffer();
                    serialPort.Write(in_data, 0, in_data.Length);

                    var count = 0;

                    if(communicationDelay <= 0){
                        communicationDelay = 1;  
                    }

                    var timeoutCount = 1000 / communicationDelay;
                    if(timeoutCount < 10){
                        timeoutCount = 10;
                    }
                    
                    while(count < timeoutCount) {
                        if (communicationDelay > 0)
                        {
                            Thread.Sleep(communicationDelay);
                        }

                        byte[] received = new byte[serialPort.BytesToRead];

                        serialPort.Read(received, 0, received.GetLength(0));

                        // A chunk starting with 0 is treated like silence and counts toward the
                        // timeout.
                        if (received.Length != 0 && received[0] != 0)
                        {
                            if (received.Length == 5 && received[0] == HOST_ACK && received[1] == 0x0e && received[2] == 0x41 && received[3] == 0x43 && received[4] == 0x4b)
                            {
                                Console.WriteLine("コマンド送信成功");
                                break;
                            }
                            else if (received.Length == 5 && received[0] == HOST_ACK && received[1] == 0x0e && received[2] == 0x4e && received[3] == 0x41 && received[4] == 0x4b)
                            {
                                Console.WriteLine("コマンド送信失敗");
                                break;
                            }
                            else
                            {
                                // Any other reply is logged and also ends the wait.
                                Console.WriteLine("不明:" + BitConverter.ToString(received));
                                break;
                            }
                        }
                        else
                        {
                            if (MainMenu.token.IsCancellationRequested)
                            {
                                break;
                            }

                            count++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Sends five commands and then the two to four of ReadOn, each waiting for its own reply,
        /// so a silent reader can block the calling thread for several seconds. The buzzer, aiming
        /// and LED settings are always sent, with data 1 when enabled and 0 when not.
        /// </summary>
        public static void ReadStart(SerialPort serialPort, bool readBuzzerCommand, bool readAimingCommand, bool readLedCommand, bool pictureLedCommand, bool isAfterScanTakePicture)
        {
            //リーダーの起動
            CommandSend(serialPort, 0x0b, 0x00, 0x01);

            //リーダーのブザーコマンド
            if (readBuzzerCommand)
            {
                CommandSend(serialPort, 0xc0, 0x09, 0x01);
            }
            else
            {
                CommandSend(serialPort, 0xc0, 0x09, 0x00);
            }
            
            //リーダーの照準コマンド
            if (readAimingCommand)
            {
                CommandSend(serialPort, 0xc0, 0x08, 0x01);
            }
            else
            {
                CommandSend(serialPort, 0xc0, 0x08, 0x00);
            }

            //リーダーのLEDコマンド
            if (readLedCommand)
            {
                CommandSend(serialPort, 0xc0, 0x06, 0x01);
            }
            else
            {
                CommandSend(serialPort, 0xc0, 0x06, 0x00);
            }

            CommandSend(serialPort, 0x0a, 0x05, 0x01);
            ReadOn(serialPort, readAimingCommand, readLedCommand, pictureLedCommand, isAfterScanTakePicture);
        }

        /// <summary>
        /// Sends the same command as the second step of ReadOff, without the first stop command and
        /// without restoring aiming or LED.
        /// </summary>
        public static void ReadEnd(SerialPort serialPort)
        {
            Console.WriteLine("ReadEnd");
            CommandSend(serialPort, 0xc0, 0x02, 0x01);
        }

        /// <summary>
        /// When isAfterScanTakePicture is set, aiming is turned back on if reading uses it, and the
        /// LED is switched to the reading setting only when the reading and picture settings
        /// differ; when they match, the LED is left as is. The last two commands start reading
        /// mode.
        /// </summary>
        public static void ReadOn(SerialPort serialPort, bool readAimingCommand, bool readLedCommand, bool pictureLedCommand, bool isAfterScanTakePicture)
        {
            Console.WriteLine("ReadOn");
            //読み取りモード起動
            if (isAfterScanTakePicture && readAimingCommand)
            {
                CommandSend(serialPort, 0xc0, 0x08, 0x01);
            }

            if(isAfterScanTakePicture && readLedCommand && !pictureLedCommand)
            {
                CommandSend(serialPort, 0xc0, 0x06, 0x01);
            }
            else
            if(isAfterScanTakePicture && !readLedCommand && pictureLedCommand)
            {
                CommandSend(serialPort, 0xc0, 0x06, 0x00);
            }

            CommandSend(serialPort, 0xc0, 0x02, 0x02);
            CommandSend(serialPort, 0xc0, 0x10, 0x03);
        }

        /// <summary>
        /// Undoes ReadOn: the two stop commands go first, then, when isAfterScanTakePicture is set,
        /// aiming is always turned off and the LED goes back to the picture setting where the two
        /// differ. For example, with readLedCommand false and pictureLedCommand true, ReadOn sends
        /// LED data 0 and ReadOff sends LED data 1.
        /// </summary>
        public static void ReadOff(SerialPort serialPort, bool readLedCommand, bool pictureLedCommand, bool isAfterScanTakePicture)
        {
            Console.WriteLine("ReadOff");
            
            //読み取りモード停止
            CommandSend(serialPort, 0xc0, 0x10, 0x00);
            CommandSend(serialPort, 0xc0, 0x02, 0x01);

            if (isAfterScanTakePicture)
            {
                CommandSend(serialPort, 0xc0, 0x08, 0x00);
            }

            if(isAfterScanTakePicture && pictureLedCommand && !readLedCommand)
            {
                CommandSend(serialPort, 0xc0, 0x06, 0x01);
            }
            else
            if(isAfterScanTakePicture && !pictureLedCommand && readLedCommand)
            {
                CommandSend(serialPort, 0xc0, 0x06, 0x00);
            }
        }
    }
}
