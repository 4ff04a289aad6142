/*
 * Asks an NTP server for the time over UDP and turns the whole seconds of its reply into a local
 * DateTime. Both getNetworkTime overloads add the elapsed ticks to 1 January 1900 and convert the
 * result to local time; they differ only in the host. The receive blocks for up to 10 seconds, and
 * a timeout reaches the caller as a socket exception.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace calvonor {
    public class NtpClient
    {
        private static readonly string DEFAULT_HOST_NAME = "ntp.nict.jp";
        private static readonly int PORT = 123;
        private static readonly int TIMEOUT_SECONED = 10;
        private static readonly int BASE_YEAR = 1900;
        private static readonly int BASE_MONTH = 1;
        private static readonly int BASE_DAY = 1;

        public static DateTime getNetworkTime()
        {
            DateTime baseDate = new DateTime (BASE_YEAR, BASE_MONTH, BASE_DAY);
            long baseTicks = baseDate.Ticks;
            long resultTicks = getElapsedTimeTicks (DEFAULT_HOST_NAME);

            long ticks = baseTicks + resultTicks;
            DateTime serverDate = new DateTime (ticks);
            TimeZone tz = TimeZone.CurrentTimeZone;
            return tz.ToLocalTime (serverDate);
        }

        public static DateTime getNetworkTime(string hostName)
        {
            DateTime baseDate = new DateTime (BASE_YEAR, BASE_MONTH, BASE_DAY);
            long baseTicks = baseDate.Ticks;
            long resultTicks = getElapsedTimeTicks (hostName);

            long ticks = baseTicks + resultTicks;
            DateTime serverDate = new DateTime (ticks);
            TimeZone tz = TimeZone.CurrentTimeZone;
            return tz.ToLocalTime (serverDate);
        }

        private static long getElapsedTimeTicks(string hostName)
        {
            byte[] bytes = getNtpClientReceiveData (hostName);
            // Bytes 40 to 43 hold the transmit timestamp's seconds in big-endian order. The
            // fraction in bytes 44 to 47 is ignored, so bytes 0,0,1,0 give 256 seconds.
            double intpart = bytes [40] * Math.Pow (2, 24) + bytes [41] * Math.Pow (2, 16) + bytes [42] * Math.Pow (2, 8) + bytes [43];

            // A DateTime tick is 100 ns, so 256 seconds becomes 2,560,000,000 ticks.
            long ticks = (long)(intpart * 1E+07);

            return ticks;
        }

        private static byte[] getNtpClientReceiveData(string hostName)
        {
            // Port 0 lets the system choose a free local port. Receive later overwrites this
            // endpoint with the sender's address.
            IPEndPoint localIpEndPoint = new IPEndPoint (IPAddress.Any, 0);
            using (UdpClient udpClient = new UdpClient(localIpEndPoint))
            {
                setTimeout (udpClient.Client);

                // The request is 48 zero bytes apart from the first byte.
                byte[] bytes = new byte[48];
                int packetLength = bytes.Length;
                bytes [0] = 0x0B; // 00001011 (00=LI(うるう秒補正無し), 001=VN(バージョン), 011=Mode(Client))

                udpClient.Send (bytes, packetLength, hostName, PORT);

                byte[] receiveBytes = udpClient.Receive (ref localIpEndPoint);

                return receiveBytes;
            }
        }

        static void setTimeout(Socket socket)
        {
            int timeoutMillseconed = TIMEOUT_SECONED * 1000; // ミリ秒にて指定
            socket.SetSocketOption (SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, timeoutMillseconed);
        }
    }
}
